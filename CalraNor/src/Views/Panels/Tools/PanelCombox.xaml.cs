/*
 * Wraps a single ComboBox whose items are ComboxItemBean objects, showing each item's Value
 * property while SelectedValue carries its Key; callers fill it from a dictionary, select by key
 * or index, and read back the key, or the typed text when no item is selected.
 */
using CalraNor.Views.Common.Beans;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace CalraNor.Views.Panels.Tools
{
    /// <summary>
    /// PanelCombox.xaml 的交互逻辑
    /// </summary>
    public partial class PanelCombox : UserControl
    {
        public PanelCombox()
        {
            InitializeComponent();
            ComBoxList.SelectedValuePath = "Key";
            ComBoxList.DisplayMemberPath = "Value";
        }

        public void RegisterSelectedHandler(SelectionChangedEventHandler handler)
        {
            ComBoxList.SelectionChanged += handler;
        }

        public void InitComBoBox(Dictionary<string, ComboxItemBean> list)
        {
            // Only the dictionary's values are bound, and selecting index 0 here raises
            // SelectionChanged for any handler already registered.
            ComBoxList.ItemsSource = list.Values;
            ComBoxList.SelectedIndex = 0;
        }

        public void SetText(String text)
        {
            ComBoxList.Text = text;
        }

        public void SetValue(String value)
        {
            ComBoxList.SelectedValue = value;
        }

        public String GetValue()
        {
            if (ComBoxList.SelectedValue == null)
            {
                return ComBoxList.Text;
            }
            return ComBoxList.SelectedValue.ToString();
        }

        public void SetValue(int index)
        {
            ComBoxList.SelectedIndex = index;
        }
    }
}
