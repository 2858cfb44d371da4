/*
 * Reads and writes WPF controls on the thread that owns them. If the call comes from another
 * thread, DoOtherThreadTask re-runs itself on the owner's dispatcher and waits for it. DoEvents
 * lets pending dispatcher work run before the caller continues.
 */
using CalraNor.Common.Database.Bean;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace CalraNor.Common.Utils
{
    /// <summary>
    /// 在控件所属的线程上读写控件的值 (同步执行, 调用方随后即可读取 ParamBean)
    /// </summary>
    public class ThreadUtil
    {
        /// <summary>
        /// Matches DoOtherThreadTask's signature so the method can be passed to Dispatcher.Invoke.
        /// </summary>
        private delegate void DelDoOtherThreadTask(UIElement owner, UIElement ui, string key, object value);

        private static ThreadUtil instance;

        public static ThreadUtil Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ThreadUtil();
                }
                return instance;
            }
        }

        /// <summary>
        /// key: "getValue" 读取 TextBox/PasswordBox 的值到 ParamBean, "getName" 读取控件名到 ParamBean,
        /// "setValue" 设置 TextBlock/TextBox 的文本或 Image 的图片
        /// </summary>
        public void DoOtherThreadTask(UIElement owner, UIElement ui, string key, object value)
        {
            // Invoke is synchronous, so when the method returns, a "getValue" or "getName" result
            // is already in the ParamBean.
            if (!owner.CheckAccess())
            {
                owner.Dispatcher.Invoke(new DelDoOtherThreadTask(DoOtherThreadTask), owner, ui, key, value);
                return;
            }
            switch (key)
            {
                case "getValue":
                    // A TextBox yields its text. A PasswordBox yields its SecureString, which
                    // Util.GetPasswordString turns into text. Any other control leaves the
                    // ParamBean unchanged.
                    if (ui is TextBox)
                    {
                        (value as ParamBean).Value = (ui as TextBox).Text;
                    }
                    else if (ui is PasswordBox)
                    {
                        (value as ParamBean).Value = (ui as PasswordBox).SecurePassword;
                    }
                    break;
                case "getName":
                    (value as ParamBean).Value = (ui as FrameworkElement).Name;
                    break;
                case "setValue":
                    // "as" gives null when value has the wrong type, so the control is then
                    // cleared rather than an exception being thrown. Unknown keys do nothing.
                    if (ui is TextBlock)
                    {
                        (ui as TextBlock).Text = value as string;
                    }
                    else if (ui is TextBox)
                    {
                        (ui as TextBox).Text = value as string;
                    }
                    else if (ui is Image)
                    {
                        (ui as Image).Source = value as ImageSource;
                    }
                    break;
            }
        }

        /// <summary>
        /// 处理当前线程消息队列中的所有消息 (让界面刷新)
        /// </summary>
        public static void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            // ExitFrame is queued at Background priority, below input and rendering, so PushFrame
            // runs the higher-priority work already queued before the frame ends.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                new DispatcherOperationCallback(ExitFrame), frame);
            Dispatcher.PushFrame(frame);
        }

        private static object ExitFrame(object frame)
        {
            ((DispatcherFrame)frame).Continue = false;
            return null;
        }
    }
}
