/*
 * Picks a random TCP port from 10000 to 44999 that no active local listener holds, drawing again
 * until a free one turns up.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace NORVANOR.SDK
{
    public class AiTools
    {
        public static int GetRandomPort()
        {
            var random = new Random();
            int randomPort = random.Next(10000, 45000);
            while (IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(p => p.Port == randomPort))
            {
                randomPort = random.Next(10000, 45000);
            }
            return randomPort;
        }
    }
}
