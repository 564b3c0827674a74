/*
 * Queues notifications and syncs cloud data for each one on a background task. Producers add to
 * notifications, and one long-running consumer takes the items in order. For each item it gets the
 * server sku, passes it with the item's type to the transfer server, then pauses 200 ms.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using WinApp.Extern.Transfer;
using Serilog;
using WinApp.Common;
using WinApp.Common.Tools;
using WinApp.Models.Http;

namespace Notifications
{
    [Export]
    internal class CloudSyncWorker
    {
        readonly TransferServer transferServer;
        readonly HttpUtils httpUtils;
        public readonly BlockingCollection<NotifyResult> notifications = new();
        public CloudSyncWorker()
        {
            // Both constructors run this, the second through this(), so each instance starts one
            // consumer.
            Task.Factory.StartNew(ConsumeNotifications, TaskCreationOptions.LongRunning);
        }

        public CloudSyncWorker(TransferServer transferServer, 
            HttpUtils httpUtils) : this()
        {
            this.transferServer = transferServer;
            this.httpUtils = httpUtils;
        }
        
        async Task SyncData(NotifyResult data)
        {
            try
            {
                var sku =await httpUtils.GetServerSku(SkuSourceType.Server);
                await transferServer.SyncCloudData(sku, data.type);
            }
            catch (Exception e)
            {
                // Errors are logged, not rethrown, so one failed sync leaves the consumer loop
                // running.
                Log.Error($"{nameof(SyncData)} {e}");
            }
        }

        async Task ConsumeNotifications()
        {
            foreach (var item in this.notifications.GetConsumingEnumerable())
            {
                await this.SyncData(item);
                await Task.Delay(200);
            }
        }
    }
}
