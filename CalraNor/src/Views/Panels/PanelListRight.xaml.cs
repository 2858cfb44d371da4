/*
 * Runs the right-hand task list. Each TaskListItem is added both to ListTask and to map, keyed by
 * control name, and the remove, close-all, show-type and exists calls use that map. Dragging
 * reorders the list. DragOver turns the border coral and refuses data that is not a TaskListItem,
 * Drop works out a new position from the vertical offset and moves the selected item there, and
 * DragLeave turns the border back to gray.
 */
using CalraNor.Common.Log;
using CalraNor.Common.Utils;
using CalraNor.Views.Common;
using CalraNor.Views.Items;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalraNor.Views.Panels
{
    /// <summary>
    /// Interaction logic for PanelListRight.xaml
    /// </summary>
    public partial class PanelListRight : UserControl
    {
        private Dictionary<string, TaskListItem> map = new Dictionary<string, TaskListItem>();
        private MainControl main;

        public PanelListRight()
        {
            InitializeComponent();
            main = RenbeviaParams.Instance.AppMainWindow;
        }

        private void List_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 新加一个内部标签
        /// </summary>
        /// <param name="controlName"></param>
        /// <param name="item"></param>
        public void AddItem(string controlName, TaskListItem item)
        {
            if (item == null)
            {
                return;
            }
            this.ListTask.Items.Add(item);
            // Dictionary.Add throws when controlName is already present, and by then the item has
            // already been added to ListTask.
            this.map.Add(controlName, item);
        }

        /// <summary>
        /// 依据名称移除右侧列表中的某个节点
        /// </summary>
        /// <param name="itemName"></param>
        public void RemoveItemByName(string itemName)
        {
            if (itemName == null || itemName.Equals(""))
            {
                return;
            }
            // An unknown name makes the map indexer throw KeyNotFoundException, which is caught
            // and logged here, and neither the list nor the map changes.
            try
            {
                this.ListTask.Items.Remove(this.map[itemName]);
                this.map.Remove(itemName);
            }
            catch (System.Exception e)
            {
                Logger.LogError("[RemoveItemByName]", "catch a exception: " + e.Message);
            }
        }

        public int GetItemCount()
        {
            if (this.ListTask.Items != null && this.ListTask.Items.Count > 0)
            {
                return this.ListTask.Items.Count;
            }
            return 0;
        }
        public object GetItemById(int id)
        {
            // id is a position in ListTask, not a key in map. An empty list returns null.
            if (this.ListTask.Items != null && this.ListTask.Items.Count > 0)
            {
                return this.ListTask.Items[id];
            }
            return null;
        }
        public void SetSelectIndex(TaskListItem nextItem)
        {
            ListTask.SelectedItem = nextItem;
        }

        /// <summary>
        /// 关闭所有面板
        /// </summary>
        public void CloseAllItem()
        {
            // The keys are copied into an array first, so the loop does not walk the dictionary's
            // live key collection while CloseItem runs.
            string[] key = new List<string>(this.map.Keys).ToArray();
            for (int i = 0; i < key.Length; i++)
            {
                map[key[i]].CloseItem();
            }
        }
        
        public void SetItemShowType(string itemName, string showType)
        {
            if (!this.map.ContainsKey(itemName))
            {
                return;
            }
            this.map[itemName].ShowType = showType;
            // "window" means the item is shown in its own window, so its menu entry offers to open
            // it in the panel. Any other value gets the open-in-new-window label.
            if(showType.Equals("window"))
            {
                this.map[itemName].ItemOpen.Header = "在面板打开";
            }else
            {
                this.map[itemName].ItemOpen.Header = "在新窗口打开";
            }
        }

        public bool IsItemExit(string controlName)
        {
            if(this.map.ContainsKey(controlName))
            {
                return true;
            }
            return false;
        }

        #region 右侧listview拖动菜单上下移动排序(1)
        private void ListTask_Drop(object sender, DragEventArgs e)
        {
            try
            {
                //设置拖动后右侧菜单收回，同时对listtask的x和y坐标不再等于0
                double mleft = BaseMenuManage.list_item_position_top - this.ListTask.TranslatePoint(new Point(0, 0), null).Y;

                // The item that moves is the currently selected one. With nothing selected, the
                // ActualHeight read throws, the catch swallows it, and the border stays coral.
                var temp = this.ListTask.SelectedItem as TaskListItem;

                var items = ListTask.Items;
                double checkheight = temp.ActualHeight;
                double dragRes = mleft / checkheight;//松开鼠标时，List的位置与标题高度的比值
                // Rounds to the nearest row. For example, an offset of 95 with rows 40 high gives
                // 2.375, then 2.875, which truncates to 2, so the item is inserted at position 1.
                var index = (int)(dragRes + 0.5);//四舍五入
                if (index < 1)
                {
                    index = 1;
                }
                // The clamp keeps index between 1 and Count. After Remove the list holds Count-1
                // items, so Insert(index-1) stays in range and Count places the item last.
                if (index >= items.Count)
                {
                    index = items.Count;
                }
                var dataObj = e.Data;
                if (dataObj.GetDataPresent(typeof(TaskListItem)))
                {
                    this.ListTask.Items.Remove(temp);
                    this.ListTask.Items.Insert(index - 1, temp);
                }
                this.ListTask.BorderBrush = Brushes.Gray;
            }
            catch (System.Exception)
            {
                    
            }
        }

        private void ListTask_DragOver(object sender, DragEventArgs e)
        {
           //鼠标移动时，右侧列表监测到鼠标拖动，右侧列表边框线变颜色，说明可以放置
            this.ListTask.BorderBrush = Brushes.Coral;
            // The border turns coral before the data type is checked, so even a refused drag shows
            // it until DragLeave or Drop resets it.
            if (e.Data.GetDataPresent(typeof(TaskListItem)) == false)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
        }

        private void ListTask_DragLeave(object sender, DragEventArgs e)
        {
            //鼠标移动出右侧列表时，右侧列表边框线变为原来的颜色
            this.ListTask.BorderBrush = Brushes.Gray;
        }
        #endregion
    }
}
