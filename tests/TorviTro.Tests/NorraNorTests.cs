/*
 * Tests NorraNor's sorter link, its web-service call and its business log. The static constructor
 * uses reflection to put probe decoders into DecoderManage's private container once, when the
 * class is first used. Each probe records its name and the frame's command byte in the shared
 * Decoded list. Each server test first registers DecoderManage again through Registration, builds
 * a FrameSorterServer, and talks to it over TCP with the CalraNorCoreTests helpers. ShutDown waits
 * for the server's named tasks to end so that the next build can reuse those names.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using CalraNor.Common.Threads;
using CalraNor.FileInterface;
using CalraNor.FrameDecoder;
using CalraNor.FrameServer;
using NorraNor;
using NorraNor.Bussiness;
using NorraNor.FrameDecoder.Decoders;
using NorraNor.FrameDecoder.Manage;
using NorraNor.Views.Common.MenageUtils;
using Xunit;

namespace TorviTro.Tests
{
    /// <summary>
    /// NorraNor's sorter jobs. Mono has no PresentationFramework: the decoders that update
    /// PanelCarStatus hold a field of that type and can't be loaded, and with them
    /// DecoderManage.InitDecoderContainer, TaskManager.Init (CarStatusTask) and RenbeviaWcsInit.Init
    /// (RenbeviaParams.AppMainWindow). Those are read through; here DecoderManage's container holds
    /// probes under those decoders' names and the real AccessWebServiceDecoder.
    /// </summary>
    public class NorraNorTests
    {
        /// <summary>
        /// Written by the server's decoding thread and read by the test thread; both sides lock it.
        /// </summary>
        private static readonly List<string> Decoded = new List<string>();

        static NorraNorTests()
        {
            // Reads DecoderManage's private field by name; the field is replaced only through the
            // container's AddDecoder.
            IDecoderContainer container = (IDecoderContainer)typeof(DecoderManage)
                .GetField("decoderContainer", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(DecoderManage.Instance);
            foreach (string name in new[] { CarPositionDecoder.NAME, CarStatusDecoder.NAME, MachineStatus.NAME,
                SlotStatusDecoder.NAME, SupplyStatusDecoder.NAME, StopStatusDecoder.NAME, ExceptionStopDecoder.NAME })
            {
                // One probe under each decoder name that cannot load here, so frames meant for
                // those decoders reach a probe.
                container.AddDecoder(name, new ProbeDecoder(name));
            }
            container.AddDecoder(AccessWebServiceDecoder.NAME, new AccessWebServiceDecoder());
        }

        private class ProbeDecoder : IDecoder
        {
            private readonly string name;

            public ProbeDecoder(string name)
            {
                this.name = name;
            }

            public string GetName()
            {
                return name;
            }

            /// <summary>
            /// Records the byte at index 2 as two hex digits. The test writes 04 01 02 14 00; the
            /// length byte 04 is not part of the frame, so the frame is 01 02 14 00 and the entry
            /// is "CarPosition:14".
            /// </summary>
            public void DoDecode(FrameAppSession session, object message)
            {
                lock (Decoded)
                {
                    Decoded.Add(name + ":" + ((byte[])message)[2].ToString("X2"));
                }
            }
        }

        /// <summary>
        /// Other tests register their own registry; this puts DecoderManage back.
        /// </summary>
        private class Registration : FrameDecoderManager
        {
            /// <summary>
            /// Only the base constructor's handling of the registered manager is needed; this
            /// object's own container and lookup stay empty.
            /// </summary>
            public Registration(FrameDecoderManager registered) : base(registered)
            {
            }

            public override void InitDecoderContainer()
            {
            }

            public override IDecoder GetDecoderByCommandNum(byte command)
            {
                return null;
            }
        }

        [Fact]
        public void SorterLinkDecodesEachCommandByItsDecoderAndCarriesOutboundFrames()
        {
            // The object is thrown away; constructing it is what registers DecoderManage.
            new Registration(DecoderManage.Instance);
            FrameSorterServer server = Build(RenbeviaWcsInit.SorterServer);
            try
            {
                using (TcpClient client = CalraNorCoreTests.Connect(server.ServerHost, server.ServerPort))
                {
                    NetworkStream stream = client.GetStream();
                    stream.ReadTimeout = 5000;
                    // The server sends 6 bytes when a client connects; they are read and discarded
                    // before the test starts counting frames.
                    CalraNorCoreTests.ReadExactly(stream, 6);
                    lock (Decoded)
                    {
                        Decoded.Clear();
                    }
                    // Nine commands are sent, but 0x04 and 0x05 reach no probe, so seven entries
                    // are expected below.
                    foreach (byte command in new byte[] { 0x04, 0x05, 0x14, 0x15, 0x17, 0x18, 0x28, 0x29, 0x30 })
                    {
                        stream.Write(new byte[] { 0x04, 0x01, 0x02, command, 0x00 }, 0, 5);
                    }
                    // Decoding happens on another thread, so the test polls until all seven
                    // entries have arrived.
                    Assert.True(CalraNorCoreTests.WaitFor(() => Decoded.Count == 7));
                    Assert.Equal(new[] { "CarPosition:14", "CarStatus:15", "MachineStatus:17", "SlotStatus:18",
                        "SupplyStatus:28", "StopStatus:29", "ExceptionStop:30" }, Decoded);

                    MessageMenager menager = MessageMenager.Instance;
                    menager.SendMessage(menager.CreateSystemControlReplayMessage(1));
                    menager.SendMessage(menager.CreateSpeedReplayMessage(300));
                    menager.SendMessage(menager.CreateSlotReplayMessage(1));
                    menager.SendMessage(menager.CreateCarReplayMessage(0));
                    menager.SendMessage(menager.CreateLockMessage(1, 300));
                    menager.SendMessage(menager.CreateCarModeMessage(2, 74));
                    // Each frame goes out behind its 1-byte length.
                    byte[] expected =
                    {
                        0x05, 0x03, 0x01, 0x16, 0x01, 0x01,
                        0x06, 0x03, 0x01, 0x19, 0x01, 0x2C, 0x01,
                        0x05, 0x03, 0x01, 0x20, 0x01, 0x01,
                        0x05, 0x03, 0x01, 0x21, 0x00, 0x01,
                        0x09, 0x02, 0x01, 0x0A, 0x01, 0x2C, 0x01, 0xFF, 0x0D, 0x0A,
                        0x09, 0x02, 0x01, 0x1A, 0x02, 0x00, 0x4A, 0xFF, 0x0D, 0x0A,
                    };
                    // Multi-byte values go out low byte first: speed 300 (0x012C) is 2C 01, the
                    // lock message for 1 and 300 is 01 2C 01, and car mode 74 is 4A.
                    Assert.Equal(expected, CalraNorCoreTests.ReadExactly(stream, expected.Length));
                }
            }
            finally
            {
                ShutDown(server);
            }
        }

        [Fact]
        public void AccessWebServiceFramePostsToTheConfiguredUrl()
        {
            new Registration(DecoderManage.Instance);
            using (HttpListener listener = new HttpListener())
            {
                // The URL comes from the same config key the decoder reads; an HttpListener prefix
                // must end with "/".
                listener.Prefixes.Add(ConfigurationManager.AppSettings[AccessWebServiceDecoder.URL_KEY]);
                listener.Start();
                // The wait for a request starts before the frame is sent, so the decoder's POST
                // cannot arrive before the listener is ready for it.
                Task<HttpListenerContext> request = listener.GetContextAsync();
                // A separate server named "Sorter", built instead of RenbeviaWcsInit.SorterServer.
                FrameSorterServer server = Build(new FrameSorterServer("Sorter"));
                try
                {
                    using (TcpClient client = CalraNorCoreTests.Connect(server.ServerHost, server.ServerPort))
                    {
                        NetworkStream stream = client.GetStream();
                        stream.ReadTimeout = 5000;
                        CalraNorCoreTests.ReadExactly(stream, 6);
                        // Length 3, then frame 01 02 FF; the command byte 0xFF is at index 2,
                        // where the probes read the command.
                        stream.Write(new byte[] { 0x03, 0x01, 0x02, 0xFF }, 0, 4);

                        // Waits up to 10 s for the decoder's request to arrive.
                        Assert.True(request.Wait(10000));
                        HttpListenerContext context = request.Result;
                        Assert.Equal("POST", context.Request.HttpMethod);
                        Assert.Equal("application/json", context.Request.ContentType);
                        using (StreamReader reader = new StreamReader(context.Request.InputStream))
                        {
                            // The body is compared as exact text, byte for byte as the decoder
                            // sends it.
                            Assert.Equal("{\"name\"=\"hello\",\"id\"=\"10\",\"phone\"=\"123456789101\"}", reader.ReadToEnd());
                        }
                        // Closing the response ends the decoder's request.
                        context.Response.Close();
                    }
                }
                finally
                {
                    ShutDown(server);
                }
            }
        }

        [Fact]
        public void LogManageWritesBusinessLogLinesToTheKeysFile()
        {
            // The Guid makes the line unique, so a line left by an earlier run cannot pass the
            // check.
            string line = "NorraNor business line " + Guid.NewGuid();
            LogManage.Instance.Init();
            try
            {
                FileLogs.LogInfo("SortRequest", line);
                // Polls because the line can reach the file after LogInfo returns.
                Assert.True(CalraNorCoreTests.WaitFor(() => ReadShared("./Log/log_SortRequest.txt").Contains(line)));
            }
            finally
            {
                LogManage.Instance.ShutDown();
            }
        }

        /// <summary>
        /// RenbeviaWcsInit's start of the sorter link; a server's tasks hold their names until
        /// their loop ends (up to 5 s), so each build waits for the last server's tasks.
        /// </summary>
        private static FrameSorterServer Build(FrameSorterServer server)
        {
            // ReadConfiguration runs first because ServerPort, and with it the run task's name,
            // comes from the config.
            server.ReadConfiguration();
            WaitServerTasksEnded(server);
            server.BuildServer();
            return server;
        }

        private static void ShutDown(FrameSorterServer server)
        {
            server.ShutDown();
            WaitServerTasksEnded(server);
        }

        private static void WaitServerTasksEnded(FrameSorterServer server)
        {
            // The run task's name ends in the port, for example TASK_NAME + "-" + the configured
            // port.
            string runTask = FrameServerRunTask.TASK_NAME + "-" + server.ServerPort;
            // Polls at most 200 times, 50 ms apart (10 s), and returns even if a task is still
            // running.
            for (int i = 0; i < 200 && (ServiceManager.Instance.IsTaskRunning(runTask)
                || ServiceManager.Instance.IsTaskRunning(CmdSingleThreadHandler.TASK_NAME)); i++)
            {
                Thread.Sleep(50);
            }
        }

        private static string ReadShared(string path)
        {
            // A missing file reads as empty, so WaitFor keeps polling until the logger creates it.
            if (!File.Exists(path))
            {
                return "";
            }
            // FileShare.ReadWrite lets the test read while the logger still holds the file open
            // for writing.
            using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader reader = new StreamReader(file))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
