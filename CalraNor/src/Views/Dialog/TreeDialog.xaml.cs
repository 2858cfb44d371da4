/*
 * Builds a WPF tree of checkboxes from nested dictionaries and keeps each parent checkbox
 * consistent with its children. SetData creates one TreeNode per dictionary through CreateNode.
 * CreateNode mirrors the nesting in both the TreeNode graph and the TreeViewItem hierarchy. A
 * click on any box pushes its state down through SetChecked, then recomputes every ancestor with
 * UpdateState. GetAllCheckIds walks the same TreeNode graph to report what is selected.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CalraNor.Views.Common;

namespace CalraNor.Views.Dialog
{
    /// <summary>
    /// TreeDialog.xaml 的交互逻辑: 带复选框的树, 勾选父节点时同时勾选全部子节点,
    /// 父节点的状态由子节点决定 (全选/部分选/未选)
    /// </summary>
    public partial class TreeDialog : UserControl
    {
        /// <summary>
        /// Links a checkbox to its id and its place in the tree. Parent and Children let a click
        /// walk down to descendants and up to ancestors.
        /// </summary>
        private class TreeNode
        {
            public string Id;
            public CheckBox Box;
            public TreeNode Parent;
            public List<TreeNode> Children = new List<TreeNode>();
        }

        /// <summary>
        /// Top-level nodes of the current data. Each SetData call rebuilds them, and GetAllCheckIds
        /// starts its walk from them.
        /// </summary>
        private List<TreeNode> roots = new List<TreeNode>();

        public TreeDialog()
        {
            this.InitializeComponent();
            this.Background = StyleManage.Instance.GetBackgroundImage();
        }

        /// <summary>
        /// 节点数据: idKey 为节点id, textKey 为显示文本, childrenKey 为子节点列表(可为null),
        /// 含有 checkedKey 的叶子节点为已勾选
        /// </summary>
        public void SetData(string idKey, string textKey, string childrenKey, string checkedKey, List<Dictionary<string, object>> roots)
        {
            // Both the node list and the visible items are cleared first, so a second call
            // replaces the tree instead of appending to it. A null list leaves the dialog empty.
            this.roots.Clear();
            TreeList.Items.Clear();
            if (roots == null)
            {
                return;
            }
            foreach (Dictionary<string, object> data in roots)
            {
                TreeNode node = CreateNode(data, null, TreeList.Items, idKey, textKey, childrenKey, checkedKey);
                this.roots.Add(node);
            }
        }

        private TreeNode CreateNode(Dictionary<string, object> data, TreeNode parent, ItemCollection items,
            string idKey, string textKey, string childrenKey, string checkedKey)
        {
            TreeNode node = new TreeNode();
            // A missing or null id becomes an empty string, so such a node is still returned by
            // GetAllCheckIds when it is selected.
            node.Id = data.ContainsKey(idKey) && data[idKey] != null ? data[idKey].ToString() : "";
            node.Parent = parent;
            // The initial state depends only on whether checkedKey is present, not on its value.
            // For nodes with children, UpdateState below overwrites it.
            node.Box = new CheckBox()
            {
                Content = data.ContainsKey(textKey) && data[textKey] != null ? data[textKey].ToString() : "",
                IsChecked = data.ContainsKey(checkedKey)
            };
            // The lambda captures this node, so the handler knows which subtree to update without
            // searching.
            node.Box.Click += (sender, e) => NodeClicked(node);

            // Every level starts expanded, so all checkboxes are visible when the dialog opens.
            TreeViewItem item = new TreeViewItem() { Header = node.Box, IsExpanded = true };
            items.Add(item);

            // Children must be stored as exactly List<Dictionary<string, object>>. Any other type
            // makes the as cast yield null, and the node is treated as a leaf.
            List<Dictionary<string, object>> children = data.ContainsKey(childrenKey) ? data[childrenKey] as List<Dictionary<string, object>> : null;
            if (children != null && children.Count > 0)
            {
                foreach (Dictionary<string, object> child in children)
                {
                    node.Children.Add(CreateNode(child, node, item.Items, idKey, textKey, childrenKey, checkedKey));
                }
                // Runs after all children exist, so the derived state reflects them. Recursion
                // finishes deeper nodes first, so states settle bottom-up. Example: one checked
                // and one unchecked child make this node indeterminate.
                UpdateState(node);
            }
            return node;
        }

        /// <summary>
        /// Handles a click on any box. It first overwrites the whole subtree, then refreshes
        /// ancestors from the nearest one upward, because each parent's state depends on the level
        /// below it already being correct.
        /// </summary>
        private void NodeClicked(TreeNode node)
        {
            // 部分选中的父节点点击后为全选
            bool check = node.Box.IsChecked != false;
            // The box has already toggled when Click fires. Any state other than unchecked becomes
            // true for the clicked node and every descendant.
            SetChecked(node, check);
            for (TreeNode p = node.Parent; p != null; p = p.Parent)
            {
                UpdateState(p);
            }
        }

        private void SetChecked(TreeNode node, bool check)
        {
            node.Box.IsChecked = check;
            foreach (TreeNode child in node.Children)
            {
                SetChecked(child, check);
            }
        }

        /// <summary>
        /// Derives a tri-state value from the direct children only: all true gives true, all false
        /// gives false, and anything else gives null (indeterminate). Example: children true and
        /// null give null, because neither flag stays true. With no children the result would be
        /// true, but both callers pass only nodes that have children.
        /// </summary>
        private void UpdateState(TreeNode node)
        {
            bool all = true, none = true;
            foreach (TreeNode child in node.Children)
            {
                if (child.Box.IsChecked != true)
                {
                    all = false;
                }
                if (child.Box.IsChecked != false)
                {
                    none = false;
                }
            }
            node.Box.IsChecked = all ? true : (none ? (bool?)false : null);
        }

        /// <summary>
        /// 返回勾选的叶子节点id, 以及含有勾选叶子的上级节点id (菜单要有上级才能显示), 不重复;
        /// 分组与根节点的占位id "0" (操作、消息树) 不返回
        /// </summary>
        public string[] GetAllCheckIds()
        {
            List<string> ids = new List<string>();
            foreach (TreeNode node in roots)
            {
                CollectIds(node, ids);
            }
            return ids.ToArray();
        }

        /// <summary>
        /// Walks depth-first, parent before children, and counts indeterminate parents as selected.
        /// Example: parent P with checked leaf A and unchecked leaf B yields P, then A. The
        /// ids.Contains check drops an id that already appeared in another subtree.
        /// </summary>
        private void CollectIds(TreeNode node, List<string> ids)
        {
            if (node.Box.IsChecked != false && node.Id != "0" && !ids.Contains(node.Id))
            {
                ids.Add(node.Id);
            }
            foreach (TreeNode child in node.Children)
            {
                CollectIds(child, ids);
            }
        }

        /// <summary>
        /// Closes through the main window's dialog stack. Without a main window the click does
        /// nothing.
        /// </summary>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            if (RenbeviaParams.Instance.AppMainWindow != null)
            {
                RenbeviaParams.Instance.AppMainWindow.CloseDialogByStack();
            }
        }
    }
}
