/*
 * Small panel that lets the operator pick a mode, a direction and a banci value from fixed combo
 * box lists and send them as one SetSortStatus JSON message. Init fills the three boxes from
 * code-to-label dictionaries and preselects mode and type from TorviTroParams. BtnSetting_Click
 * reads the selected codes back and sends them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CalraNor.Common.Utils;
using CalraNor.JsonClient;
using CalraNor.Views.Common;
using CalraNor.Views.Common.Beans;
using CalraNor.Views.Items;
using CalraNor.Views.Panels.Controls.ControlTool;
using NorraNor.Views.Common;

namespace TorviTro.Views.Dialog
{
    /// <summary>
    /// ModeSettingDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ModeSettingDialog : UserControl
    {
        /// <summary>
        /// 构造函数
        /// </summary>

        public ModeSettingDialog()
        {
            InitializeComponent();

            Init();
        }
        private void Init()
        {
            // The keys are the codes that GetValue returns and that go into the message; the
            // second ComboxItemBean argument is the label shown. Only one mode code, JT, is
            // offered.
            Dictionary<string, ComboxItemBean> modeList = new Dictionary<string, ComboxItemBean>();
            modeList.Add("JT", new ComboxItemBean("JT", "示例快递"));
            ComboxMode.InitComBoBox(modeList);

            Dictionary<string, ComboxItemBean> typeList = new Dictionary<string, ComboxItemBean>();
            typeList.Add("arrival", new ComboxItemBean("arrival", "到港"));
            typeList.Add("departure", new ComboxItemBean("departure", "出港"));
            ComboxType.InitComBoBox(typeList);

            Dictionary<string, ComboxItemBean> banciList = new Dictionary<string, ComboxItemBean>();
            banciList.Add("start", new ComboxItemBean("start", "开班"));
            banciList.Add("end", new ComboxItemBean("end", "结班"));
            ComboxBacnci.InitComBoBox(banciList);

            // ComboxBacnci gets no SetValue here, unlike mode and type.
            ComboxMode.SetValue(TorviTroParams.CurrentMode);
            ComboxType.SetValue(TorviTroParams.CurrentType);
        }

        /// <summary>
        /// 设置模式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSetting_Click(object sender, RoutedEventArgs e)
        {
            string mode = ComboxMode.GetValue();
            string type = ComboxType.GetValue();
            string banci = ComboxBacnci.GetValue();

            // Only mode and type are required. An empty or null banci is still sent, as
            // "BanciType":"".
            if (Util.IsNull(mode) || Util.IsNull(type))
            {
                DialogTools.ShowPromptDialog("输入不可为空！");
                return;
            }

            try
            {
                // The codes are spliced into the JSON text as they are, giving for example
                // {"ServiceName":"SetSortStatus","CurrentMode":"JT","CurrentType":"arrival","BanciType":"start"}.
                string msg = "{ \"ServiceName\":\"SetSortStatus\",\"CurrentMode\":\"" + mode + "\",\"CurrentType\":\"" + type + "\",\"BanciType\":\"" + banci + "\"}";
                JsonContentTools.Instance.SendMessage(msg);
            }
            catch (InvalidCastException ex)
            {
                // Only an InvalidCastException leads to this prompt; any other exception is only
                // logged.
                DialogTools.ShowPromptDialog("请输入数字！");
                CalraNor.Common.Log.Logger.LogError("BtnSetting_Click", "catch a exception:" + ex.Message);
            }
            catch (Exception ex)
            {
                CalraNor.Common.Log.Logger.LogError(null, "Catch an exception : " + ex.Message);
            }
        }
    }
}
