/*
 * Car status updates arrive as "index:value" strings through the static OfferCarStatus and wait in
 * a shared blocking queue. Each ExecuteTask pass first makes sure the car status panel has been
 * found, then takes one message. It parses both parts as integers and writes the value into the
 * panel's carStatus at that index. Every failure during a pass is logged and does not stop the
 * task.
 */
using System;
using System.Collections.Concurrent;
using CalraNor.Common.Log;
using CalraNor.Common.Threads;
using System.Threading;
using NorraNor.Views.Panels.Controls;
using CalraNor;

namespace NorraNor.Bussiness
{
    public class CarStatusTask : ServiceTaskAdapter
    {
        public const string TASK_NAME = "CarStatusTask";
        public PanelCarStatus panelCarStatus = null;
        public override int PreparedTask()
        {
            return 0;
        }

        /// <summary>
        /// The queue is static, so all instances and all producers share it. OfferCarStatus adds to
        /// it and TakeCarStatus removes from it.
        /// </summary>
        private static BlockingCollection<string> carStatusQueue = new BlockingCollection<string>();
        public override void ExecuteTask()
        {
            try
            {
                if (panelCarStatus == null)
                {
                    // The panel is looked up again on every pass until it exists. TaskManager starts
                    // this task before the main window exists, so until the window and its
                    // "CarStatus" panel are there each pass waits 500 ms without taking a message.
                    MainControl mainWindow = RenbeviaParams.Instance.AppMainWindow;
                    if (mainWindow != null)
                    {
                        panelCarStatus = mainWindow.GetWindowManage().GetControlByName("CarStatus") as PanelCarStatus;
                    }
                    if (panelCarStatus == null)
                    {
                        Thread.Sleep(500);
                        return;
                    }
                }
                // Take blocks until a message is offered, so a pass can wait here indefinitely
                // when no updates arrive.
                string str = TakeCarStatus();
                string[] ss = str.Split(':');
                // For example, "3:1" sets carStatus[3] to 1. A message such as "3" or "3:1:2"
                // splits into a different number of parts, so it is dropped after a 500 ms pause.
                if (ss.Length == 2)
                {
                    panelCarStatus.GetManage().carStatus[int.Parse(ss[0])] = int.Parse(ss[1]);
                }
                else
                {
                    Thread.Sleep(500);
                }
            }
            catch (Exception ex)
            {
                // A part that is not an integer makes int.Parse throw and ends up here. That
                // message has already been taken from the queue, so it is lost.
                Logger.LogError(TASK_NAME, "【UpdateCarStatusTask】： Catch an exception： " + ex.Message);
            }
        }

        public override int CleanTask()
        {
            return 0;
        }

        public override void TaskExecutedWatch(System.Diagnostics.Stopwatch watch)
        {
        }

        public override string GetTaskName()
        {
            return TASK_NAME;
        }

        public override void SetTaskName(string taskName)
        {
        }

        public static void OfferCarStatus(string str)
        {
            // Null and empty strings are ignored, so the queue never holds them.
            if (str == null || str.Equals(""))
            {
            }
            else
                carStatusQueue.Add(str);
        }
        private static string TakeCarStatus()
        {
            string deviceStatus = null;
           
            deviceStatus = carStatusQueue.Take();
     
            return deviceStatus;
        }

    }
}
