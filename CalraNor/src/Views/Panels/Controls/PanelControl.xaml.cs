/*
 * Hosts a generic data panel. Init builds a DataTableManage over the given DAO and fields, loads
 * data, wires the right toolbar, registers the panel with ActionManage and places the search
 * button. Host code then adds condition inputs, combo boxes, buttons and an optional chart through
 * helper methods. These put controls into named XAML panels or forward them to the right toolbar
 * and the manager. The ITool getters hand the grid, paging boxes and toolbars to the manager. The
 * add/edit panel replaces the right panel until HiddenAddPanel restores it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Forms.DataVisualization.Charting;

using CalraNor.Common.Database.Dao;
using CalraNor.Common.Log;
using CalraNor.Common.Utils;
using CalraNor.Heper.Database.Bean;
using CalraNor.Views.Eargs;
using CalraNor.Views.Items;
using CalraNor.Views.Panels.Chart;
using CalraNor.Views.Panels.Chart.ChartUtil;
using CalraNor.Views.Panels.Tools;
using CalraNor.Views.Tables;
using CalraNor.Views.Common;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Common.Beans;
using CalraNor.Views.Common.ITool;

namespace CalraNor.Views.Panels.Controls
{
    public partial class PanelControl : UserControl, IToolObject, ControlTool.IAction
    {
        /** 业务面板的表格配置信息 */
        public ControlTool.ITable table;

        /// <summary>
        /// Created only in Init, so every method that forwards to manage, such as InitTools,
        /// SetGroup and CreateConditionField, needs Init to have run first.
        /// </summary>
        public DataTableManage manage = null;

        private string name = null; 

        /// <summary>
        /// Stays null until InitChart succeeds, so GetChart returns null before any chart has been
        /// built.
        /// </summary>
        private PanelChart chart;

        public PanelControl()
        {
            InitializeComponent();
        }

        /** 初始化表格右边的工具栏 */
        private void InitTools()
        {
            if (PanelToolsRight != null)
            {
                // The toolbar reads manage.PageSize here, which is why Init creates the manager
                // before calling InitTools.
                PanelToolsRight.SetParentControl(this);
                PanelToolsRight.SetCurrentPageSize(manage.PageSize);
            }
        }

        #region 业务模块必须实现的方法

        /// <summary>
        /// Registers the seven action codes this panel offers, with their labels. Dictionary.Add
        /// throws on an existing key, so the dictionary passed in must not already hold A101 to
        /// A107.
        /// </summary>
        public void InitActions(Dictionary<string, string> actions)
        {
            actions.Add("A101", "查询");
            actions.Add("A102", "添加");
            actions.Add("A103", "清空");
            actions.Add("A104", "删除");
            actions.Add("A105", "修改");
            actions.Add("A106", "导入");
            actions.Add("A107", "导出");
        }

        /**
             *  初始化业务模块界面的代码：
             *  
             *  1. 创建表格数据集的管理对象
             *  2. 指定工具栏的生成类型以及关联的面板
             *  3. 执行查询　
             *  4 . 初始化工具栏　
             * */
        public void Init(string name,BaseTable table, IDaoBaseClass dao, Dictionary<string, TableParams> fields, int pageSize = 25, int toolTopStyle = 0, int toolButtomStyle = 0, bool openKeywordSearch = true, bool loadDefaultCondition = false)
        {
            this.name = name;
            this.table = table;
            //创建表格数据集的管理对象
            this.manage = new DataTableManage(this, dao, pageSize, fields);

            // Top and bottom toolbar style codes reach the manager before any data is loaded.
            manage.init(toolTopStyle, toolButtomStyle);

            // With loadDefaultCondition the first load goes through DoQueryItem, the same path as
            // the search button; otherwise RefreshAll loads the data.
            if (loadDefaultCondition)
            {
                manage.DoQueryItem();
            }
            else
            {
                manage.RefreshAll();
            }


            InitTools();

            // The registration key is the table's panel name, the same value GetPanelName returns.
            ActionManage.Instance.AddAction(table.GetPanelName(), this);

            // The button goes into DateTimePanel only if that panel is already visible at this
            // point, for example after GetConditionModule(1) was called before Init or the panel
            // was shown in XAML.
            CreateSearchButton(openKeywordSearch);
        }

        #endregion

        #region 图表的创建和逻辑控制

        public void CreateChart(SeriesChartType type, ChartDataType dataType, int yInterval, int digit, string[] filter)
        {
            // Each call adds another toggle button to the right toolbar, while the chart itself is
            // built only once.
            CreateButtonRight("BtnControlChart", "查看图表统计", new RoutedEventHandler(BtnOpenChart_Click));

            InitChart(type, dataType, yInterval, digit, filter);
        }

        private void InitChart(SeriesChartType type, ChartDataType dataType, int yInterval, int digit, string[] filter)
        {
            // When a chart already exists, later calls keep it and ignore the new parameters. If
            // construction throws, chart stays null, so a later call tries again.
            if (chart == null)
            {
                try
                {
                    chart = new PanelChart(type, dataType, yInterval, digit, filter);
                    BorderDataChart.Child = chart;
                }
                catch (Exception ex)
                {
                    DialogTools.ShowConfirmDialog("创建图表异常");
                    Logger.LogError("InitChart", "创建图表异常:" + ex.Message);
                }
            }
        }

        /** 在表格和图表之间切换显示 */
        private void BtnOpenChart_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;

            // Uses Hidden rather than Collapsed, so both areas keep their layout space while only
            // one is shown. The button caption then names the view that the next click will show.
            if (DpDataList.Visibility == Visibility.Visible)
            {
                DpDataList.Visibility = Visibility.Hidden;
                DpDataChart.Visibility = Visibility.Visible;

                if (btn != null)
                {
                    btn.Content = "查看数据详情";
                }
            }
            else
            {
                DpDataList.Visibility = Visibility.Visible;
                DpDataChart.Visibility = Visibility.Hidden;

                if (btn != null)
                {
                    btn.Content = "查看图表统计";
                }
            }
        }
        #endregion

        /** 将查询按钮生成到筛选条件上面 */
        private void CreateSearchButton(bool openKeywordSearch)
        {
            //关键词搜索未开启时，移除关键词输入框，将查询按钮移到筛选条件旁边
            if (!openKeywordSearch)
            {
                // A reference is kept so that the same button can be re-added. WPF allows an
                // element only one parent, so the button must be detached first if it is a child
                // of OtherPanel.
                Button searchButton = BtnSearch;
                OtherPanel.Children.Clear();

                if (DateTimePanel.Visibility == Visibility.Visible)
                {
                     //时间输入框可见时，将查询按钮放在这些控件的右边
                    DateTimePanel.Children.Add(searchButton);
                }
                else
                {
                    TopLeftPanel.Children.Add(searchButton);
                }
            }
        }

        #region ITool - 实现工具栏逻辑相关的接口方法


        public void SetDateTimePicket(int by, int bM, int bd, int bh, int bm, int ey, int eM, int ed, int eh = 23, int em = 59)
        {
            // The end hour and minute default to 23 and 59. Every value is passed to the manager
            // unchanged.
            manage.SetDateTimePicket(by, bM, bd, bh, bm, ey, eM, ed, eh, em);
        }

        public void SetGroup(string group, string having = null)
        {
            manage.SetGroup(group, having);
        }

        /** 获取该控件所属的业务模块窗口（ 一个窗口控件中会包含本业务功能界面控件和菜单控件）*/
        public WindowControl GetWindow(FrameworkElement ui)
        {
            // Walks up the Parent chain recursively and returns the first WindowControl ancestor.
            // It returns null when it reaches an element that has no parent.
            if (ui.Parent == null)
            {
                return null;
            }

            else if (ui.Parent is WindowControl)
            {
                return ui.Parent as WindowControl;
            }
            else
            {
                return GetWindow(ui.Parent as FrameworkElement);
            }
        }

        #region ITool 接口实现的方法
        public PanelToolTop GetPanelToolTop()
        {
            return ToolsTop;
        }

        public PanelToolButtom GetPanelToolButtom()
        {
            return ToolButtom;
        }

        public string GetName()
        {
            return name;
        }

        public DataGrid GetDataGrid()
        {
            return TableDataGrid;
        }

        public TextBlock GetStatisticsTextBlock()
        {
            return TxtBlockStatistics;
        }

        public TextBlock GetCurrentCountTextBlock()
        {
            return TxtBlockCurrentCount;
        }

        public TextBox GetCurrentPageTextBox()
        {
            return TxtBoxCurrentPage;
        }

        public TextBox GetTotalPageTextBox()
        {
            return TxtBoxTotalPage;
        }
        #endregion

        /** 显示添加的面板 */
        public PanelControlEdit ShowAddPanel(bool isAdd)
        {
            // Hides the right toolbar while the edit panel is shown; HiddenAddPanel makes it
            // visible again.
            RightPanel.Visibility = Visibility.Hidden;

            // Because of this clear, each call builds a new PanelControlEdit with the current
            // isAdd flag and replaces any edit panel already shown.
            AddPanel.Children.Clear();

            if (AddPanel.Children.Count < 1)
            {
                PanelControlEdit pce = new PanelControlEdit(manage, isAdd);
                AddPanel.Children.Add(pce);
                return pce;
            }
            else
            {
                return AddPanel.Children[0] as PanelControlEdit;
            }
        }

        /** 隐藏添加面板 */
        public void HiddenAddPanel()
        {
            RightPanel.Visibility = Visibility.Visible;

            if(AddPanel.Children.Count > 0)
            {
                AddPanel.Children.Clear();
            }
        }
        #endregion

        #region PanelControl - 工具方法

        public PanelDataTime GetDataTimeBegin(string fieldName)
        {
            try
            {
                // Looks up a XAML-named element by pattern, e.g. fieldName "Create" gives
                // "TimeCreateBegin". Returns null when no such element exists or when it is not a
                // PanelDataTime.
                return FindName("Time" + fieldName + "Begin") as PanelDataTime;
            }
            catch (Exception e)
            {
                Logger.LogError("GetDataTimeBegin", "获取时间控件错误：" + e.Message);
                return null;
            }
        }

        public PanelDataTime GetDataTimeEnd(string fieldName)
        {
            try
            {
                // Uses the same pattern with an End suffix, e.g. "TimeCreateEnd".
                return FindName("Time" + fieldName + "End") as PanelDataTime;
            }
            catch (Exception e)
            {
                Logger.LogError("GetDataTimeEnd", "获取时间控件错误：" + e.Message);
                return null;
            }
        }

        public DataGrid GetTableDataGrid()
        {
            return TableDataGrid;
        }

        public PanelChart GetChart()
        {
            return chart;
        }

        #endregion

        #region 将控件添加到指定位置，以简化业务模块界面的创建

        /** 获取第N层条件输入控件的容器，并使其可见 */
        public StackPanel GetConditionModule(int layer)
        {
            // Layer 1 maps to DateTimePanel. Layer 0 and every other value, e.g. 2 or -1, fall
            // back to TopLeftPanel. Making DateTimePanel visible here also decides where
            // CreateSearchButton puts the search button.
            if (layer == 0)
            {
                TopLeftPanel.Visibility = Visibility.Visible;
                return TopLeftPanel;
            }
            else if (layer == 1)
            {
                DateTimePanel.Visibility = Visibility.Visible;
                return DateTimePanel;
            }
            else
            {
                TopLeftPanel.Visibility = Visibility.Visible;
                return TopLeftPanel;
            }
        }

        #region 控件-输入框

        public void SetMessage(string message,MessageLevel level)
        {
            // When Util.IsNull reports the message as empty, the previous text and colour are left
            // unchanged.
            if(Util.IsNull(message))
            {
                
            }
            else
            {
                TxtBlockMessange.Text = message;

                // Normal messages are blue and error messages red; any other level shows green.
                if (level == MessageLevel.LEVEL_NORMAL)
                {
                    TxtBlockMessange.Foreground = Brushes.Blue;
                }
                else if(level == MessageLevel.LEVEL_ERROR)
                {
                    TxtBlockMessange.Foreground = Brushes.Red;
                }
                else
                {
                    TxtBlockMessange.Foreground = Brushes.Green;
                }
            }

            
        }

        /** 创建条件的输入控件 */
        public void CreateConditionField(string name, string text, UIElement element)
        {
            // Adds a label TextBlock before the input itself. For example, name "Code" gives a
            // label named "UserTextBoxCode" and an input named "Code". Both go to the manager with
            // 0 as the last argument.
            manage.CreateUserControl("UserTextBox" + name, new TextBlock() { Name = "UserTextBox" + name, Text = text, Margin = new Thickness(1), Background = Brushes.Transparent, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center }, 0);

            manage.CreateUserControl(name, element, 0);
        }
        #endregion

        #region 控件-下拉框

        public void CreateComboxRight(IDaoBaseClass dao, string idColumnName, string contentColumnName, string name, RoutedEventHandler handler)
        {
            // Combo boxes and buttons go straight to the right toolbar, so these helpers need
            // PanelToolsRight to exist.
            PanelToolsRight.CreateCombobox(dao, idColumnName, contentColumnName, name, handler);
        }

        public void CreateComboxRight(string name, Dictionary<string, ComboxItemBean> list, int selected, System.Windows.Controls.SelectionChangedEventHandler handler)
        {
           
            PanelToolsRight.CreateCombobox(name, list, selected, handler);
        }

        public void RefreshComboxRight(string key)
        {
            PanelToolsRight.RefreshCombox(key);
        }

        public void SetComboboxSelected(string key, string selectId)
        {
            PanelToolsRight.SetComboboxSelected(key, selectId);
        }

        /** 获取指定下拉框选中的项Id */
        public string GetComboboxSelected(string key)
        {
            return PanelToolsRight.GetComboboxSelected(key);
        }

        #endregion

        #region 控件-按钮

        /** 创建按钮到右边的工具栏 */
        public void CreateButtonRight(string name, string text, RoutedEventHandler handler)
        {
            PanelToolsRight.CreateButton(name, text, handler);
        }

        /** 获取当前面板的key */
        public string GetPanelName()
        {
            // Reads the table config set in Init, so Init must have run first.
            return table.GetPanelName();
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Runs the same query that Init uses when loadDefaultCondition is true.
            manage.DoQueryItem();
        }
        #endregion

        #endregion

        #region 界面控件的逻辑

        /**  获取关键字输入框的内容 */
        public string GetKeyword()
        {
            return TbKeyWord.Text;
        }

        #endregion

    }
}
