/*
 * Shows drop records in a grid panel with a picture button on each row, and opens that row's
 * pictures over FTP. Init builds the column map plus a button column, creates the PanelControl
 * over DaoMinovioPacketOff.Instance, wires the button to PictureShow_Click, and then loads FTP
 * settings from configuration. A click reads the row's barcode and record time, and
 * DoSearchPacture turns the time into an hour folder path. CreatePicturePanel then builds an
 * FtpUtil from the stored settings so a PanelPicture can search that path for the barcode, and the
 * result is shown in a new PictureShow window.
 */
using CalraNor.Common;
using CalraNor.Common.Utils;
using CalraNor.Views.Items;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Eargs;
using CalraNor.Views.Panels;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Tables;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;

using TorviTro.Views.TableControls.Basics.Dao.Minovio;
using TorviTro.Views.Panels;
using TorviTro.Views.Common;
using FtpUtil = TorviTro.Views.Common.FtpUtil;
using CalraNor.Common.Log;

namespace TorviTro.Views.TableControls.Basics.Table.Minovio
{
    /// <summary> 
    /// 包裹落格记录单据表
    /// </summary>
    class TableMinovioPacketOff : BaseTable
    {
        public const string PANEL_NAME = "MinovioPacketOff";

        private PanelControl control;
        private System.Collections.Generic.Dictionary<string, TableParams> fields;

        private static TableMinovioPacketOff instance;
        /// <summary>
        /// Built on first read and reused afterward.
        /// </summary>
        public static TableMinovioPacketOff Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TableMinovioPacketOff();
                }
                return instance;
            }
        }
        /// <summary>
        /// These starting values are replaced by the configured ones at the end of Init, which the
        /// constructor always runs.
        /// </summary>
        string ftpPath = "127.0.0.1";
        string ftpUser = "ftp";
        string ftpPwd = "ftp";

        public TableMinovioPacketOff()
        {
            Init();
        }
        public override void Init()
        {
            fields = new System.Collections.Generic.Dictionary<string, TableParams>();
            fields.Add("id", new TableParams("id", "信息ID", true, false, false, true, 1, ColumnType.String));
            fields.Add("barcode", new TableParams("barcode", "条码", true, true, true, true, 2, ColumnType.String));
            fields.Add("carId", new TableParams("carId", "托盘号", true, true, true, true, 1, ColumnType.String));
            fields.Add("platId", new TableParams("platId", "供件台号", true, true, true, true, 1, ColumnType.String));
            fields.Add("slotsContent", new TableParams("slotsContent", "格口列表", true, true, true, true, 1, ColumnType.String));
            fields.Add("droppedSlot", new TableParams("droppedSlot", "落格号", true, true, true, true, 1, ColumnType.String));
            fields.Add("packCode", new TableParams("packCode", "包号", true, true, true, true, 1, ColumnType.String));
            fields.Add("Code1", new TableParams("Code1", "1段码", true, true, true, true, 1, ColumnType.String));
            fields.Add("Code2", new TableParams("Code2", "2段码", true, true, true, true, 1, ColumnType.String));
            fields.Add("Code3", new TableParams("Code3", "3段码", true, true, true, true, 1, ColumnType.String));
            fields.Add("destValue", new TableParams("destValue", "目的网点", true, true, true, true, 2, ColumnType.String));
            fields.Add("minovioMode", new TableParams("minovioMode", "分拣模式", true, true, true, true, 1, ColumnType.String));
            fields.Add("recordDate", new TableParams("recordDate", "记录时间", true, true, false, true, 1, ColumnType.DateTime));
            control = new PanelControl();

            // Added after the data columns but before control.Init, since Init receives the map.
            // Its key must match the one used to register the click handler on the next lines.
            fields.Add("BtnOpenpicture", new TableParams("BtnOpenpicture", "图片", false, false, false, true, 1, ColumnType.Button));
            control.Init("落格记录", this, DaoMinovioPacketOff.Instance, fields, 25, 0, 0, true,false);
            control.manage.ResiterButtonClickEvent("BtnOpenpicture", new RoutedEventHandler(this.PictureShow_Click));

            // Read after the panel is set up; whatever ConfigHelper returns for these keys
            // overwrites the starting values.
            ftpPath = ConfigHelper.GetConfigString("FtpPath");
            ftpUser = ConfigHelper.GetConfigString("FtpUser");
            ftpPwd = ConfigHelper.GetConfigString("FtpPwd");
        }

        /// <summary>
        /// Each guard simply returns: a sender that isn't a Button, a row context that isn't a
        /// DataRowView, or a null id value.
        /// </summary>
        private void PictureShow_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null)
            {
                return;
            }
            DataRowView data = btn.DataContext as DataRowView;
            if (data == null)
            {
                return;
            }
            if (data["id"] == null)
            {
                return;
            }
            // Both values are turned into text; the record time is parsed back into a DateTime in
            // DoSearchPacture.
            string barcode = data["barcode"].ToString();
            string recordDate = data["recordDate"].ToString();
            DoSearchPacture(barcode, recordDate);
        }

        /// <summary>
        /// Logs and returns on any error. A bad time string is caught by the outer handler, and
        /// failures while building or showing the picture window are caught by the inner one.
        /// </summary>
        public void DoSearchPacture(string barcode, string scannedTime)
        {
            try
            {
                if (Util.IsNull(barcode))
                    return;
                scannedTime = scannedTime.Replace("/", "-");
                DateTime dataTime = DateTime.Parse(scannedTime);
                // The path has no zero padding and stops at the hour: month 3, day 4 and hour 9 of
                // a given year give that year followed by /3/4/9.
                string lightPath = dataTime.Year + "/" + dataTime.Month + "/" + dataTime.Day + "/" + dataTime.Hour;
                try
                {
                    List<string> keyWords = new List<string>();
                    keyWords.Add(barcode);
                    // The panel name is null and the only search condition is the barcode.
                    PanelPicture panelPicture = CreatePicturePanel(null, keyWords, lightPath);

                    PictureShow pictureShow = new PictureShow();
                    pictureShow.PicContainer.Children.Add(panelPicture);
                    pictureShow.Show();
                }
                catch (Exception e2)
                {
                    Logger.LogError("SearchPicture", "catch an exception in TableModelPacketOff：【" + e2.Message + "】");
                }
            }
            catch (Exception e)
            {
                Logger.LogError("SearchPicture", "catch an exception in TableModelPacketOff：【" + e.Message + "】");
            }
        }

        /// <summary>
        /// Builds a new FtpUtil from the stored host, user and password. If its constructor throws,
        /// the error is logged and a null FtpUtil is passed to SearchPacture.
        /// </summary>
        public PanelPicture CreatePicturePanel(string name, List<string> conditions, string path)
        {
            FtpUtil ftpUtil = null;
            
            if (ftpUtil == null)
                {
                    try
                    {
                        ftpUtil = new FtpUtil(this.ftpPath, this.ftpUser, this.ftpPwd);
                    }
                    catch(Exception ex)
                {
                Logger.LogError("SearchPicture", "catch an exception in TableModelPacketOff[CreatePicturePanel]" + ex.Message);
                }
                
            }
            
            PanelPicture panelPicture = new PanelPicture(name);
            panelPicture.SearchPacture(ftpUtil, conditions, path, false);
            return panelPicture;
        }

        public override UserControl GetUserControl()
        {
            return control;
        }

        public override string GetPanelName()
        {
            return PANEL_NAME;
        }

        public override void DoRefresh()
        {
        }

    }
}
