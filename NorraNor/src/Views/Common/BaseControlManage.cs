/*
 * Sets up the shared "SortControl" panel for derived views and forwards their messages and text
 * box updates to it.
 */
using CalraNor;
using NorraNor.Views.Panels.Controls;
using System.Windows.Controls;

namespace NorraNor.Views.Common
{
    public abstract class BaseControlManage
    {
        private MainControl main = null;

        private PanelSortControl sortControl;

        public BaseControlManage()
        {
            this.main = RenbeviaParams.Instance.AppMainWindow;

            // The control is added only when it is missing, so each derived instance reuses the
            // same control instead of adding a duplicate.
            if (!main.GetWindowManage().IsControlExist("SortControl"))
            {
                main.GetWindowManage().AddControl("SortControl", new PanelSortControl());
            }

            sortControl = main.GetWindowManage().GetControlByName("SortControl") as PanelSortControl;

            // ShowDefault is called here, before a derived constructor body runs, so an override
            // must not rely on fields set there.
            sortControl.SetMode(this, this.ShowDefault());
        }

        public void MessageShow(string message)
        {
            this.sortControl.MessageShow(message);
        }

        public void SetTextBoxValue(TextBox ui, string msg)
        {
            sortControl.SetTextBoxValue(ui, msg);
        }

        public abstract bool ShowDefault();
        public abstract UserControl GetModel();

    }
}
