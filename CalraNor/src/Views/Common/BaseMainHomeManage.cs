/*
 * Puts a PanelMain under the name "MainHome" in the main window's control registry and links it to
 * the subclass instance, which supplies Init. SetMainControl later swaps whatever is registered
 * under that name for another control and loads it as the home panel.
 */
using CalraNor.Views.Panels.Controls;
using System.Windows;
using System.Windows.Controls;

namespace CalraNor.Views.Common
{
    public abstract class BaseMainHomeManage
    {
        MainControl main;
        public BaseMainHomeManage()
        {
            main = RenbeviaParams.Instance.AppMainWindow;
            if (!main.GetWindowManage().IsControlExist("MainHome"))
            {
                main.GetWindowManage().AddControl("MainHome", new PanelMain());
            }
            // The cast gives null if "MainHome" already holds a control other than PanelMain, and
            // the next call is then skipped.
            var control = main.GetWindowManage().GetControlByName("MainHome") as PanelMain;
            // This runs inside the base constructor, so the panel receives this before any derived
            // constructor body has assigned its fields.
            control?.SetMainHomeManage(this);
        }

        public void SetMainControl(UserControl control)
        {
            if (main == null)
            {
                return;
            }
            if (control == null)
            {
                return;
            }
            if (main.GetWindowManage().IsControlExist("MainHome"))
            {
                main.GetWindowManage().RemoveControl("MainHome");
            }
            main.GetWindowManage().AddControl("MainHome", control);
            main.LoadNewPanelControlByPanel(control, "MainHome", "主页", true, true);
        }
     
        public abstract void Init(PanelMain main);
    }
}
