/*
 * A singleton that styles the main window once, on first access, and keeps a map of tool panels.
 * Panels are registered by name through AddPanelToStyleManageMap. ChangeButton then sets the style
 * of the top and bottom button bars on every registered panel. Icons are loaded from the Resources
 * folder under the application base directory the first time they are asked for, and then kept in
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using CalraNor.Views.Common.ITool;

namespace CalraNor.Views.Common
{
    //样式管理类单例
    public class StyleManage
    {
        /// <summary>
        /// Keyed by panel name. Dictionary.Add throws on a duplicate key, so
        /// AddPanelToStyleManageMap checks the name before calling AddControl.
        /// </summary>
        Dictionary<string, UserControl> styleObjectMap = new Dictionary<string, UserControl>();
        MainControl main;

        private static StyleManage instance;
        public static StyleManage Instance
        {
            get
            {
                // The first read of Instance runs the constructor, which styles the main window at
                // that moment.
                if (instance == null)
                {
                    instance = new StyleManage();
                }
                return instance;
            }
        }

        /// <summary>
        /// Reads the main window from RenbeviaParams, so Instance must first be used after
        /// AppMainWindow is set. Any exception is logged, and the controls after the failing step
        /// stay unstyled.
        /// </summary>
        public StyleManage()
        {
            this.main = RenbeviaParams.Instance.AppMainWindow;
            BrushConverter cov = new BrushConverter();
            try
            {
                background = new ImageBrush(new BitmapImage(new Uri(System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "./Resources/windowBackground.jpg")))));

                background = System.Windows.Media.Brushes.White;

                main.MainContrl.Background = background;
                // The string is ARGB: alpha 0x55 (85 of 255, about one third opaque) over silver
                // grey. One brush instance is shared by the toolbar, the shortcut panel and the
                // three menus.
                Brush bg = cov.ConvertFromString("#55C0C0C0") as Brush;

                main.ToolsTop.MainToolBar.Background = bg;

                main.PanelShortcuts.Background = bg;
                main.MenuTop.MenuRoot.Background = bg;
                main.MenuTop.MenuLogin.Background = bg;
                main.MenuTop.MenuOther.Background = bg;
                main.ListRight.ListTask.Background = Brushes.White;
            }
            catch (Exception ex)
            {
                // A failed step here leaves background null if it failed while loading the image.
                // Otherwise background stays White, and later controls keep their previous
                // brushes.
                CalraNor.Common.Log.Logger.LogError("PanelToolsTop", "Load background error:" + ex.Message);
            }
        }

        public bool IsControlExit(string controlName)
        {
            if (styleObjectMap.ContainsKey(controlName))
            {
                return true;
            }
            return false;
        }

        public void AddControl(string controlName, UserControl control)
        {
            styleObjectMap.Add(controlName, control);
        }

        public void ChangeButton(string topStyle, string bottomStyle)
        {
            // This loop enumerates the live dictionary, so adding a panel from inside a style
            // change would throw InvalidOperationException.
            foreach (UserControl control in styleObjectMap.Values)
            {
                DoButtonChange(control, topStyle, bottomStyle);
            }
        }

        public void DoButtonChange(UserControl control, string topStyle, string bottomStyle)
        {
            (control as IToolObject).GetPanelToolTop().ChangeButtonStyle(topStyle);
            (control as IToolObject).GetPanelToolButtom().ChangeButtonStyle(bottomStyle);
        }

        //添加子控件
        public void AddPanelToStyleManageMap(string controlName, UserControl control)
        {
            // Only IToolObject controls are kept, because DoButtonChange needs both tool panels
            // from each entry.
            if (control is IToolObject)
            {
                // A repeated name is ignored, so the first control registered under that name
                // keeps its slot.
                if (IsControlExit(controlName))
                {
                    return;
                }
                AddControl(controlName, control);
            }
        }



        #region Resources
        Brush background = null;
        BitmapImage folder = null;
        BitmapImage picture = null;
        BitmapImage expanderItemIcon = null;

        public System.Windows.Media.Brush GetBackgroundImage()
        {
            // Returns White after a normal constructor run, or null if loading the window
            // background image threw.
            return background;
        }

        public Brush GetTitleBackground()
        {
            // A fresh brush is parsed on every call, so each caller gets its own instance.
            BrushConverter cov = new BrushConverter();
            return cov.ConvertFromString("#DDDDDD") as Brush;
        }


        public Brush GetDialogTitleBackground()
        {
            BrushConverter cov = new BrushConverter();
            return cov.ConvertFromString("#F4F4F4") as Brush;
        }


        public BitmapImage GetFolderIcon()
        {
            // The file is loaded on the first call only. The path is resolved against the base
            // directory, so it does not depend on the current working directory. The picture and
            // expander icons below follow the same pattern.
            if (folder == null)
            {
                folder = new BitmapImage(new Uri(System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "./Resources/Folder.png"))));
            }
            return folder;
        }


        public BitmapImage GetPictureIcon()
        {
            if (picture == null)
            {
                picture = new BitmapImage(new Uri(System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "./Resources/Picture.png"))));
            }
            return picture;
        }


        public BitmapImage GetExpanderItemIcon()
        {
            if (expanderItemIcon == null)
            {
                expanderItemIcon = new BitmapImage(new Uri(System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "./Resources/expander_item.png"))));
            }
            return expanderItemIcon;
        }
        #endregion


    }
}
