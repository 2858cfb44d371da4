/*
 * Shows a titled progress display. The bar's value is kept in a Progress object that serves as
 * DataContext, while the title and text labels are set directly on named controls.
 */
using System.Windows;
using System.Windows.Controls;
using CalraNor.Common.Utils;
using CalraNor.Views.Items;

namespace CalraNor.Views.Dialog
{
    /// <summary>
    /// ProgressDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ProgressDialog : UserControl
    {
        private Progress pro;

        public ProgressDialog()
        {
            this.InitializeComponent();
            this.DataContext = new Progress();
            // pro is a typed handle to the same instance set as DataContext, so ProgressValue
            // reads and writes the object the XAML binds to.
            pro = this.DataContext as Progress;
        }
        public double ProgressValue
        {
            get { return pro.Value; }
            set { pro.Value = value; }
        }
        public string ProgressText
        {
            get { return progress.Content.ToString();  }
            set { progress.Content = value; }
        }
        public string ProgressTitle
        {
            get { return title.Content.ToString(); }
            set { title.Content = value; }
        }
    }
}
