/*
 * Shows a labelled PanelCombox in one of two modes. Given a DAO and two column names, it loads
 * query rows into key/value items, shows the update button and wires the caller's click handler to
 * it, and Refresh re-queries and rebinds. Given a ready dictionary, it hides that button and
 * forwards selection changes to the caller. Both paths fill the items through Init, which needs
 * the dictionary to exist first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using CalraNor.Common.Database.Dao;
using CalraNor.Common.Log;
using CalraNor.Common.Utils;
using CalraNor.Heper.Database.Bean;
using CalraNor.Views.Common.Beans;

namespace CalraNor.Views.Panels.Tools
{
    /// <summary>
    /// PanelSettingGroup.xaml 的交互逻辑
    /// </summary>
    public partial class PanelSettingGroup : UserControl
    {
        private IDaoBaseClass dao;
        private DataTable table;
        private String key;
        private String value;
        private Dictionary<String, ComboxItemBean> list;

        public PanelSettingGroup(IDaoBaseClass dao, String key, String value, String name, RoutedEventHandler handler)
        {
            InitializeComponent();
            this.dao = dao;
            this.key = key;
            this.value = value;
            // InitData must run before Init, since Init binds whatever dictionary is in the list
            // field.
            this.InitData();
            this.Init(name);
            if (handler != null)
            {
                BtnUpdate.Click += handler;
            }
        }

        public PanelSettingGroup(String name, Dictionary<String, ComboxItemBean> list, int selected, SelectionChangedEventHandler handler)
        {
            InitializeComponent();
            this.BtnUpdate.Visibility = Visibility.Collapsed;
            this.list = list;
            this.Init(name);
            if (handler != null)
            {
                // Registering after Init means the initial selection of index 0 does not reach the
                // handler; the SetValue below does reach it when it moves to another index.
                ComBoxList.RegisterSelectedHandler(handler);
            }
            this.ComBoxList.SetValue(selected);
        }

        public void SetComboxWidth(double width)
        {
            ComBoxList.Width = width;
        }

        public void Init(String name)
        {
            if (!Util.IsNull(name))
            {
                this.ComboxName.Content = name;
            }
            ComBoxList.InitComBoBox(this.list);
        }

        public void InitData()
        {
            this.list = new Dictionary<string, ComboxItemBean>();
            DbPageData data = dao.GetDataByPage(0, 1, 1, null, null, null, null, null, false);
            table = data.QueryDataTable;
            if (table == null)
            {
                return;
            }
            // Each row adds one item keyed by its key column; two rows with the same key make
            // Dictionary.Add throw ArgumentException.
            foreach (DataRow row in table.Rows)
            {
                String k = row[key].ToString();
                String v = row[value].ToString();
                ComboxItemBean item = new ComboxItemBean(k, v);
                this.list.Add(k, item);
            }
        }

        public void Refresh()
        {
            this.InitData();
            ComBoxList.InitComBoBox(this.list);
        }

        public void SetSelectedValue(String value)
        {
            if (Util.IsNull(value))
                return;
            ComBoxList.SetValue(value);
        }

        public void SetSelectedIndex(String index)
        {
            // Despite the string argument, this goes through the key overload, so it matches item
            // keys rather than positions.
            ComBoxList.SetValue(index);
        }

        public String GetSelectedValue()
        {
            if (ComBoxList.GetValue() == null)
            {
                return null;
            }
            return ComBoxList.GetValue();
        }

    }
}
