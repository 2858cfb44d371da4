/*
 * Hosts a WinForms chart (ChartAttMed) inside a WPF control and turns a DataTable into series
 * according to a ChartDataType mode fixed at construction. Init stores the table and column lists,
 * then CreatePoint dispatches to a builder that counts each X value, pairs X with a numeric Y
 * column, or draws one series per row. Every builder passes Dictionary<object, int> points through
 * DoUpdateSeries, which widens the shared miny/maxy range and fills and styles the named series;
 * SetGlobalChartStyle then sizes the axes. Radio buttons made on the first draw switch the X or Y
 * column, and each click re-runs CreatePoint.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.DataVisualization.Charting;
using CalraNor.Common.Log;
using CalraNor.Common.Utils;
using CalraNor.Views.Eargs;
using CalraNor.Views.Items;
using CalraNor.Views.Panels.Chart.ChartUtil;

namespace CalraNor.Views.Panels.Chart
{
    /// <summary>
    /// PanelChart.xaml 的交互逻辑
    /// </summary>
    public partial class PanelChart : UserControl
    {
        /// <summary>
        /// 图表类型
        /// </summary>
        private SeriesChartType ChartType;

        /// <summary>
        /// 数据类型
        /// </summary>
        private ChartDataType DataType;

        /// <summary>
        /// Y轴分段
        /// </summary>
        private int YInterval;

        /// <summary>
        /// x轴标题
        /// </summary>
        private string XTitle;

        /// <summary>
        /// y轴标题
        /// </summary>
        private string YTitle;

        /// <summary>
        /// Y轴文本小数位
        /// </summary>
        private string Digit;

        /// <summary>
        /// 当前x轴索引
        /// </summary>
        private string currentXColumn;

        /// <summary>
        /// 当前y轴索引
        /// </summary>
        private string currentYColumn;

        /// <summary>
        /// 当前选中图例
        /// </summary>
        private string seriesNames;

        /// <summary>
        /// 图表接收到的数据
        /// </summary>
        private DataTable data;

        /// <summary>
        /// 列数据
        /// </summary>
        private Dictionary<string, TableParams> field;

        /// <summary>
        /// x轴参数
        /// </summary>
        private string[] xColumn;

        /// <summary>
        /// y轴参数
        /// </summary>
        private string[] yColumn;

        /// <summary>
        /// 过滤条件
        /// </summary>
        private string[] filter;

        public const string PANEL_NAME = "PanelChart";

        /// <summary>
        /// Running Y range shared by every series. SetXYValue only ever lowers miny and raises
        /// maxy, and nothing here resets them, so redraws keep the widest range seen so far.
        /// Starting from 10000 and 0, the values {3, 7} give miny 3 and maxy 7; a value above 10000
        /// cannot raise miny past its start.
        /// </summary>
        private decimal miny = 10000;
        private decimal maxy = 0;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="type">图表类型</param>
        /// <param name="dataType">数据类型</param>
        /// <param name="yInterval">y轴间隔</param>
        /// <param name="digit">小数位</param>
        /// <param name="filter">过滤参数</param>
        public PanelChart(SeriesChartType type, ChartDataType dataType, int yInterval, int digit, string[] filter)
        {
            InitializeComponent();
            this.ChartType = type;
            this.DataType = dataType;
            this.YInterval = yInterval;
            // Builds a .NET standard numeric format string for the Y labels: digit 2 gives "N2",
            // which shows 1234.5 with group separators and two decimals.
            this.Digit = "N" + digit;
            this.filter = filter;
        }

        /// <summary>
        /// 初始化图表
        /// </summary>
        public void Init(string seriesName, DataTable data, string[] xColumn, string[] yColumn, Dictionary<string, TableParams> field)
        {
            try
            {
                // Nothing is stored or drawn unless a series name, a table and at least one X
                // column are given. Only the first X and first Y column become the current
                // selection.
                if (!Util.IsNull(seriesName) && data != null && xColumn != null && xColumn.Length >= 1)
                {
                    this.currentXColumn = xColumn[0];
                    if (yColumn == null || yColumn.Length < 1)
                    {
                        this.currentYColumn = null;
                    }
                    else
                    {
                        // If the first Y column is missing from the table, the whole call aborts
                        // before any field is assigned, so the fields keep their earlier values.
                        if (data.Columns.Contains(yColumn[0]))
                        {
                            this.currentYColumn = yColumn[0];
                        }
                        else
                        {
                            return;
                        }
                    }
                    this.seriesNames = seriesName;
                    this.data = data;
                    this.field = field;
                    this.xColumn = xColumn;
                    this.yColumn = yColumn;
                    // CreatePoint reads the fields assigned just above, so this call must stay
                    // after them.
                    CreatePoint(seriesName);
                }
                return;
            }
            catch (Exception e)
            {
                // Any exception while building the chart is logged and swallowed, and the caller
                // gets no signal that Init failed.
                Logger.LogError("InitChart", "初始化图表出错：" + e.Message);
                return;
            }
        }

        /// <summary>
        /// 设置图表 - 一列数据使用
        /// </summary>
        private void CreatePointOneColumn(string seriesName)
        {
            // An empty series collection marks the first draw, so the X/Y radio buttons are built
            // only once; later redraws triggered by a button click reuse them.
            if (ChartAttMed.Series.Count == 0)
            {
                CreateYRadioButton(this.yColumn, this.field);
                CreateXRadioButton(this.xColumn, this.field);
            }
            // Counts rows per distinct X value: X values A, B, A give {A: 2, B: 1}. Keys are the
            // raw cell objects, so equality follows each value's own Equals.
            Dictionary<object, int> points = new Dictionary<object, int>();
            foreach (DataRow row in this.data.Rows)
            {
                object x = row[this.currentXColumn];
                // Any date-like X switches the X labels to month-day format. The check repeats for
                // every row but only ever sets the same format.
                if (x is DateTime || Util.IsDate(x.ToString()))
                {
                    SetChartXFormat("MM-dd");
                }
                if (points.ContainsKey(x))
                {
                    points[x] += 1;
                }
                else
                {
                    points.Add(x, 1);
                }
            }
            YTitle = "数值";
            DoUpdateSeries(points, seriesName);
            SetGlobalChartStyle(true, points.Count, Digit);
        }
        /// <summary>
        /// 设置图表 - 指定列为y轴 使用
        /// </summary>
        private void CreatePointTwoColumn(string seriesName)
        {
            // This mode requires a selected Y column; without one the user sees a dialog and
            // nothing is drawn.
            if (Util.IsNull(this.currentYColumn))
            {
                DialogTools.ShowConfirmDialog("y轴不能为空");
            }
            else
            {
                if (ChartAttMed.Series.Count == 0)
                {
                    CreateYRadioButton(this.yColumn, this.field);
                    CreateXRadioButton(this.xColumn, this.field);
                }
                Dictionary<object, int> points = new Dictionary<object, int>();
                foreach (DataRow row in this.data.Rows)
                {
                    // Every Y cell must pass Util.IsNumber. The first one that fails shows a
                    // dialog and stops before any series is updated.
                    string y = row[this.currentYColumn].ToString();
                    if (!Util.IsNumber(y))
                    {
                        DialogTools.ShowConfirmDialog("y轴必须是数值型");
                        return;
                    }
                    object x = row[this.currentXColumn];
                    if (x is DateTime || Util.IsDate(x.ToString()))
                    {
                        SetChartXFormat("MM-dd");
                    }
                    // Values are rounded to int with Math.Round's default round-half-to-even rule,
                    // so 3.6 becomes 4 and 2.5 becomes 2; fractions never reach the chart.
                    int yValue = (int)Math.Round(double.Parse(y));
                    // Keys here are the X value's string form, and only the first row for each X
                    // is kept: rows (A, 5) and (A, 9) give {A: 5}.
                    if (!points.ContainsKey(x.ToString()))
                    {
                        points.Add(x.ToString(), yValue);
                    }
                }
                DoUpdateSeries(points, seriesName);
                SetGlobalChartStyle(true, points.Count, Digit);
            }
        }

        /// <summary>
        /// 设置图表 - 根据xColum索引 查找 yColur数据
        /// </summary>
        private void CreatePointMoreColumn()
        {
            if (Util.IsNull(this.currentXColumn))
            {
                DialogTools.ShowConfirmDialog("y轴不能为空");
            }
            else
            {
                // This mode draws one series per table row, so the axis titles are fixed here,
                // with the series name labelling X.
                YTitle = "数值";
                XTitle = seriesNames;
                
                int count = 0;
                foreach (DataRow data in this.data.Rows)
                {
                    string title = null;
                    Dictionary<object, int> points = new Dictionary<object, int>();
                    // The first entry of xColumn names the row and the remaining entries become
                    // its points. With xColumn [id, q1, q2] and a row id=7, q1=3, q2=5, the title
                    // is "<display of id>:7" and the points are {display of q1: 3, display of q2:
                    // 5}.
                    foreach (string y in this.xColumn)
                    {
                        if (title == null)
                        {
                            title = GetValueByName(y, this.field);
                            title = title + ":" + data[y];
                        }
                        else if (!points.ContainsKey(y))
                        {
                            object value = data[y];
                            if (!Util.IsNumber(value.ToString()))
                            {
                                // A non-numeric cell stops the whole loop with a dialog; rows
                                // already drawn stay on the chart.
                                DialogTools.ShowConfirmDialog("值必须为数值类型");
                                return;
                            }
                            if (value == null)
                            {
                                value = "0";
                            }
                            if (Util.IsNull(y))
                            {
                                continue;
                            }
                            points.Add(GetValueByName(y, this.field), (int)Math.Round(double.Parse(value.ToString())));
                        }
                    }
                    // Rows whose title appears in filter are skipped after their points are built,
                    // so a filter entry must match the full "name:value" title.
                    if (title != null && this.filter != null)
                    {
                        if (filter.Contains(title))
                        {
                            continue;
                        }
                    }
                    DoUpdateSeries(points, title);
                    // Only the last drawn row's point count survives, and it sets the X axis width
                    // for all series.
                    count = points.Count;
                }

                SetGlobalChartStyle(true, count, Digit);
            }
        }

        /// <summary>
        /// 设置图表
        /// </summary>
        private void CreatePoint(string seriesName)
        {
            
            // Both the initial draw and every radio-button redraw pass through here. An X column
            // absent from the table ends the call silently.
            if (!data.Columns.Contains(currentXColumn))
            {
                return;
            }
            // A DataType outside these three modes draws nothing.
            if (DataType == ChartDataType.COLUMN_ONE)
            {
                CreatePointOneColumn(seriesName);
            }
            else if (DataType == ChartDataType.COLUMN_TWO)
            {
                CreatePointTwoColumn(seriesName);
            }
            else if (DataType == ChartDataType.COLUMN_MORE)
            {
                CreatePointMoreColumn();
            }
        }

        /// <summary>
        /// 执行更新图例操作
        /// </summary>
        private void DoUpdateSeries(Dictionary<object, int> points, string name)
        {
            // An empty set, or one whose values are all zero (see CheckData), leaves the chart
            // unchanged, including the shared Y range.
            if (points.Count <= 0)
            {
                return;
            }
            if (!CheckData(points))
            {
                return;
            }
            // Order matters: the Y range is widened first, the series must exist before
            // SetChartData indexes it by name, and SetDefaultChartStyle indexes the first and last
            // of the points just added.
            SetXYValue(points);
            CreateSeries(name, points);
            SetChartData(name, points);
            SetDefaultChartStyle(name, points.Count);
        }

        /// <summary>
        /// 创建图例
        /// </summary>
        private void CreateSeries(string strKey, Dictionary<object, int> data)
        {
            try
            {
                Series series = new Series(strKey);
                // Every series after the first is placed on the secondary Y axis.
                if (ChartAttMed.Series.Count != 0)
                {
                    series.YAxisType = AxisType.Secondary;
                }
                if (!ChartAttMed.Series.Contains(series))
                {

                    series.Label = "#VAL";
                    ChartAttMed.Series.Add(series);
                }
            }
            catch (Exception e)
            {
                // Failures are only logged, and DoUpdateSeries carries on with its next steps.
                Logger.LogError("CreateChart", "创建图表发生异常：" + e.Message);
            }
        }

        /// <summary>
        /// 设置图例数据
        /// </summary>
        public void SetChartData(string seriesName, Dictionary<object, int> data)
        {
            try
            {
                // The series' existing points are cleared first, so a redraw with a new column
                // replaces the points instead of appending to them. Clearing happens even when the
                // new data is empty.
                ClearChart(seriesName);
                if (data == null || data.Count < 1)
                {
                    return;
                }
                foreach (KeyValuePair<object, int> keyValuePair in data)
                {
                    // Keys may be strings, dates or numbers; the chart uses each key as the X
                    // value and its int as the Y value.
                    ChartAttMed.Series[seriesName].Points.AddXY(keyValuePair.Key, keyValuePair.Value);
                }
            }
            catch (Exception e)
            {
                Logger.LogError("SetChartData", "设置图表数据时发生异常：" + e.Message);
            }
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        public void ClearChart(string seriesName)
        {
            // A name for which Util.IsNull holds clears every series; otherwise only the named
            // series is cleared.
            if (Util.IsNull(seriesName))
            {
                foreach (Series series in ChartAttMed.Series)
                {
                    series.Points.Clear();
                }
            }
            else
            {
                ChartAttMed.Series[seriesName].Points.Clear();
            }
        }


        /// <summary>
        /// 设置图表类型
        /// </summary>
        public void SetChartType(string seriesName, SeriesChartType type)
        {
            try
            {
                // A name for which Util.IsNull holds applies the type to every series. A failed
                // lookup of a named series ends in the catch below and is logged.
                if (Util.IsNull(seriesName))
                {
                    foreach (Series series in ChartAttMed.Series)
                    {
                        series.ChartType = type;
                    }
                }
                else
                {
                    if (ChartAttMed.Series[seriesName] != null)
                    {
                        ChartAttMed.Series[seriesName].ChartType = type;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError("SetChartType", "设置图表类型时发生异常：" + e.Message);
            }
        }

        /// <summary>
        /// 设置X轴时间格式
        /// </summary>
        public void SetChartXFormat(string format)
        {
            // The chart must contain an area named ChartArea1; every axis call in this class
            // relies on that name.
            this.ChartAttMed.ChartAreas["ChartArea1"].AxisX.LabelStyle.Format = format;
        }

        public void SetYInterval(int count)
        {
            // Spreads the current Y range over count steps: miny 0, maxy 100 and count 4 give a
            // step of 25. A count of 0 throws, since decimal division by zero throws.
            ChartAttMed.ChartAreas["ChartArea1"].AxisY.Interval = Convert.ToDouble((maxy - miny) / count);
        }
        /// <summary>
        /// 设置全局图表样式
        /// </summary>
        private void SetGlobalChartStyle(bool isFirst, int dataCount,string decfloat)
        {
            // Every caller shown passes true, so this block always runs.
            if (isFirst)
            {
                // A range narrower than 1 is widened upward so the axis never collapses: miny 5
                // and maxy 5 become 5 to 6.
                if ((maxy-miny) < 1)
                {
                    maxy = miny + 1;
                    
                }
                ChartAttMed.ChartAreas["ChartArea1"].AxisY.Maximum = Convert.ToDouble(maxy);
                ChartAttMed.ChartAreas["ChartArea1"].AxisY.Minimum = Convert.ToDouble(miny);
                // The Y step divides the range by the constructor's YInterval: 0 to 100 with
                // YInterval 5 gives 20. YInterval must be nonzero.
                ChartAttMed.ChartAreas["ChartArea1"].AxisY.Interval = Convert.ToDouble((this.maxy - this.miny) / this.YInterval);
                ChartAttMed.ChartAreas["ChartArea1"].AxisY.LabelStyle.Format = decfloat;
                ChartAttMed.ChartAreas["ChartArea1"].AxisY.TextOrientation = TextOrientation.Auto;
                // The X axis runs from 0 to dataCount + 1 in steps of 1, leaving one unit beyond
                // dataCount on the right.
                ChartAttMed.ChartAreas["ChartArea1"].AxisX.Maximum = Convert.ToDouble(dataCount+1);
                ChartAttMed.ChartAreas["ChartArea1"].AxisX.Minimum = Convert.ToDouble(0);
                ChartAttMed.ChartAreas["ChartArea1"].AxisX.Interval = Convert.ToDouble(1);
                ChartAttMed.ChartAreas["ChartArea1"].AxisX.Title = XTitle;
                ChartAttMed.ChartAreas["ChartArea1"].AxisY.Title = YTitle;
                ChartAttMed.ChartAreas["ChartArea1"].AxisX.MajorGrid.Enabled = false;
                ChartAttMed.ChartAreas["ChartArea1"].AxisX.MinorGrid.Enabled = false;
                ChartAttMed.ChartAreas["ChartArea1"].AxisY.MajorGrid.Enabled = false;
                ChartAttMed.ChartAreas["ChartArea1"].AxisY.MinorGrid.Enabled = false;
            }
        }

       

        private void SetDefaultChartStyle(string seriesName, int dataCount)
        {
            if (ChartAttMed.Series[seriesName] == null)
            {
                return;
            }
            try
            {
                // Marks the first and last points with red circles of size 8. dataCount must equal
                // the series point count, which holds when SetChartData has just added those
                // points.
                ChartAttMed.Series[seriesName].MarkerStyle = MarkerStyle.Circle;
                ChartAttMed.Series[seriesName].Points[0].MarkerSize = 8;
                ChartAttMed.Series[seriesName].Points[0].MarkerStyle = MarkerStyle.Circle;
                ChartAttMed.Series[seriesName].Points[0].MarkerColor = System.Drawing.Color.Red;
                ChartAttMed.Series[seriesName].Points[0].IsValueShownAsLabel = true;
                ChartAttMed.Series[seriesName].Points[dataCount - 1].MarkerSize = 8;
                ChartAttMed.Series[seriesName].Points[dataCount - 1].MarkerStyle = MarkerStyle.Circle;
                ChartAttMed.Series[seriesName].Points[dataCount - 1].MarkerColor = System.Drawing.Color.Red;
                ChartAttMed.Series[seriesName].Points[0].ResetIsValueShownAsLabel();
                // The panel's current ChartType, set by the constructor or the last type click, is
                // applied to each newly drawn series.
                ChartAttMed.Series[seriesName].ChartType = ChartType;
                ChartAttMed.Series[seriesName].BorderWidth = 2;
                ChartAttMed.Series[seriesName].ShadowColor = System.Drawing.Color.Black;
            }
            catch (Exception e)
            {
                Logger.LogError("SetDefaultChartStyle", "设置图表样式时发生异常：" + e.Message);
                return;
            }

        }

        /// <summary>
        /// Folds each point value into the panel-wide miny/maxy pair, so a series drawn later can
        /// only widen the Y axis set by earlier ones.
        /// </summary>
        private void SetXYValue(Dictionary<object, int> ar)
        {
            try
            {
                foreach (KeyValuePair<object, int> keyValuePair in ar)
                {
                    if (this.miny > keyValuePair.Value)
                    {
                        this.miny = keyValuePair.Value;
                    }
                    if (this.maxy < keyValuePair.Value)
                    {
                        this.maxy = keyValuePair.Value;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError("SetXYValue", "设置图标最大最小值发生异常：" + e.Message);
                return;
            }

        }

        /// <summary>
        /// Returns true as soon as one value is nonzero. {A: 0, B: 0} returns false, and so does an
        /// empty set.
        /// </summary>
        public bool CheckData(Dictionary<object, int> data)
        {
            bool flag = false;
            foreach (KeyValuePair<object, int> keyValuePair in data)
            {
                if (Math.Abs(keyValuePair.Value) > 0)
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }

        /// <summary>
        /// Each type radio button's Name must be a key in ChartTypesUtil, such as "Spline"; an
        /// unknown name silently becomes Line.
        /// </summary>
        private void ChartType_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is RadioButton)
                {
                    RadioButton rb = (sender as RadioButton);
                    this.ChartType = ChartTypesUtil.GetTypeByName(rb.Name);
                    // The type is stored in ChartType before it is applied, so series added by
                    // later redraws also get it through SetDefaultChartStyle.
                    SetChartType("", ChartType);
                }
            }
            catch (Exception)
            {
                DialogTools.ShowConfirmDialog("切换图表类型失败");
            }
          
        }

        /// <summary>
        /// 创建y轴单选按钮
        /// </summary>
        private void CreateYRadioButton(string[] yColumn, Dictionary<string, TableParams> fields)
        {
            // With no Y columns there is nothing to choose, and the Y title falls back to the same
            // default label the one-column mode uses.
            if (yColumn == null)
            {
                this.YTitle = "数值";
                return;
            }
            RoutedEventHandler hander = new RoutedEventHandler(SelectYColumn_Click);
            foreach (string column in yColumn)
            {
                if (!Util.IsNull(column))
                {
                    string name = GetValueByName(column, fields);
                    // Only the first non-empty column sets YTitle, and only when no title has been
                    // set yet.
                    if (Util.IsNull(YTitle))
                    {
                        YTitle = name;
                    }
                    RadioButton radioButton = CreateRadioButton(column, name, hander);
                    this.SpYColumn.Children.Add(radioButton);
                }
            }
            // A single choice offers nothing to switch, so the panel is hidden when it holds one
            // button or none.
            if (SpYColumn.Children.Count <= 1)
            {
                SpYColumn.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 创建x轴单选按钮
        /// </summary>
        private void CreateXRadioButton(string[] xColumn, Dictionary<string, TableParams> fields)
        {
            if (xColumn == null)
            {
                return;
            }
            RoutedEventHandler hander = new RoutedEventHandler(SelectXColumn_Click);
            foreach (string column in xColumn)
            {
                if (!Util.IsNull(column))
                {
                    string name = GetValueByName(column, fields);
                    // Same rule as for the Y buttons: the first column's display name becomes the
                    // X title unless a title is already set.
                    if (Util.IsNull(XTitle))
                    {
                        XTitle = name;
                    }
                    RadioButton radioButton = CreateRadioButton(column, name, hander);
                    this.SpXColumn.Children.Add(radioButton);
                }
            }
            // Hidden for the same reason as the Y panel.
            if (SpXColumn.Children.Count <= 1)
            {
                SpXColumn.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 通过字段获取标题
        /// <param name="column">字段名称</param>
        /// <param name="fields">字段描述</param>
        /// </summary>
        private string GetValueByName(string column, Dictionary<string, TableParams> fields)
        {
            // Without field descriptions, or when the column is not described, the raw column name
            // is used as its display text.
            if (fields == null)
            {
                return column;
            }
            string name;
            if (fields.ContainsKey(column))
            {
                name = fields[column].ColumnName;
            }
            else
            {
                name = column;
            }
            return name;
        }

        /// <summary>
        /// 新建RadioButton
        /// </summary>
        private RadioButton CreateRadioButton(string name, string text, RoutedEventHandler handler)
        {
            RadioButton rb = new RadioButton();
            // The column name is stored in Name so the click handlers can read it back. WPF
            // rejects names that are not valid identifiers, so such a column name throws here.
            rb.Name = name;
            rb.Content = text;
            rb.Margin = new Thickness(5);
            rb.Padding = new Thickness(10, 5, 10, 5);
            // FindResource throws if the NoneRadioButton style cannot be reached from this
            // control.
            rb.Style = this.FindResource("NoneRadioButton") as Style;
            rb.SnapsToDevicePixels = true;         
            rb.Click += handler;
            return rb;
        }

        /// <summary>
        /// 选择Y轴
        /// </summary>
        private void SelectYColumn_Click(Object sender, RoutedEventArgs e)
        {
            if (sender is RadioButton)
            {
                RadioButton rb = (sender as RadioButton);
                // Stores the chosen column and its display text, then rebuilds using the series
                // name saved by Init. This changes the drawing only in the two-column mode, the
                // only mode that reads currentYColumn.
                this.currentYColumn = rb.Name;
                this.YTitle = rb.Content.ToString();
                CreatePoint(seriesNames);
            }
        }

        /// <summary>
        /// 选择X轴
        /// </summary>
        private void SelectXColumn_Click(Object sender, RoutedEventArgs e)
        {
            if (sender is RadioButton)
            {
                RadioButton rb = (sender as RadioButton);
                // The new X column must exist in the table, or CreatePoint returns without
                // redrawing.
                this.currentXColumn = rb.Name;
                this.XTitle = rb.Content.ToString();
                CreatePoint(seriesNames);
            }
        }

    }
}
