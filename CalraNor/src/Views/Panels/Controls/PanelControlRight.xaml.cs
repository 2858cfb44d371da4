/*
 * Hosts the right-hand settings column of a PanelControl: a page-size picker plus buttons and
 * combo boxes that callers add at run time. The confirm handler writes the chosen page size into
 * the parent's manage object and refreshes it, so SetParentControl must be called with a
 * PanelControl before the user confirms. Each combo group is kept under its name in comboxs, and
 * the Set, Get and Refresh helpers find groups by that name.
 */
using CalraNor.Common.Database.Dao;
using CalraNor.Common.Utils;
using CalraNor.Views.Common;
using CalraNor.Views.Common.Beans;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Panels.Tools;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CalraNor.Views.Panels.Controls
{
	/// <summary>
	/// PanelControlRight.xaml 的交互逻辑
	/// </summary>
	public partial class PanelControlRight : UserControl
	{
		/// <summary>
		/// Parent panel, typed loosely and cast back to PanelControl wherever it is used.
		/// </summary>
		private UserControl control;

		/// <summary>
		/// Combo groups keyed by the name given when they were created; the selection and refresh
		/// helpers look them up here.
		/// </summary>
		private Dictionary<string, PanelSettingGroup> comboxs;

		public PanelControlRight()
		{
			InitializeComponent();
			comboxs = new Dictionary<string, PanelSettingGroup>();
		}

		public void SetParentControl(UserControl control)
		{
			this.control = control;
		}

		public void SetCurrentPageSize(int pageSize)
		{
			LblCurrentPageSize.Content = pageSize + "条/页";
		}

		private void BtnConfirm_Click(object sender, RoutedEventArgs e)
		{
			ComboBoxItem item = ComBoxPageSize.SelectedItem as ComboBoxItem;
			string value = item.Content.ToString();
			// The "全部" entry is mapped to "0" so that int.Parse gets a number; every other entry's
			// text is parsed as it stands.
			if (value.Equals("全部"))
			{
				value = "0";
			}

			(control as PanelControl).manage.PageSize = int.Parse(value);
			(control as PanelControl).manage.Refresh();
			SetCurrentPageSize(int.Parse(value));
			(control as PanelControl).SetMessage("修改当前页数为" + value, MessageLevel.LEVEL_NORMAL);
		}

		public Button CreateButton(string name, string text, RoutedEventHandler handler)
		{
			// The group box becomes visible when the first button is added.
			if (GbStatistSetting.Visibility == Visibility.Collapsed)
			{
				GbStatistSetting.Visibility = Visibility.Visible;
			}

			DockPanel panel = new DockPanel
			{
				Margin = new Thickness(5, 5, 5, 5)
			};

			Button button = new Button
			{
				Name = name,
				Content = text,
				FontSize = 14,
				VerticalContentAlignment = VerticalAlignment.Center,
				Margin = new Thickness(5, 5, 5, 5)
			};
			button.Click += handler;
			DockPanel.SetDock(button, Dock.Top);
			panel.Children.Add(button);

			StatisticsSettingGroup.Children.Add(panel);
			return button;
		}

		public void CreateCombobox(IDaoBaseClass dao, string id, string content, string name, RoutedEventHandler handler)
		{
			if (StatisticsSettingGroup.Visibility == Visibility.Collapsed)
			{
				StatisticsSettingGroup.Visibility = Visibility.Visible;
			}

			// Names must be unique: Dictionary.Add throws on a duplicate name, and by then the
			// panel has already been added to StatisticsSettingGroup.
			PanelSettingGroup panel = new PanelSettingGroup(dao, id, content, name, handler);
			StatisticsSettingGroup.Children.Add(panel);
			comboxs.Add(name, panel);
		}

		public void CreateCombobox(string name, Dictionary<string, ComboxItemBean> list, int selected, SelectionChangedEventHandler handler)
		{
			if (StatisticsSettingGroup.Visibility == Visibility.Collapsed)
			{
				StatisticsSettingGroup.Visibility = Visibility.Visible;
			}

			PanelSettingGroup panel = new PanelSettingGroup(name, list, selected, handler);

			StatisticsSettingGroup.Children.Add(panel);
			comboxs.Add(name, panel);
		}

		public void SetComboboxSelected(string key, string selectId)
		{
			// An unknown or null key, or a null entry, is skipped without any error.
			if (Util.IsNull(key))
			{
				return;
			}

			if (!comboxs.ContainsKey(key))
			{
				return;
			}

			PanelSettingGroup panel = comboxs[key];
			if (null == panel)
			{
				return;
			}

			panel.SetSelectedValue(selectId);
		}

		public string GetComboboxSelected(string key)
		{
			if (Util.IsNull(key))
			{
				return null;
			}

			if (!comboxs.ContainsKey(key))
			{
				return null;
			}

			PanelSettingGroup panel = comboxs[key];
			if (null == panel)
			{
				return null;
			}

			return panel.GetSelectedValue();
		}

		public void RefreshCombox(string key)
		{
			// A null key refreshes every registered group; any other key refreshes only that
			// group, if it exists.
			if (Util.IsNull(key))
			{
				foreach (PanelSettingGroup panel in comboxs.Values)
				{
					panel.Refresh();
				}

				return;
			}

			if (!comboxs.ContainsKey(key))
			{
				return;
			}

			PanelSettingGroup panel2 = comboxs[key];
			if (null == panel2)
			{
				return;
			}

			panel2.Refresh();
		}
	}
}
