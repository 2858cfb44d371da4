/*
 * Shows a busy message while a BackgroundWorker runs, and closes the current dialog through
 * DialogTools once that worker completes. Work goes on the public worker's DoWork, and the Loaded
 * handler starts it.
 */
using System.Windows;
using System.Windows.Controls;
using CalraNor.Common.Utils;
using CalraNor.Views.Items;
using System.ComponentModel;

namespace CalraNor.Views.Dialog
{
    /// <summary>
    /// LoadingDialog.xaml 的交互逻辑
    /// </summary>
    public partial class LoadingDialog : UserControl
    {
        public BackgroundWorker worker;
        public LoadingDialog()
        {
            this.InitializeComponent();
            worker = new BackgroundWorker();
            // Wired once here, so the attached work always ends by closing the dialog, even if
            // DoWork threw, because RunWorkerCompleted still fires with Error set.
            worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
        }

        private void Worker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            DialogTools.CloseCurrentDialog();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again if the control is re-added, and RunWorkerAsync throws
            // InvalidOperationException while the worker is still busy.
            if (!worker.IsBusy)
            {
                worker.RunWorkerAsync();
            }
        }

        public void SetMessage(string message)
        {
            TbMessages.Text = message;
        }

        public void SetCurrentMessage(string message)
        {
            // Unlike SetMessage, the text goes through ThreadUtil rather than straight onto
            // TbMessages; DoEvents then follows.
            ThreadUtil.Instance.DoOtherThreadTask(this, TbMessages, "setValue", message);
            ThreadUtil.DoEvents();
        }
    }
}
