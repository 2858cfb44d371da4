/*
 * Code-behind for a panel that runs a typed username or password through Util.Encrypt, each with
 * its own button and result box. Each handler reads its input box. When Util.IsNull accepts the
 * text, it shows a fixed empty-input message. Otherwise it turns the result text blue and shows
 * the encrypted value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CalraNor.Common.Utils;

namespace CalraNor.Views.Panels.Controls
{
    /// <summary>
    /// PanelEncryption.xaml 的交互逻辑
    /// </summary>
    public partial class PanelEncryption : UserControl
    {
        public const string PANEL_NAME = "Encryption";

        public PanelEncryption()
        {
            InitializeComponent();
        }

        private void BtnUsername_Click(object sender, RoutedEventArgs e)
        {
            string username = TbUsername.Text;

            if (Util.IsNull(username))
            {
                TbResultUsername.Text = "输入为空";
            }
            else
            {
                TbResultUsername.Foreground = Brushes.Blue;
                TbResultUsername.Text = Util.Encrypt(username, 0);
            }
        }

        private void BtnPassword_Click(object sender, RoutedEventArgs e)
        {
            string password = TbPassword.Text;

            if (Util.IsNull(password))
            {
                TbResultPassword.Text = "输入为空";
            }
            else
            {
                TbResultPassword.Foreground = Brushes.Blue;
                // This follows the same flow as the username handler, but passes 1 instead of 0 as
                // the second Encrypt argument.
                TbResultPassword.Text = Util.Encrypt(password, 1);
            }
        }
    }
}
