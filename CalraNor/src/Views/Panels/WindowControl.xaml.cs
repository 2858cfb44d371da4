/*
 * Runs the title bar of a window. The minimize, maximize and close buttons act on the window
 * itself while mainControl is null and are handed to mainControl otherwise. A double click on the
 * title is detected by counting presses within 300 ms and toggles maximize the same way. Dragging
 * the title with the left button moves the window.
 */
using System.Windows;
using System.Windows.Input;

namespace CalraNor.Views.Panels
{
    /// <summary>
    /// WindowControl.xaml 的交互逻辑
    /// </summary>
    public partial class WindowControl : Window
    {
        /// <summary>
        /// Counts title presses since the last reset; an even count means a double click.
        /// </summary>
        private int i = 0;
        public MainControl mainControl = null;
        public WindowControl()
        {
            InitializeComponent();
            TitleBar.MinSize.Click += new RoutedEventHandler(MinSize_Click);
            TitleBar.MaxSize.Click += new RoutedEventHandler(MaxSize_Click);
            TitleBar.Cloase.Click += new RoutedEventHandler(Cloase_Click);
            TitleBar.WindowName.MouseDown += new MouseButtonEventHandler(TitleBar_MouseDown);
            TitleBar.WindowName.MouseMove += new MouseEventHandler(TitleBar_MouseMove);
        }

        private void MinSize_Click(object sender, RoutedEventArgs e)
        {
            if (mainControl == null)
            {
                this.WindowState = WindowState.Minimized;
            }
            else
            {
                mainControl.DoMinSizeClick(this);
            }
        }

        private void MaxSize_Click(object sender, RoutedEventArgs e)
        {
            if (mainControl == null)
            {
                if (this.WindowState == WindowState.Maximized)
                {
                    this.WindowState = WindowState.Normal;
                }
                else
                {
                    this.WindowState = WindowState.Maximized;
                }
            }
            else
            {
                mainControl.DoMaxSizeClick(this);
            }
        }

        private void Cloase_Click(object sender, RoutedEventArgs e)
        {
            if (mainControl == null)
            {
                this.Close();
            }
            else
            {
                // DoClose needs mainControl set, since it notifies it before the window closes;
                // calling it while null throws NullReferenceException.
                this.DoClose();
            }
        }
        public void DoClose()
        {
            mainControl.DoClose(this);
            this.Close();
        }
        private void TitleBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            i++;
            // Each press starts its own one-shot timer, and if 300 ms pass before another press,
            // its tick resets the count to 0. Example: presses at 0 and 200 ms give i = 2 and
            // toggle, while presses at 0 and 400 ms give 1 and then 1 again.
            System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
            timer.Interval = new System.TimeSpan(0, 0, 0, 0, 300);
            timer.Tick += (s, e1) =>
            {
                timer.IsEnabled = false;
                i = 0;
            };
            timer.IsEnabled = true;

            if (i % 2 == 0)
            {
                timer.IsEnabled = false;
                i = 0;
                if (mainControl == null)
                {
                    this.WindowState = (this.WindowState == WindowState.Maximized) ? WindowState.Normal : WindowState.Maximized;
                }
                else
                {
                    mainControl.DoMaxSizeClick(this);
                }
            }
        }

        private void TitleBar_MouseMove(object sender, MouseEventArgs e)
        {
            // DragMove only works while the left button is down.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
    }
}
