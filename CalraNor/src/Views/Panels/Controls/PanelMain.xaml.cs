/*
 * A WPF panel whose first work area is filled with buttons and labelled text boxes, optionally
 * grouped under headed boxes, and whose second work area holds a search panel. Setting the manager
 * runs Init, which empties all three work areas and the group map and then passes this panel to
 * the manager's Init. The search panel is created on the first Loaded event and re-added on each
 * later one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.Generic;

using CalraNor.Common.Utils;
using CalraNor.Views.Common;
using CalraNor.Views.Panels.Tools;

namespace CalraNor.Views.Panels.Controls {
	/// <summary>
	/// PanelMain.xaml 的交互逻辑
	/// </summary>
	public partial class PanelMain : UserControl {
		public const string PANEL_NAME = "MainHome";

		/// <summary>
		/// Init calls into this without a null check, so SetMainHomeManage must run before Init is
		/// called directly.
		/// </summary>
		private BaseMainHomeManage mainHome;
		private PanelSearch search;
		/// <summary>
		/// Maps each group header to its GroupBox in WorkSpaceOne; CreateGroup's Add throws on a
		/// repeated key, so callers check ContainsKey first.
		/// </summary>
		private Dictionary<string, GroupBox> groups;

		public PanelMain() {
			InitializeComponent();

			groups = new Dictionary<string, GroupBox>();
		}

		public void SetMainHomeManage(BaseMainHomeManage home) {
			mainHome = home;

			Init();
		}

		private GroupBox CreateGroup(string name) {
			GroupBox group = new GroupBox();
			group.Margin = new Thickness(5);
			group.Header = name;
			group.Content = new StackPanel();

			groups.Add(name, group);

			return group;
		}

		/// <summary>
		/// A group is created and appended on its first use, so groups appear in WorkSpaceOne in
		/// the order their names are first used; later elements go into that group's StackPanel.
		/// </summary>
		private void AddGroupToWorkSpace(string groupName, UIElement ui) {
			if (Util.IsNull(groupName)) {
				WorkSpaceOne.Children.Add(ui);
			} else {
				if (!groups.ContainsKey(groupName)) {
					// 新建组
					GroupBox group = CreateGroup(groupName);

					StackPanel panel = group.Content as StackPanel;
					panel.Children.Add(ui);

					WorkSpaceOne.Children.Add(group);
				} else {
					// 组已经存在
					GroupBox group = groups[groupName];
					StackPanel panel = group.Content as StackPanel;

					panel.Children.Add(ui);
				}
			}
		}

		/// <summary>
		/// Returns null and adds nothing when name or value fails the Util.IsNull check.
		/// </summary>
		public Button AddButtonToWorkSpace(string name, string value, RoutedEventHandler handler, string groupName) {
			if (Util.IsNull(name) || Util.IsNull(value)) {
				return null;
			}

			Button button = new Button();
			button.Margin = new Thickness(5);
			button.Padding = new Thickness(10, 8, 10, 8);
			button.Content = value;
			button.Name = name;
			if (handler != null) {
				button.Click += handler;
			}

			AddGroupToWorkSpace(groupName, button);

			return button;
		}

		/// <summary>
		/// The value becomes the green label text, not the box's text; only the TextBox is
		/// returned.
		/// </summary>
		public TextBox AddTextBoxToWorkSpace(string name, string value, double width, string groupName) {
			if (Util.IsNull(name) || Util.IsNull(value)) {
				return null;
			}

			StackPanel panel = new StackPanel() {
				Orientation = Orientation.Horizontal,
				Margin = new Thickness(5)
			};

			TextBlock tb = new TextBlock() {
				Text = value,
				VerticalAlignment = VerticalAlignment.Center,
				Foreground = Brushes.Green,
				FontSize = 14
			};

			TextBox rtb = new TextBox() {
				Name = name,
				Height = 30,
				Width = width,
			};

			panel.Children.Add(tb);
			panel.Children.Add(rtb);

			AddGroupToWorkSpace(groupName, panel);

			return rtb;
		}

		public PanelSearch GetSearchBox() {
			return search;
		}

		/// <summary>
		/// Clearing WorkSpaceTwo also removes the search panel until the next Loaded event re-adds
		/// it.
		/// </summary>
		public void Init() {
			WorkSpaceOne.Children.Clear();
			WorkSpaceTwo.Children.Clear();
			WorkSpaceThree.Children.Clear();
			groups.Clear();

			mainHome.Init(this);
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e) {
			if (search == null) {
				search = new PanelSearch();
			}

			// 添加搜索界面
			WorkSpaceTwo.Children.Clear();
			WorkSpaceTwo.Children.Add(search);
		}

		private void UserControl_KeyDown(object sender, KeyEventArgs e) {
		}
	}
}
