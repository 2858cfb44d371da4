/*
 * Shows a vertical stack of expandable menu items and keeps an index of them by name, so that
 * later calls can find them and hide them. CreateItem adds each item both to ItemList on screen
 * and to the index. GetExpander looks names up with a "Menu" prefix. HiddenItem first tries a
 * top-level item, then searches the children of each indexed item. Clear empties only the index,
 * so items already on screen stay visible.
 */
using CalraNor.Common.Utils;
using CalraNor.Views.Items;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CalraNor.Views.Panels
{
    /// <summary>
    /// Interaction logic for PanelListLeft.xaml
    /// </summary>
    public partial class PanelListLeft : UserControl
    {
        private Dictionary<string, ExpanderItem> expanders;
        public PanelListLeft()
        {
            InitializeComponent();
            expanders = new Dictionary<string, ExpanderItem>();
        }

        /// <summary>
        /// 新加一个标签
        /// </summary>
        /// <param name="itemText"></param>
        /// <returns></returns>
        public ExpanderItem CreateItem(string itemName, string itemText, bool isOpen)
        {
            // When Util.IsNull reports the text as empty, no control is created or indexed, and
            // the caller gets null.
            if (Util.IsNull(itemText))
            {
                return null;
            }
            ExpanderItem LvItem = new ExpanderItem(isOpen);
            LvItem.ItemTitle.Text = itemText;
            ItemList.Children.Add(LvItem);
            // A repeated itemName still puts the new control on screen, but the index keeps the
            // first item under that name, so later lookups return the earlier item.
            if (LvItem != null && !this.expanders.ContainsKey(itemName))
            {
                this.expanders.Add(itemName, LvItem);
            }
            return LvItem;
        }

        // 隐藏指定菜单
        public void HiddenItem(string key)
        {
            ExpanderItem expander = this.GetExpander(key);
            if (expander != null)
            {
                // Hidden keeps the item's space in the layout, unlike Collapsed.
                expander.Visibility = Visibility.Hidden;
                return;
            }
            // 父菜单是关闭的
            foreach (ExpanderItem p in this.expanders.Values)
            {
                DockPanel dock = p.GetExpanderItem(key);
                if (dock != null)
                {
                    dock.Visibility = Visibility.Hidden;
                    return;
                }
            }
        }

        public ExpanderItem GetExpander(string key)
        {
            // The prefix is removed and then added back, so "Orders" and "MenuOrders" both look up
            // the key "MenuOrders".
            if (key.StartsWith("Menu"))
            {
                key = key.Substring("Menu".Length);
            }
            if (!this.expanders.ContainsKey("Menu"+key))
            {
                return null;
            }
            return this.expanders["Menu"+key];
        }

        public void Clear()
        {
            this.expanders.Clear();
        }
    }
}
