/*
 * Runs the core services against a real environment: the configured database through DaoUser, a
 * frame server on its configured port, a JSON socket client against a local TcpListener, the task
 * executor of ServiceManager, and the log4net switch of Logger. The network tests talk to the code
 * under test over TCP and poll for its asynchronous effects. Connect, ReadExactly and WaitFor give
 * them retrying connects, exact reads and bounded waits; TorviTroTests calls these helpers too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CalraNor.Common;
using CalraNor.Common.Database;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;
using CalraNor.Common.Log;
using CalraNor.Common.Threads;
using CalraNor.Common.Utils;
using CalraNor.FrameDecoder;
using CalraNor.FrameServer;
using CalraNor.Heper.Database.Bean;
using CalraNor.JsonClient;
using CalraNor.JsonClient.Eargs;
using CalraNor.Views.Tables.Dao;
using Xunit;

namespace TorviTro.Tests
{
    public class CalraNorCoreTests
    {
        [Fact]
        public void DatabaseSectionsEncryptedCredentialsConnect()
        {
            // The test configuration must point at a database named torvitro_test that answers the
            // heartbeat.
            Assert.Equal("torvitro_test", DbHelper.CurrentHelper.GetDatabaseName());
            Assert.True(DbHelper.CurrentHelper.HeartBeat());
        }

        [Fact]
        public void DaoRoundTripThroughTheMysqlHelper()
        {
            // the base DAO path (DaoUser's own add/update prompt through the UI, which Mono can't load)
            DaoBaseClass dao = DaoUser.Instance;
            Assert.True(dao.IsTableExit());
            // At 14:05:33.123, "140533123" loses its first digit to become "40533123", and the id
            // is "940533123", so repeated runs rarely reuse an id.
            string userId = "9" + DateTime.Now.ToString("HHmmssfff").Substring(1);
            dao.AddNewDataInfo(new Dictionary<string, ParamBean>
            {
                { DaoUser.COLUMN_USER_ID, new ParamBean(userId) },
                { DaoUser.COLUMN_USER_NAME, new ParamBean("round trip") },
                { DaoUser.COLUMN_USER_PASSWORD, new ParamBean("pw") },
                { DaoUser.COLUMN_CREATE_TIME, new ParamBean(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) },
            });

            // The range runs from today's midnight to tomorrow's, so the row just inserted falls
            // inside it.
            Dictionary<string, ParamBean> today = new Dictionary<string, ParamBean>
            {
                { DaoUser.COLUMN_CREATE_TIME, new ParamBean(new DateBean(DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss"),
                    DateTime.Today.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss")), ParamBean.TYPE_DATE) }
            };
            // The string argument selects the row: the user id here, the new name after the
            // update.
            Assert.Equal(1, dao.GetCountByCondition(today, userId, null, null));
            // Page size 10, page 1 and the count of 1 just asserted, the same pattern that
            // TorviTroTests' Page helper uses.
            DbPageData page = dao.GetDataByPage(10, 1, 1, today, userId, null);
            Assert.Equal(1, page.QueryDataTable.Rows.Count);
            string id = page.QueryDataTable.Rows[0][DaoBaseClass.COLUMN_ID].ToString();

            dao.UpdateDataById(new Dictionary<string, ParamBean> { { DaoUser.COLUMN_USER_NAME, new ParamBean("renamed") } }, id);
            Assert.Equal(1, dao.GetCountByCondition(null, "renamed", null, null));
            Dictionary<string, ParamBean> yesterday = new Dictionary<string, ParamBean>
            {
                { DaoUser.COLUMN_CREATE_TIME, new ParamBean(new DateBean("", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss")), ParamBean.TYPE_DATE) }
            };
            // The range ends at the start of yesterday, so a row created today must be excluded.
            Assert.Equal(0, dao.GetCountByCondition(yesterday, userId, null, null));

            // A failed insert (the id is taken) reports an error, not "no row added".
            Assert.True(dao.AddNewDataInfo(new Dictionary<string, ParamBean>
            {
                { DaoBaseClass.COLUMN_ID, new ParamBean(id) },
                { DaoUser.COLUMN_USER_ID, new ParamBean(userId) },
                { DaoUser.COLUMN_USER_NAME, new ParamBean("same id") },
                { DaoUser.COLUMN_USER_PASSWORD, new ParamBean("pw") },
            }) < 0);

            // No id deletes nothing, not every row.
            dao.DeleteDataInfoById(null);
            Assert.Equal(1, dao.GetCountByCondition(null, userId, null, null));
            // Deleting by the row's real id removes it, and the user-id count drops to 0.
            dao.DeleteDataInfoById(id);
            Assert.Equal(0, dao.GetCountByCondition(null, userId, null, null));
        }

        /// <summary>
        /// Records each command the frame server hands to the decoder registry.
        /// </summary>
        private class RecordingDecoders : FrameDecoderManager, IDecoder
        {
            /// <summary>
            /// Filled from the server's decoding thread and read by the test thread; DoDecode takes
            /// the lock when adding.
            /// </summary>
            public readonly List<byte[]> Bodies = new List<byte[]>();

            /// <summary>
            /// Given null, the registry keeps the instance being built.
            /// </summary>
            public RecordingDecoders() : base(null)
            {
            }

            /// <summary>
            /// Left empty so the registry holds no decoders of its own.
            /// </summary>
            public override void InitDecoderContainer()
            {
            }

            /// <summary>
            /// Every command number routes to this recorder, so each framed body ends up in Bodies.
            /// </summary>
            public override IDecoder GetDecoderByCommandNum(byte command)
            {
                return this;
            }

            public string GetName()
            {
                return "Recording";
            }

            public void DoDecode(FrameAppSession session, object content)
            {
                lock (Bodies)
                {
                    // content is the frame body as a byte array, without its length byte.
                    Bodies.Add((byte[])content);
                }
            }
        }

        [Fact]
        public void FrameServerGreetsAClientAndQueuesItsFramedBodies()
        {
            RecordingDecoders decoders = new RecordingDecoders();
            FrameSorterServer server = new FrameSorterServer("Sorter");
            // Loads host and port from configuration under the name "Sorter"; the test expects
            // loopback.
            server.ReadConfiguration();
            Assert.Equal("127.0.0.1", server.ServerHost);
            server.BuildServer();
            try
            {
                // Connect retries, because the listener may not be accepting yet right after
                // BuildServer.
                using (TcpClient client = Connect(server.ServerHost, server.ServerPort))
                {
                    NetworkStream stream = client.GetStream();
                    stream.ReadTimeout = 5000;
                    // On connect, the server first sends this exact six-byte greeting.
                    Assert.Equal(new byte[] { 0x05, 0x02, 0x01, 0xFF, 0x00, 0x01 }, ReadExactly(stream, 6));

                    // Each frame is a length byte followed by that many body bytes: 0x03 then 3
                    // bytes, and 0x04 then 4 bytes, 9 bytes in total.
                    byte[] frames = { 0x03, 0x01, 0x02, 0x14, 0x04, 0x01, 0x02, 0x15, 0x09 };
                    // The frames are written separately with a pause, so the server usually gets
                    // them as two reads; both bodies must still be queued, in order.
                    stream.Write(frames, 0, 4);
                    Thread.Sleep(100);
                    stream.Write(frames, 4, frames.Length - 4);
                    Assert.True(WaitFor(() => decoders.Bodies.Count == 2));
                    Assert.Equal(new byte[] { 0x01, 0x02, 0x14 }, decoders.Bodies[0]);
                    Assert.Equal(new byte[] { 0x01, 0x02, 0x15, 0x09 }, decoders.Bodies[1]);
                    Assert.Equal(1, server.GetSessionCount());
                }
            }
            finally
            {
                // Shutting down in finally frees the port even when an assertion fails.
                server.ShutDown();
            }
        }

        [Fact]
        public void JsonClientExchangesLengthPrefixedFramesWithItsPeer()
        {
            // Port 0 lets the system choose a free port; the next line reads back the one it
            // chose.
            TcpListener peer = new TcpListener(IPAddress.Loopback, 0);
            peer.Start();
            int port = ((IPEndPoint)peer.LocalEndpoint).Port;
            try
            {
                List<string> received = new List<string>();
                JsonContentClient client = null;
                // as the live-message panels subscribe: for every link, also one created later
                JsonSocketFactory.Instance.AddHandler((sender, e) => { if (sender == client) lock (received) { received.Add(e.Message); } });
                client = JsonSocketFactory.Instance.CreateClient("core-test", "127.0.0.1", port, "1008000");
                // Blocks until the client created above connects.
                using (TcpClient accepted = peer.AcceptTcpClient())
                {
                    NetworkStream stream = accepted.GetStream();
                    stream.ReadTimeout = 5000;
                    Assert.True(WaitFor(client.IsConnected));

                    JsonContentTools.Instance.SendMessage("core-test", "{\"type\":\"Echo\"}");
                    byte[] header = ReadExactly(stream, 4);
                    // A four-byte big-endian length comes first: {"type":"Echo"} is 15 UTF-8
                    // bytes.
                    Assert.Equal(new byte[] { 0, 0, 0, 15 }, header);
                    Assert.Equal("{\"type\":\"Echo\"}", Encoding.UTF8.GetString(ReadExactly(stream, 15)));

                    byte[] reply = Encoding.UTF8.GetBytes("{\"type\":\"中文\"}");
                    // The length is in UTF-8 bytes, not characters: the two CJK characters take 3
                    // bytes each, so 17 goes in the single low byte, which only holds lengths
                    // under 256.
                    stream.Write(new byte[] { 0, 0, 0, (byte)reply.Length }, 0, 4);
                    stream.Write(reply, 0, reply.Length);
                    Assert.True(WaitFor(() => received.Count == 1));
                    Assert.Equal("{\"type\":\"中文\"}", received[0]);

                    JsonSocketFactory.Instance.RemoveClient("core-test");
                    // Removal drops the client from the factory, so lookup by key gives null.
                    Assert.Null(JsonSocketFactory.Instance.GetClient("core-test"));
                }
            }
            finally
            {
                peer.Stop();
            }
        }

        [Fact]
        public void ServiceManagerRunsATaskOnceByNameUntilCancelled()
        {
            // 0 means the executor accepted and started the task.
            Assert.Equal(0, ServiceManager.Instance.CurrentExecutor.Execute(new CmdSingleThreadHandler()));
            Assert.True(ServiceManager.Instance.IsTaskRunning(CmdSingleThreadHandler.TASK_NAME));
            // A second task with the same name is refused while the first is running.
            Assert.NotEqual(0, ServiceManager.Instance.CurrentExecutor.Execute(new CmdSingleThreadHandler()));

            IServiceTask task = ServiceManager.Instance.CurrentExecutor.GetTaskByName(CmdSingleThreadHandler.TASK_NAME);
            bool ended = false;
            // Subscribed before CancelTask, so the end event cannot fire before the handler is
            // attached.
            task.OnServiceTaskEndHandler += (sender, e) => ended = true;
            Assert.Equal(0, task.CancelTask());
            // Waits for both the end event and the manager no longer listing the task name.
            Assert.True(WaitFor(() => ended && !ServiceManager.Instance.IsTaskRunning(CmdSingleThreadHandler.TASK_NAME)));
            Assert.True(task.IsCanceled);
        }

        [Fact]
        public void UseLog4NetHandsEntriesToTheConfiguredFileAppender()
        {
            // Setting this cache key before ReadConfiguration switches Logger to log4net.
            DataCache.SetCache("AppSettings-UseLog4Net", "true");
            try
            {
                Logger.Instance.ReadConfiguration();
                // A fresh GUID makes sure older log content cannot satisfy the assertion.
                string marker = Guid.NewGuid().ToString();
                Logger.LogInfo("UseLog4Net", marker);

                string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", "log4net.log");
                Assert.True(File.Exists(file));
                // FileShare.ReadWrite is needed because the appender may still hold the file open
                // for writing.
                using (StreamReader reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    Assert.Contains(marker, reader.ReadToEnd());
                }
            }
            finally
            {
                // Restored in finally and reloaded, so later tests log through the default path.
                DataCache.SetCache("AppSettings-UseLog4Net", "false");
                Logger.Instance.ReadConfiguration();
            }
        }

        internal static TcpClient Connect(string host, int port)
        {
            // The filter catches failures for i from 0 to 49, so there are up to 51 attempts about
            // 100 ms apart; the 51st failure propagates.
            for (int i = 0; ; i++)
            {
                try
                {
                    return new TcpClient(host, port);
                }
                catch (SocketException) when (i < 50)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Loops because Read may return fewer bytes than asked for. A return of 0 means the peer
        /// closed the connection, reported as EndOfStreamException.
        /// </summary>
        internal static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] data = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(data, read, count - read);
                if (n == 0)
                {
                    throw new EndOfStreamException();
                }
                read += n;
            }
            return data;
        }

        internal static bool WaitFor(Func<bool> condition)
        {
            // Checks up to 100 times, 50 ms apart, about five seconds in all.
            for (int i = 0; i < 100 && !condition(); i++)
            {
                Thread.Sleep(50);
            }
            // The condition is evaluated once more, so a condition met right at the end still
            // returns true.
            return condition();
        }
    }
}
