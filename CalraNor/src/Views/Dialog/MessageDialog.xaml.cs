using System.Windows.Controls;

namespace CalraNor.Views.Dialog
{
    /// <summary>
    /// MessageDialog.xaml 的交互逻辑: 提示/确认弹窗, 按钮的处理由 DialogTools 绑定
    /// </summary>
    public partial class MessageDialog : UserControl
    {
        public MessageDialog()
        {
            this.InitializeComponent();
        }
    }
}
