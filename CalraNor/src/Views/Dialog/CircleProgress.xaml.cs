/*
 * Code-behind for the circular progress view; its constructor only loads the XAML layout.
 */
namespace CalraNor.Views.Dialog
{
    /// <summary>
    /// CircleProgress.xaml 的交互逻辑
    /// </summary>
    public partial class CircleProgress
    {
        public CircleProgress()
        {
            InitializeComponent();
        }
    }
}
