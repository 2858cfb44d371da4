/*
 * Static helpers that show message, confirm, loading, mask, progress and custom dialogs inside the
 * application's main window. Each public method takes the main window from
 * RenbeviaParams.Instance.AppMainWindow into the shared static control field on first use, and
 * does nothing when it is still null. Only prompt dialogs go through the private singleton, whose
 * delegate re-enters DoOtherThreadTask on the window's dispatcher when called off the UI thread;
 * the other methods run on the caller's thread. Confirm results travel through the static flag,
 * which the button handlers write before closing the topmost dialog via CloseCurrentDialog.
 */
using CalraNor.Common.Log;
using CalraNor.Views.Dialog;
using CalraNor.Views.Panels;
using CalraNor.Views.Panels.Controls;
using System.ComponentModel;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Controls;

namespace CalraNor.Views.Items
{
    /// <summary>
    /// CreateDialog 公共窗口工具类
    /// </summary>
    public class DialogTools
    {
        /// <summary>
        /// 弹窗委托
        /// </summary>
        /// <param name="key">弹窗类型</param>
        /// <param name="value">弹窗中显示的值</param>
        private delegate void DelDoValue(string key, object value);
        /// <summary>
        /// Points at DoOtherThreadTask so that Dispatcher.Invoke can call it again, with the same
        /// key and value, on the UI thread.
        /// </summary>
        private DelDoValue delAction;
        /// <summary>
        /// Taken from RenbeviaParams.Instance.AppMainWindow the first time it is needed. Once set,
        /// it is never replaced.
        /// </summary>
        private static MainControl control;
        public const string KEY_PROMPT = "prompt";
        /// <summary>
        /// Created on the first read of Instance; only ShowPromptDialog goes through it.
        /// </summary>
        private static DialogTools instance;
        /// <summary>
        /// These two values are what the click handlers write into flag and what ShowConfirmDialog
        /// returns.
        /// </summary>
        public static int OK = 1;
        public static int CACEL = 0;
        /// <summary>
        /// Result of the last confirm-dialog button click, shared by every dialog. It is reset to
        /// CACEL before a new confirm dialog is shown.
        /// </summary>
        private static int flag = 0;

        /** 单例模式 */
        private static DialogTools Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DialogTools();
                }
                return instance;
            }
        }

        private DialogTools()
        {
            delAction = new DelDoValue(DoOtherThreadTask);
        }

        /// <summary>
        /// 调用委托完成窗口显示调用
        /// </summary>
        private void DoOtherThreadTask(string key, Object value)
        {
            // The main window is fetched here too because prompts can arrive from any thread
            // before another dialog has run; if it is still missing, the message is only logged
            // and no dialog appears.
            if (control == null)
            {
                control = RenbeviaParams.Instance.AppMainWindow;
                if (control == null)
                {
                    Logger.LogError("CreateDialog", value.ToString());
                    return;
                }
            }
            // CheckAccess is true only on the thread that owns the main window, which is where WPF
            // controls may be created.
            if (control.CheckAccess())
            {
                // Any key other than KEY_PROMPT is dropped without a dialog.
                if (key.Equals(KEY_PROMPT))
                {
                    CreatePromptDialog(value.ToString());
                }
            }
            else
            {
                // Invoke blocks until the UI thread has run this method again; that second pass
                // sees CheckAccess true and builds the dialog.
                control.Dispatcher.Invoke(delAction, key, value);
            }
        }

        #region 简易弹窗
        /// <summary>
        /// 提示框
        /// </summary>
        /// <param name="message">弹窗中显示的消息文本</param>
        private void CreatePromptDialog(string message)
        {
            if (control == null)
            {
                control = RenbeviaParams.Instance.AppMainWindow;
            }
            if (control != null)
            {
                MessageDialog dialog = new MessageDialog();
                dialog.LblMassage.Text = message;
                dialog.LblMassage.Foreground = Brushes.Red;
                // A prompt has a single confirm button, and it is wired to BtnClose_Click, so
                // dismissing a prompt also writes CACEL into the shared flag.
                dialog.BtnClose.Visibility = Visibility.Collapsed;
                dialog.BtnConfirm.Click += BtnClose_Click;

                WindowControl window = control.CreateDialog(dialog, 260, 180);
                window.ShowDialog();
            }
        }

        /// <summary>
        /// 无权限操作弹窗
        /// </summary>
        public static void ShowNoPermissionDialog()
        {
            ShowPromptDialog("对不起， 您无权操作！");
        }

        /// <summary>
        /// 加载弹窗
        /// </summary>
        public static void ShowMaskDialog(string message, DoWorkEventHandler handler)
        {
            // #55000000 is in #AARRGGBB form: black with partial alpha, so the content behind the
            // mask stays visible.
            ShowMaskDialog(message, handler, "#55000000");
        }

        /// <summary>
        /// 加载弹窗
        /// </summary>
        public static void ShowMaskDialog(string message, DoWorkEventHandler handler, string maskColor)
        {
            if (control == null)
            {
                control = RenbeviaParams.Instance.AppMainWindow;
            }
            if (control != null)
            {
                LoadingDialog dialog = new LoadingDialog();
                dialog.SetMessage(message);
                // The caller's work is attached to the dialog's BackgroundWorker before the window
                // is shown; this class does not call RunWorkerAsync itself.
                dialog.worker.DoWork += handler;
                WindowControl window = control.CreateDialog(dialog, 500, 500);
                // Hiding the close button and clearing the title and icon leaves nothing on the
                // title bar to close the mask with.
                window.TitleBar.Cloase.Visibility = Visibility.Collapsed;
                window.TitleBar.WindowName.Text = "";
                window.TitleBar.WindowIcon.Source = null;
                // ConvertFromString throws for a string that is not a valid brush, and at that
                // point the window has already been created.
                window.Background = (Brush)new BrushConverter().ConvertFromString(maskColor);
                window.BorderThickness = new Thickness(0);
                // Maximized, borderless and with IsEnabled false, the window covers its area and
                // takes no input of its own while it is shown.
                window.WindowState = WindowState.Maximized;
                window.IsEnabled = false;
                window.Margin = new Thickness(0);
                window.ShowDialog();
            }
        }

        /// <summary>
        /// 控件遮罩层
        /// </summary>
        public static LoadingDialog ShowMaskDialog(UIElement ui, string message, DoWorkEventHandler handler)
        {
            // GetAdornerLayer returns null when ui has no adorner layer above it in the visual
            // tree, and Add then throws, so ui must already be placed inside a window.
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(ui);
            ProgressAdorner progress = new ProgressAdorner(ui, message);
            LoadingDialog dialog = progress.GetDialog();
            // Unlike the window variants, this makes no modal call; it returns at once with the
            // dialog that carries the handler.
            dialog.worker.DoWork += handler;
            layer.Add(progress);
            return dialog;
        }

        /// <summary>
        /// 加载弹窗
        /// </summary>
        public static void ShowLoadingDialog(string message, DoWorkEventHandler handler)
        {
            if (control == null)
            {
                control = RenbeviaParams.Instance.AppMainWindow;
            }
            if (control != null)
            {
                LoadingDialog dialog = new LoadingDialog();
                dialog.worker.DoWork += handler;
                // Same title-bar clearing as the mask variant, but with a 300 by 200 window and no
                // mask colour or maximizing.
                WindowControl window = control.CreateDialog(dialog, 300, 200);
                window.TitleBar.Cloase.Visibility = Visibility.Collapsed;
                window.TitleBar.WindowName.Text = "";
                window.TitleBar.WindowIcon.Source = null;
                window.ShowDialog();
            }
        }

        /// <summary>
        /// 提示弹窗
        /// </summary>
        public static void ShowPromptDialog(string message)
        {
            // Goes through the singleton so the call also works from a background thread, for
            // example inside a worker's DoWork handler.
            Instance.DoOtherThreadTask(KEY_PROMPT, message);
        }

        /// <summary>
        /// 需要确认的弹窗
        /// </summary>
        public static int ShowConfirmDialog(string message)
        {
            // Returns OK or CACEL. If the main window is missing, nothing is shown and the
            // previous flag is returned. If the window is closed without either button, CACEL is
            // returned.
            if (control == null)
            {
                control = RenbeviaParams.Instance.AppMainWindow;
            }
            if (control != null)
            {
                MessageDialog dialog = new MessageDialog();
                dialog.LblMassage.Text = message;
                dialog.LblMassage.Foreground = Brushes.Red;
                // Reset before showing so that a result left by an earlier dialog is not returned
                // for this one.
                flag = CACEL;
                dialog.BtnClose.Click += BtnClose_Click;
                dialog.BtnConfirm.Click += BtnConfirm_Click;

                WindowControl window = control.CreateDialog(dialog, 260, 180);
                window.ShowDialog();
            }
            // Read after ShowDialog returns, so it holds whatever the two click handlers last
            // wrote.
            return flag;
        }

        /// <summary>
        /// 进度条弹窗
        /// </summary>
        public static void ShowProgressDialog(ProgressDialog dialog)
        {
            if (control == null)
            {
                control = RenbeviaParams.Instance.AppMainWindow;
            }
            if (control != null)
            {
                WindowControl window = control.CreateDialog(dialog, 260, 180);
                // Centers the title bar's content panel for progress dialogs only.
                window.TitleBar.PanelContent.VerticalAlignment = VerticalAlignment.Center;
                window.TitleBar.PanelContent.HorizontalAlignment = HorizontalAlignment.Center;
                window.ShowDialog();
            }
        }
        #endregion

        /// <summary>
        /// 自定义窗口, 居中显示
        /// </summary>
        public static void ShowCustomDialog(UIElement element, int width, int height)
        {
            if (control == null)
            {
                control = RenbeviaParams.Instance.AppMainWindow;
            }
            if (control != null)
            {
                // Centering and sizing are left to the main window's CreateCenterWindow.
                control.CreateCenterWindow(element, width, height);
            }
        }

        /// <summary>
        /// 自定义窗口, 连接按钮下部显示
        /// </summary>
        public static void ShowCustomDialog(UIElement element, PanelControl panel, UIElement button, int width, int height)
        {
            if (control == null)
            {
                control = RenbeviaParams.Instance.AppMainWindow;
            }
            if (control != null)
            {
                // Placement relative to the panel and button is done by the main window's
                // CreateCurrentWindow.
                control.CreateCurrentWindow(element, panel, button, width, height);
            }
        }

        /// <summary>
        /// 关闭弹窗栈顶端的一个弹窗
        /// </summary>
        public static void CloseCurrentDialog()
        {
            // If no dialog method has fetched the main window yet, nothing is closed.
            if (control != null)
            {
                control.CloseDialogByStack();
            }
        }

        /// <summary>
        /// Writes OK before closing, so ShowConfirmDialog reads OK once its ShowDialog call
        /// returns.
        /// </summary>
        private static void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            flag = OK;
            CloseCurrentDialog();
        }

        /// <summary>
        /// Shared by the confirm dialog's close button and by the prompt's only button.
        /// </summary>
        private static void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            flag = CACEL;
            CloseCurrentDialog();
        }
    }
}
