/*
 * Pairs a request with its asynchronous reply, keyed by task. Run registers a pending entry and
 * starts the action, a receiver passes the reply to Recive, and Wait on the returned object blocks
 * for that reply with a timeout. All pending entries live in one static dictionary shared by every
 * instance.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using WinApp.Extern.Transfer.Domain;
using WinApp.Extern.Transfer.Enums;

namespace WinApp.Extern.Transfer
{
    /// <summary>
    /// 线程同步
    /// </summary>
    public class AutoResetEventSync
    {
        private readonly AutoResetTask autoResetTask;

        /// <summary>
        /// 等待任务集合
        /// </summary>
        private static Dictionary<AutoResetTask, AutoResetEventData> autoReslutSets = new Dictionary<AutoResetTask, AutoResetEventData>();

        public AutoResetEventSync(AutoResetTask task)
        {
            this.autoResetTask = task;
        }

        public static AutoResetEventSync Run(AutoResetTask task, Action action)
        {
            // Registering before the action runs keeps a reply that arrives during the action; if
            // the task is still pending, Add throws before the action starts.
            autoReslutSets.Add(task, new AutoResetEventData());
            try
            {
                action?.Invoke();
            }
            catch (Exception ex)
            {
                // A helper that fails to start sends no reply: Wait times out and removes the entry.
                Log.Error($"{task} 启动失败 {ex.Message}");
            }

            return new AutoResetEventSync(task);
        }

        public (bool IsTrue, object? Data) Wait(TimeSpan timeSpan)
        {
            try
            {
                var data = autoReslutSets[autoResetTask];

                if (data.AutoResetEvent.WaitOne(timeSpan))
                {
                    var datas = data.Data;
                    Log.Information($"{autoResetTask}，已获取-{datas}");
                    return (true, datas);
                }
                return (false, null);
            }
            finally
            {
                // The entry is removed on reply, timeout or exception, so each Run allows one
                // Wait; a second Wait throws on the missing key.
                autoReslutSets.Remove(autoResetTask);
            }
        }

        public static void Recive(AutoResetTask task, object data)
        {
            // A reply for a task with no pending entry is dropped.
            if (autoReslutSets.ContainsKey(task))
            {
                autoReslutSets[task].Data = data;
                autoReslutSets[task].AutoResetEvent.Set();
            }
        }
    }
}
