/*
 * Bundles an initially unsignaled AutoResetEvent with a settable object payload that travels
 * alongside it.
 */
using System.Threading;

namespace WinApp.Extern.Transfer.Domain
{
    public class AutoResetEventData
    {
        public AutoResetEventData()
        {
            AutoResetEvent = new AutoResetEvent(false);
        }

        public AutoResetEvent AutoResetEvent { get; private set; }

        public object Data { get; set; }
    }
}
