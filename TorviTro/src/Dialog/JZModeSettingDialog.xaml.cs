/*
 * Lets the user choose a sorting plan among the keys of TorviTroParams.JZPlanMap and sends it to
 * the sorting system as a JTChoosePlan JSON message. Init fills the combo box with one item per
 * plan code and preselects TorviTroParams.CurrentMode. The click handler reads the selection back,
 * rejects an empty one with a prompt, and logs any exception instead of rethrowing it.
 */
using TorviTro.Views.Common;
using CalraNor.Common;
using CalraNor.Common.Log;
using CalraNor.Common.Utils;
using CalraNor.JsonClient;
using CalraNor.Views.Common.Beans;
using CalraNor.Views.Items;
using CalraNor.Views.Panels.Tools;
using System;
using System.Collections.Generic;

namespace TorviTro.Views.Dialog
{
    /// <summary>
    /// 分拣模式 设置
    /// </summary>
    public partial class JZModeSettingDialog
    {
        public JZModeSettingDialog()
        {
            InitializeComponent();
            // Runs after InitializeComponent, since it fills ComboxMode, which exists only once
            // the component tree is built.
            Init();
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void Init()
        {
            Dictionary<string, ComboxItemBean> modes = new Dictionary<string, ComboxItemBean>();
            modes.Clear();

            foreach (string planCode in TorviTroParams.JZPlanMap.Keys)
            {
                modes.Add(planCode, new ComboxItemBean(planCode, planCode));
            }
            ComboxMode.InitComBoBox(modes);
            ComboxMode.SetValue(TorviTroParams.CurrentMode);
        }

        /// <summary>
        /// 设置模式选择
        /// </summary>
        private void BtnSetting_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string mode = ComboxMode.GetValue();
            if (Util.IsNull(mode))
            {
                DialogTools.ShowPromptDialog("输入不可为空！");
                return;
            }

            try
            {
                // A selection no longer in the map sends nothing and shows no prompt.
                if (TorviTroParams.JZPlanMap.ContainsKey(mode))
                {
                    // The map is keyed by the plan code (code -> name), so the selected key is the
                    // plan code sent.
                    string planCode = mode;

                    // The code is spliced into the JSON text as is, so code A1 gives
                    // {"ServiceName":"JTChoosePlan","sortingPlanCode":"A1"}.
                    string msgContent = "{ \"ServiceName\":\"JTChoosePlan\"," +
                    "\"sortingPlanCode\":\"" + planCode + "\"}";

                    //发送给分拣系统
                    JsonContentTools.Instance.SendMessage(msgContent);
                }
            }
            catch (InvalidCastException ex)
            {
                DialogTools.ShowPromptDialog("请输入数字！");
                Logger.LogError("BtnSetting_Click", "catch a exception:" + ex.Message);
            }
            catch (Exception ex)
            {
                Logger.LogError(null, "Catch an exception : " + ex.Message);
            }
        }
    }
}
