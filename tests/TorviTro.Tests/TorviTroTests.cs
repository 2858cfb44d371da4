using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using CalraNor.Common;
using CalraNor.Common.Bean;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;
using CalraNor.Common.Threads;
using CalraNor.FrameServer;
using CalraNor.Heper.Database.Bean;
using CalraNor.JsonClient;
using CalraNor.Views.Common;
using CalraNor.Views.Tables.Dao;
using Newtonsoft.Json.Linq;
using NorraNor;
using TorviTro.Bussiness;
using TorviTro.Views.Common;
using TorviTro.Views.TableControls.Basics.Dao;
using TorviTro.Views.TableControls.Basics.Dao.Minovio;
using Xunit;
using static TorviTro.Tests.TestDatabase;

namespace TorviTro.Tests
{
    /// <summary>
    /// The program's jobs that run without WPF: the table screens' queries through their DAOs (called
    /// through IDaoBaseClass, as DataTableManage calls them), start-up and the picture lookup's FTP part.
    /// </summary>
    public class TorviTroTests
    {
        private static string At(int days, int hour, int minute = 0)
        {
            return DateTime.Today.AddDays(days).AddHours(hour).AddMinutes(minute).ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// The date range the screen's pickers put in maps for each of the DAO's date columns.
        /// </summary>
        private static Dictionary<string, ParamBean> Today(IDaoBaseClass dao)
        {
            Dictionary<string, ParamBean> maps = new Dictionary<string, ParamBean>();
            foreach (string column in dao.GetDateColumn())
            {
                maps.Add(column, new ParamBean(new DateBean(At(0, 0), At(0, 23, 59)), ParamBean.TYPE_DATE));
            }
            return maps;
        }

        private static T Empty<T>(Func<T> instance) where T : IDaoBaseClass
        {
            T dao = instance();
            dao.TruncationData();
            return dao;
        }

        private static DataTable Page(IDaoBaseClass dao, Dictionary<string, ParamBean> maps)
        {
            int count = dao.GetCountByCondition(maps, null, null, null);
            DbPageData page = dao.GetDataByPage(25, 1, count, maps, null, null);
            return page.QueryDataTable ?? new DataTable();
        }

        [Fact]
        public void PackageResultFiltersByDayListsAndTotalsWeight()
        {
            IDaoBaseClass dao = Empty(() => DaoMinovioPackageResult.Instance);
            dao.AddNewDataInfo(Row("packageCode", "P1", "billCode", "B1", "weight", "1.5", "recordDate", At(0, 9)));
            dao.AddNewDataInfo(Row("packageCode", "P2", "billCode", "B2", "weight", "2", "recordDate", At(0, 10)));
            dao.AddNewDataInfo(Row("packageCode", "P3", "billCode", "B3", "weight", "4", "recordDate", At(-2, 9)));
            Assert.Equal(2, Page(dao, Today(dao)).Rows.Count);
            Assert.Equal("    重量合计：3.5", dao.GetStatisticsData(Today(dao), null));
            // 导出 reads every row; a comma list in a filter box means any of the values.
            Assert.Equal(2, dao.GetAllData(Row("packageCode", "P1,P3"), null, null, null, null).Rows.Count);
        }

        [Fact]
        public void GeneralQueryCountsTodaysRowsByReason()
        {
            IDaoBaseClass dao = Empty(() => DaoGeneralQuery.Instance);
            foreach (string reason in new[] { "NoRead", "NoRead", "成功" })
            {
                DaoMinovioPackageResult.Instance.AddNewDataInfo(Row("billCode", "B", "serverErrorReason", reason, "recordDate", At(0, 8)));
            }
            DaoMinovioPackageResult.Instance.AddNewDataInfo(Row("billCode", "B", "serverErrorReason", "超时", "recordDate", At(-1, 8)));
            // With no filter the page covers today. Its count (GetCountByCondition) also holds the
            // 24-hour rule, but shows a WPF MessageBox, so it can't run here: the page is read with
            // the number of reasons it must find.
            DataTable rows = dao.GetDataByPage(25, 1, 2, null, null, null).QueryDataTable;
            Assert.Equal(2, rows.Rows.Count);
            Dictionary<string, string> totals = new Dictionary<string, string>();
            foreach (DataRow row in rows.Rows)
            {
                totals.Add(row[DaoGeneralQuery.COLUMN_REASON].ToString(), row[DaoGeneralQuery.COLUMN_TOTAL].ToString());
            }
            Assert.Equal("2", totals["NoRead"]);
            Assert.Equal("1", totals["成功"]);
        }

        /// <summary>
        /// A record screen: one row today and one three days ago; the screen's date filter keeps today's.
        /// </summary>
        [Fact]
        public void PacketOffFiltersByDay()
        {
            IDaoBaseClass dao = Empty(() => DaoMinovioPacketOff.Instance);
            string dateColumn = dao.GetDateColumn()[0];
            dao.AddNewDataInfo(Row("barcode", "JT001", dateColumn, At(0, 9)));
            dao.AddNewDataInfo(Row("barcode", "JT000", dateColumn, At(-3, 9)));
            DataTable rows = Page(dao, Today(dao));
            Assert.Single(rows.Rows);
            Assert.Equal("JT001", rows.Rows[0]["barcode"].ToString());
        }

        [Fact]
        public void ScannedInfoGivesEachRowItsReasonFromTheTrashSlots()
        {
            IDaoBaseClass trash = Empty(() => DaoTrashSlot.Instance);
            trash.AddNewDataInfo(Row("slotId", "99", "typeId", "3", "typeName", "NoRead"));
            IDaoBaseClass dao = Empty(() => DaoMinovioScannedInfo.Instance);
            dao.AddNewDataInfo(Row("barcode", "S1", "ErrorCode", "3", "recordDate", At(0, 9)));
            dao.AddNewDataInfo(Row("barcode", "S2", "ErrorCode", "0", "recordDate", At(0, 9)));
            dao.AddNewDataInfo(Row("barcode", "S3", "ErrorCode", "3", "recordDate", At(-3, 9)));
            DataTable rows = Page(dao, Today(dao));
            Assert.Equal(2, rows.Rows.Count);
            Assert.Equal("NoRead", rows.Select("barcode = 'S1'")[0]["reason"]);
            Assert.Equal("成功", rows.Select("barcode = 'S2'")[0]["reason"]);
        }

        /// <summary>
        /// 错分记录: the imported sheet has a blank line before the parcel; 刷新 processes it again.
        /// </summary>
        [Fact]
        public void ErrorReportFillsEachParcelsExportRowOnEveryRefresh()
        {
            IDaoBaseClass results = Empty(() => DaoMinovioPackageResult.Instance);
            results.AddNewDataInfo(Row("packageCode", "P9001", "billCode", "JT9000000001", "droppedSlot", "12", "recordDate", At(0, 9)));
            DataTable sheet = new DataTable();
            sheet.Columns.Add(DaoErrorReport.COLUMN_BARCODE);
            sheet.Columns.Add(DaoErrorReport.COLUMN_ERROR_SITE);
            sheet.Columns.Add(DaoErrorReport.COLUMN_RIGHT_SITE);
            sheet.Rows.Add("", "", "");
            sheet.Rows.Add("JT9000000001", "A", "B");
            DaoErrorReport report = DaoErrorReport.Instance;
            report.dtErrorReport = sheet;
            for (int refresh = 0; refresh < 2; refresh++)
            {
                report.GetDataByPage(500, 1, 2, null, null, null);
                Assert.Single(report.dtExportData.Rows);
                Assert.Equal("P9001", report.dtExportData.Rows[0][DaoErrorReport.COLUMN_PACKAGE]);
            }
        }

        [Fact]
        public void PlatEfficiencyPivotsTodayByHourWithATotalRow()
        {
            IDaoBaseClass dao = Empty(() => DaoMinovioPlatEffiency.Instance);
            foreach (string[] r in new[] { new[] { "1", "8" }, new[] { "1", "8" }, new[] { "1", "14" }, new[] { "2", "8" } })
            {
                dao.AddNewDataInfo(Row("platId", r[0], "barcode", "E", "recordDate", At(0, int.Parse(r[1]), 30)));
            }
            dao.AddNewDataInfo(Row("platId", "1", "barcode", "E", "recordDate", At(-1, 8)));
            // As the paging passes it: the count (two platforms and the total) comes from
            // GetCountByCondition, whose body also shows a WPF MessageBox.
            DataTable rows = dao.GetDataByPage(25, 1, 3, Today(dao), null, null).QueryDataTable;
            Assert.Equal(3, rows.Rows.Count);
            DataRow plat1 = rows.Select("platId = '1'")[0];
            Assert.Equal(2, Convert.ToInt32(plat1["8点"]));
            Assert.Equal(1, Convert.ToInt32(plat1["14点"]));
            Assert.Equal(3, Convert.ToInt32(plat1["总计"]));
            DataRow total = rows.Select("platId = '合计'")[0];
            Assert.Equal(3, Convert.ToInt32(total["8点"]));
            Assert.Equal(4, Convert.ToInt32(total["总计"]));
        }

        [Fact]
        public void MonthDetailCountsEachDayAndSite()
        {
            DaoMinovioPackageResult.Instance.TruncationData();
            foreach (string[] r in new[] { new[] { "S1", "0" }, new[] { "S1", "0" }, new[] { "S2", "0" }, new[] { "S1", "-1" }, new[] { "none", "0" } })
            {
                DaoMinovioPackageResult.Instance.AddNewDataInfo(Row("billCode", "B", "siteCode", r[0], "recordDate", At(int.Parse(r[1]), 10)));
            }
            IDaoBaseClass dao = DaoMonthDetail.Instance;
            Dictionary<string, ParamBean> maps = new Dictionary<string, ParamBean>
            {
                { "recordDate", new ParamBean(new DateBean(At(-1, 0), At(0, 23)), ParamBean.TYPE_DATE) }
            };
            DataTable rows = Page(dao, maps);
            Assert.Equal(3, rows.Rows.Count);
            Assert.Equal("2", rows.Select("siteCode = 'S1' and date = '" + DateTime.Today.ToString("yyyy-MM-dd") + "'")[0]["total"].ToString());
            maps.Add("siteCode", new ParamBean("S2"));
            Assert.Single(Page(dao, maps).Rows);
        }

        /// <summary>
        /// 新增, 修改 and 删除 of a plan screen, through the row's id as DataTableManage does.
        /// </summary>
        [Fact]
        public void PlanArrivalAddsUpdatesAndDeletes()
        {
            IDaoBaseClass dao = Empty(() => DaoMinovioPlanArrival.Instance);
            Assert.Equal(1, dao.AddNewDataInfo(Row("slotId", "A1", "Code1", "100", "nextstacode", "N1")));
            DataTable rows = Page(dao, null);
            Assert.Single(rows.Rows);
            string id = rows.Rows[0][dao.GetIdColumn()].ToString();
            dao.UpdateDataById(Row("slotId", "A2"), id);
            Assert.Equal("A2", Page(dao, null).Rows[0]["slotId"].ToString());
            dao.DeleteDataInfoById(id);
            Assert.Equal(0, dao.GetCountByCondition(null, null, null, null));
        }

        [Fact]
        public void StartUpBringsUpTheFrameServerDatabaseAndJsonLinksThenShutsDown()
        {
            TcpListener peer = new TcpListener(IPAddress.Loopback, 0);
            peer.Start();
            int port = ((IPEndPoint)peer.LocalEndpoint).Port;
            IDaoBaseClass links = DaoLink.Instance;
            links.DeleteDataInfoByCondition(Row(DaoLink.COLUMN_LINK_KEY, "tt-start"), null, null, null, null);
            links.AddNewDataInfo(Row(DaoLink.COLUMN_LINK_KEY, "tt-start", DaoLink.COLUMN_LINK_IP, "127.0.0.1",
                DaoLink.COLUMN_LINK_PORT, port.ToString(), DaoLink.COLUMN_IS_SERVER, ConstManage.CONST_VALUE_LINK_TYPE_CLIENT,
                DaoLink.COLUMN_IS_VALID, ConstManage.CONST_VALUE_STATUS_VALID, DaoLink.COLUMN_CONN_ALWAYS, ConstManage.CONST_VALUE_CONN_ALWAYS_NO));
            // Adding a link (连接列表) opens it at once; start-up then opens the links of the table anew.
            Assert.True(CalraNorCoreTests.WaitFor(peer.Pending));
            TcpClient added = peer.AcceptTcpClient();
            // A frame server's tasks keep their names until their loop ends after a shutdown.
            Func<bool> serverTasksEnded = () => !ServiceManager.Instance.IsTaskRunning(CmdSingleThreadHandler.TASK_NAME)
                && !ServiceManager.Instance.IsTaskRunning(FrameServerRunTask.TASK_NAME + "-" + RenbeviaWcsInit.SorterServer.ServerPort);
            try
            {
                RenbeviaWcsInit.SorterServer.ReadConfiguration();
                Assert.True(CalraNorCoreTests.WaitFor(serverTasksEnded) || CalraNorCoreTests.WaitFor(serverTasksEnded));
                // Under Mono RenbeviaParams (it holds the WPF main window) can't load: reading the
                // configuration fails, and Init stops before it starts anything.
                Assert.NotNull(Record.Exception(() => RenbeviaWcsInit.Instance.Init()));
                Assert.True(serverTasksEnded());
                // The services as Init brings them up after its configuration. The frame decoders holding
                // a PanelCarStatus (WPF) can't load either: this stops at DecoderManage.Init, after the
                // frame server, the database and the JSON links are up.
                MethodInfo bringUp = typeof(RenbeviaWcsInit).GetMethod("InitServerInstances", BindingFlags.NonPublic | BindingFlags.Static);
                Exception stopped = Record.Exception(() => bringUp.Invoke(null, null));
                Assert.True(stopped == null || stopped.InnerException is TypeLoadException, "" + stopped);
                Assert.Equal(Setting("SorterServerLocalPort"), RenbeviaWcsInit.SorterServer.ServerPort.ToString());
                Assert.True(CalraNorCoreTests.WaitFor(peer.Pending));
                using (TcpClient plc = CalraNorCoreTests.Connect(RenbeviaWcsInit.SorterServer.ServerHost, RenbeviaWcsInit.SorterServer.ServerPort))
                using (TcpClient accepted = peer.AcceptTcpClient())
                {
                    Assert.True(CalraNorCoreTests.WaitFor(() => JsonSocketFactory.Instance.GetClient("tt-start") != null
                        && JsonSocketFactory.Instance.GetClient("tt-start").IsConnected()));
                    // The home page's 条码查询 goes out over the links as a length-prefixed JSON frame.
                    BarcodeQuery.Instance.SendBarcodeRequest("JT0001");
                    NetworkStream stream = accepted.GetStream();
                    stream.ReadTimeout = 5000;
                    byte[] header = CalraNorCoreTests.ReadExactly(stream, 4);
                    JObject sent = JObject.Parse(Encoding.UTF8.GetString(CalraNorCoreTests.ReadExactly(stream, header[3])));
                    Assert.Equal("BarcodeQuery", sent["ServiceName"].ToString());
                    Assert.Equal("JT0001", sent["barcode"].ToString());
                    Assert.True(CalraNorCoreTests.WaitFor(() => RenbeviaWcsInit.SorterServer.GetSessionCount() == 1));
                }
            }
            finally
            {
                RenbeviaWcsInit.Instance.ShutDown();
                // The program builds this server once; later tests build it again, so its handlers
                // are unhooked to be hooked once more, not twice.
                foreach (string name in new[] { "NewSessionConnected", "SessionClosed", "NewRequestReceived" })
                {
                    typeof(FrameSorterServer).BaseType.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(RenbeviaWcsInit.SorterServer, null);
                }
                links.DeleteDataInfoByCondition(Row(DaoLink.COLUMN_LINK_KEY, "tt-start"), null, null, null, null);
                added.Close();
                peer.Stop();
            }
            Assert.Empty(JsonSocketFactory.Instance.GetClients());
            CalraNorCoreTests.WaitFor(serverTasksEnded);
        }

        /// <summary>
        /// The test App.config's appSettings, read from the file itself: under Mono, once System.Web's
        /// HttpRuntime (ConfigHelper's cache) is loaded, ConfigurationManager reads the web config instead.
        /// </summary>
        private static string Setting(string key)
        {
            return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings[key].Value;
        }

        [Fact]
        public void PictureLookupListsTheHourFolderAndDownloadsTheBarcodesFiles()
        {
            // 落格记录 图片: the folder is Y/M/D/H of the record time, without zero padding.
            string hourPath = DateTime.Now.Year + "/" + DateTime.Now.Month + "/" + DateTime.Now.Day + "/" + DateTime.Now.Hour;
            string dir = Path.Combine(Setting("FtpTestRoot"), hourPath.Replace('/', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "JT9001_1.jpg"), "picture");
            File.WriteAllText(Path.Combine(dir, "JT9002_1.jpg"), "other");
            File.WriteAllText(Path.Combine(dir, "JT9001 side_2.jpg"), "side");
            FtpUtil ftp = new FtpUtil(Setting("FtpPath"), Setting("FtpUser"), Setting("FtpPwd"));

            List<FileBean> files = ftp.GetFilesDetailList(hourPath);
            FileBean wanted = files.Find(f => f.Name == "JT9001_1.jpg");
            Assert.Equal("file", wanted.Type);
            Assert.Contains(files, f => f.Name == "JT9001 side_2.jpg" && f.Type == "file");
            Assert.Contains(ftp.GetFilesDetailList(), f => f.Name == DateTime.Now.Year.ToString() && f.Type == "dir");

            string local = Path.Combine(Path.GetTempPath(), "tt-picture-" + Guid.NewGuid().ToString("N"));
            string error;
            Assert.True(ftp.Download(local, hourPath + "/" + wanted.Name, out error), error);
            Assert.Equal("picture", File.ReadAllText(local + "\\" + wanted.Name));
            Assert.False(ftp.Download(local, hourPath + "/" + wanted.Name, out error));
            Assert.False(ftp.Download(local, hourPath + "/JT9003_1.jpg", out error));

            // The server is read-only: an upload that it refuses is reported as failed.
            Assert.False(new CalraNor.Common.Utils.FtpUtil(Setting("FtpPath"), Setting("FtpUser"), Setting("FtpPwd"))
                .Upload(local + "\\" + wanted.Name, hourPath, "JT9004_1.jpg"));
        }
    }
}
