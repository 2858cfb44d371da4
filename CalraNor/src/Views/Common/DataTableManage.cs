/*
 * Drives one panel's paged database table in WPF. It builds the DataGrid columns and the
 * query-condition inputs from a dictionary of field descriptions, collects the inputs into a
 * shared condition map, and asks a DAO for pages, counts and statistics. Refresh runs the DAO
 * query on the thread pool and hands the result back to the panel's dispatcher through
 * DoOtherThreadTask, which updates the grid, chart, page boxes and statistics. Query, add, update,
 * delete, clear, import and export first check a permission code, then rebuild or reuse the map,
 * call the DAO and usually refresh. The background query reads `maps`, `keyword`, `group`,
 * `having`, `currentPage` and `dataCount`, so these must be set before Refresh is queued. `init`
 * must run once after construction, before any other UI work.
 */
using Microsoft.Win32;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;
using CalraNor.Common.Excel;
using CalraNor.Common.Log;
using CalraNor.Common.Utils;
using CalraNor.Heper.Database.Bean;
using CalraNor.Views.Common.Beans;
using CalraNor.Views.Common.ITool;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Eargs;
using CalraNor.Views.Items;
using CalraNor.Views.Panels.Chart;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Panels.Tools;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CalraNor.Views.Common
{
    /// <summary>
    /// Holds the table state for a single panel: the current page, the cached row count, the last
    /// page result and the current filter. It works through the IToolObject it was given, casting
    /// it to UserControl for the dispatcher and the name scope, and to PanelControl for the table
    /// and the grid.
    /// </summary>
    public class DataTableManage
    {
        /// <summary>
        /// Has the same signature as DoOtherThreadTask, so the method can be handed to
        /// Dispatcher.Invoke together with its four arguments packed into an object array.
        /// </summary>
        private delegate void DelDoOtherThreadTask(UIElement element, String key, object param, object value);

        /// <summary>
        /// Created in Init. DoOtherThreadTask needs it only when it is called from a thread other
        /// than the control's dispatcher thread.
        /// </summary>
        private DataTableManage.DelDoOtherThreadTask delDoOtherThreadTask = null;

        /// <summary>
        /// Supplies the grids, condition modules, date pickers, message line and chart. Several
        /// methods cast it to UserControl or PanelControl without a check, so the object passed in
        /// must be both.
        /// </summary>
        private ITool.IToolObject control = null;

        /// <summary>
        /// Query text boxes are named with this prefix plus the field key: key "name" becomes
        /// "TxtBoxname". AddMapsItem finds them again under that name with FindName.
        /// </summary>
        private const string TEXTBOX_NAME_PREFIX = "TxtBox";

        /// <summary>
        /// Date pickers for TYPE_TIME fields are named with this prefix, the key and a "Begin" or
        /// "End" suffix: key "createTime" gives "TimecreateTimeBegin" and "TimecreateTimeEnd".
        /// </summary>
        public const string DATAGRIP_NAME_PREFIX = "Time";

        /// <summary>
        /// Button templates are registered in the control's name scope under this prefix plus the
        /// key, so ResiterButtonClickEvent and UpdateButtonContent can look them up.
        /// </summary>
        public const string BUTTON_NAME_PREFIX = "Btn";

        /// <summary>
        /// Each action image factory is registered under this prefix plus its action key.
        /// ResiterImageClickEvent uses that name to attach handlers.
        /// </summary>
        public const string IMAGE_NAME_PREFIX = "Img";

        /// <summary>
        /// Combo boxes for TYPE_LIST query fields are named with this prefix plus the key.
        /// AddMapsItem reads their value by that name.
        /// </summary>
        public const string COMBOX_NAME_PREFIX = "Combox";

        /// <summary>
        /// Link cell templates are registered under this prefix plus the key, and
        /// ResiterLinkClickEvent uses that name to reach them.
        /// </summary>
        public const string TEXTBLOCK_NAME_PREFIX = "TextBlock";

        public const string NAME_PREFIX = "Name";

        /// <summary>
        /// IsNeedField rejects this key, so the id column is never sent as a query condition, an
        /// insert value or an update value. It still gets a read-only grid column.
        /// </summary>
        private const string PRIMARY_KEY = "id";

        /// <summary>
        /// A button or action with this key gets the built-in Delete_Click handler. The Resiter
        /// methods and UpdateButtonContent ignore this key so that handler cannot be replaced.
        /// </summary>
        public const string DELETE_KEY = "delete";

        /// <summary>
        /// A button or action with this key gets the built-in Edit_Click handler, and the public
        /// registration methods skip it in the same way as the delete key.
        /// </summary>
        public const string EDIT_KEY = "edit";

        /// <summary>
        /// A button whose key contains this text gets the field's ColumnName as a fixed caption and
        /// no built-in handler. Its click handler has to come through ResiterButtonClickEvent.
        /// </summary>
        public const string OPEN_KEY = "BtnOpen";

        /// <summary>
        /// A TYPE_ACTIONS field becomes an action column only when its key is exactly this value.
        /// Any other actions key is passed over without a column.
        /// </summary>
        public const string ACTION_KEY = "Actions";

        /// <summary>
        /// One-based page number passed to the DAO. Querying, grouping and RefreshAll reset it to
        /// 1; the paging methods move it within 1..PageCount of the last result.
        /// </summary>
        private int currentPage = 1;

        private int pageSize = 25;

        /// <summary>
        /// Passed unchanged to GetDataByPage. SetGroup sets them and RefreshAll clears them.
        /// </summary>
        private string group = null, having = null;

        /// <summary>
        /// Result of the most recent page query. The background task writes it and the UI thread
        /// reads it in DoRefresh and the paging methods; it is null until the first query finishes.
        /// </summary>
        private DbPageData pagedata = null;

        /// <summary>
        /// Free-text filter taken from the control in DoQueryItem and passed with the condition map
        /// to every count, page and statistics call.
        /// </summary>
        private string keyword = null;

        /// <summary>
        /// Shared condition map. Query, add and update rebuild it, RefreshAll and the update paths
        /// set it to null, and whatever it holds when the background query runs becomes that
        /// query's filter. DoExport treats a non-null map as a filtered export.
        /// </summary>
        public Dictionary<string, ParamBean> maps = null;

        /// <summary>
        /// Field key to column description. Its key order decides the order of grid columns and
        /// condition inputs, and most methods index it directly, so every key used elsewhere must
        /// be present.
        /// </summary>
        private Dictionary<string, TableParams> fields = null;

        /// <summary>
        /// Keys of TYPE_LIST fields. DoRefreshTask replaces their raw cell values with display
        /// values through each field's Values dictionary.
        /// </summary>
        private List<string> listFields = null;

        private IDaoBaseClass dao = null;

        /// <summary>
        /// Cached total row count for the current filter. Zero or less makes DoRefreshTask count
        /// again, so every operation that changes the filter or the data sets it to 0.
        /// </summary>
        private int dataCount = 0;

        /// <summary>
        /// When true, DoImport offers to truncate the table before importing. SetImportTrunction
        /// changes it.
        /// </summary>
        private bool isImportTrunction = true;

        /// <summary>
        /// Busy flag for the background query. Refresh sets it on the UI thread and DoRefreshTask
        /// clears it after the UI update has finished, so only one query is queued at a time.
        /// </summary>
        private bool isActionNow = false;

        /// <summary>
        /// Stores the collaborators and builds the list-field cache without touching any UI.
        /// `fields` must not be null, because InitListFields walks its keys right away.
        /// </summary>
        public DataTableManage(ITool.IToolObject control, IDaoBaseClass dao, int pageSize, Dictionary<string, TableParams> fields)
        {
            this.control = control;
            this.dao = dao;
            this.pageSize = pageSize;
            this.fields = fields;
            InitListFields();
        }

        /// <summary>
        /// Order matters: Init creates the dispatcher delegate, RegisterControl attaches the tool
        /// panels, InitDataGripModule creates the columns and the date pickers, and only then can
        /// InitDateTimePicker set defaults on those pickers.
        /// </summary>
        public void init(int toolTopStyle, int toolButtomStyle)
        {
            this.Init();
            this.RegisterControl(toolTopStyle, toolButtomStyle);
            this.InitDataGripModule(this.fields);
            this.InitDateTimePicker();
        }

        /// <summary>
        /// Returns the cached list when it has entries; otherwise it rebuilds it from `fields`.
        /// When no field is TYPE_LIST, the list stays empty and is rebuilt on each call.
        /// </summary>
        public List<string> InitListFields()
        {
            if (listFields != null && listFields.Count > 0)
            {
                return listFields;
            }
            listFields = new List<string>();

            foreach (string key in fields.Keys)
            {
                if (fields[key].ColumnType.Equals(ColumnType.TYPE_LIST))
                {
                    listFields.Add(key);
                }
            }
            return listFields;
        }

        public Dictionary<string, TableParams> GetFields()
        {
            return fields;
        }

        public ITool.IToolObject GetControl()
        {
            return control;
        }

        /// <summary>
        /// A new size takes effect at the next Refresh. currentPage is not adjusted, so a page
        /// number that was valid under the old size is sent as it is.
        /// </summary>
        public int PageSize
        {
            set { pageSize = value; }
            get { return pageSize; }
        }

        private void Init()
        {
            this.delDoOtherThreadTask = new DataTableManage.DelDoOtherThreadTask(this.DoOtherThreadTask);
        }

        /// <summary>
        /// Runs UI work for background code. Off the dispatcher thread it calls itself again
        /// through Dispatcher.Invoke, which is synchronous, so the calling thread waits until the
        /// work is done. On the UI thread it picks the action by key, and unknown keys do nothing.
        /// </summary>
        public void DoOtherThreadTask(UIElement element, string key, object param, object value)
        {
            if (!(this.control as System.Windows.Controls.UserControl).CheckAccess())
            {
                (this.control as System.Windows.Controls.UserControl).Dispatcher.Invoke(this.delDoOtherThreadTask, new object[]
                {
                    element,
                    key,
                    param,
                    value
                });
                // Returning here keeps the switch from also running on the background thread after
                // the marshalled call has finished.
                return;
            }
            switch (key)
            {
                case "DoRefresh":
                    // `param` holds the elapsed seconds as text, which DoRefresh shows in its
                    // status message.
                    DoRefresh(param.ToString());
                    break;
                case "GetDateByCondition":
                    // The result is written into the ParamBean passed as `value` and the return
                    // value is dropped, so the caller reads the filled bean.
                    GetDateByCondition(param.ToString(), (ParamBean)value);
                    break;
            }
        }

        /// <summary>
        /// Hands this manager to the top and bottom tool panels with their style codes, so their
        /// buttons can call the public Do methods.
        /// </summary>
        private void RegisterControl(int toolTopStyle, int toolButtomStyle)
        {
            this.control.GetPanelToolTop().Register(this, toolTopStyle);
            this.control.GetPanelToolButtom().Register(this, toolButtomStyle);
        }

        /// <summary>
        /// For each time field whose End picker exists, it passes zeros to the begin picker's
        /// SetDate and sets the end picker's time to 23:59. It also reads the Begin picker, so both
        /// pickers are expected to exist together.
        /// </summary>
        private void InitDateTimePicker()
        {
            foreach (string key in fields.Keys)
            {
                if (fields[key].ColumnType == ColumnType.TYPE_TIME)
                {
                    if (control.GetDataTimeEnd(key) != null)
                    {
                        control.GetDataTimeBegin(key).SetDate(0, 0, 0);
                        control.GetDataTimeEnd(key).SetTime(23, 59);
                    }
                }
            }
        }

        /// <summary>
        /// Sets every time field to the same range: the first five arguments go to the begin
        /// picker's SetDate and SetTime, and the last five to the end picker's.
        /// </summary>
        public void SetDateTimePicket(int by,int bM,int bd,int bh,int bm,int ey,int eM,int ed,int eh,int em)
        {
            foreach (string key in fields.Keys)
            {
                if (fields[key].ColumnType == ColumnType.TYPE_TIME)
                {
                    if (control.GetDataTimeEnd(key) != null)
                    {
                        control.GetDataTimeBegin(key).SetDate(by, bM, bd);
                        control.GetDataTimeBegin(key).SetTime(bh, bm);
                        control.GetDataTimeEnd(key).SetDate(ey, eM, ed);
                        control.GetDataTimeEnd(key).SetTime(eh, em);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread after DoRefreshTask. With data, it binds the grid, sets a success
        /// message with the elapsed time and refreshes the chart and the table; without data, it
        /// clears the grid and the chart. Page info and statistics are updated in both cases.
        /// </summary>
        private void DoRefresh(string value)
        {
            // Shows the count that the background task may just have recomputed.
            this.CurrentCount();
            if (pagedata != null && pagedata.QueryDataTable != null)
            {
                this.control.GetDataGrid().ItemsSource = pagedata.QueryDataTable.DefaultView;
                (this.control.GetDataGrid().ItemsSource as DataView).Table.RowChanged += new DataRowChangeEventHandler(this.DataRowChangedHandler);
                control.SetMessage("更新数据成功: 耗时" + value + "s", MessageLevel.LEVEL_NORMAL);
                LoadChartData();
                (this.control as PanelControl).table.DoRefresh();
            }
            else
            {
                control.GetDataGrid().ItemsSource = null;
                control.SetMessage("当前无数据！或者未连接数据库", MessageLevel.LEVEL_ERROR);
                ClearChartData();
            }
            // Statistics calls the DAO again, here on the UI thread, with the current map and
            // keyword.
            this.SetPageInfo();
            this.Statistics();
        }

        /// <summary>
        /// Runs on a thread-pool thread. It counts rows only when the cache is empty, fetches the
        /// current page, replaces list-field codes with display values, and then hands the elapsed
        /// time to the UI thread.
        /// </summary>
        private void DoRefreshTask(object command)
        {
            DateTime beginTimestamp = DateTime.Now;
            // Counting only when the cache is empty makes paging cheap: a query sets dataCount to
            // 0, this counts for example 120 rows, and DoNextPage reuses 120 without counting
            // again.
            if (dataCount <= 0)
            {
                dataCount = dao.GetCountByCondition(maps, keyword, null, null);
            }
            pagedata = this.dao.GetDataByPage(pageSize, currentPage, dataCount, maps, keyword, null, group, having, false);
            if (pagedata != null && pagedata.QueryDataTable != null)
            {
                foreach (DataRow row in pagedata.QueryDataTable.Rows)
                {
                    foreach (string key in listFields)
                    {
                        try
                        {
                            // Looks up the raw cell text in the field's Values dictionary and
                            // writes the matching item's Value back. If "1" maps to an item whose
                            // Value is "A", the cell becomes "A". A missing code or a column type
                            // that rejects the value throws; the error is logged and the cell
                            // keeps its raw value.
                            row[key] = fields[key].Values[row[key].ToString()].Value;
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError("DoRefreshTask", "添加类型过滤器时失败：" + ex.Message);
                        }
                    }
                }
            }
            DateTime endTimestamp = DateTime.Now;
            // Passes null for element and value because the DoRefresh case reads only the
            // elapsed-seconds text.
            DoOtherThreadTask(null, "DoRefresh", (endTimestamp - beginTimestamp).TotalSeconds.ToString(), null);
            // Cleared only after the synchronous Invoke has returned, so a new Refresh cannot
            // start while the grid is still being rebound.
            isActionNow = false;
        }

        /// <summary>
        /// Returns at once; the results show up later through DoRefreshTask and DoRefresh. While a
        /// query is running, a second call shows a prompt and queues nothing.
        /// </summary>
        public void Refresh()
        {
            this.control.SetMessage("正在更新。。。", MessageLevel.LEVEL_NORMAL);

            if (isActionNow)
            {
                DialogTools.ShowPromptDialog("正在查询， 请稍后再试！");
                return;
            }
            isActionNow = true;
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.DoRefreshTask));
        }

        /// <summary>
        /// Drops paging, conditions and the count cache, queues the query, and then clears grouping
        /// and keyword. CurrentCount shows 0 right away, until DoRefresh shows the new count.
        /// </summary>
        public void RefreshAll()
        {
            currentPage = 1;
            maps = null;
            dataCount = 0;
            this.Refresh();
            this.CurrentCount();
            group = null;
            having = null;
            keyword = null;
        }

        /// <summary>
        /// Adds one date-range condition per DAO date column. `maps` must already exist, and
        /// Dictionary.Add throws if the map already holds that key, so DoQueryItem calls this right
        /// after creating a fresh map.
        /// </summary>
        public void LoadDateCondition()
        {
            if (this.dao.GetDateColumn() != null)
            {
                foreach (string key in this.dao.GetDateColumn())
                {
                    // Always gets a bean object back; it is filled only when the column has a
                    // Begin picker.
                    ParamBean bean = GetDateByConditionName(key);
                    if (bean != null)
                    {
                        maps.Add(key, bean);
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the chart from the current page. It does nothing when the panel has no chart or
        /// no page data, and the chart is cleared before Init so series from the previous page do
        /// not remain.
        /// </summary>
        public void LoadChartData()
        {
            PanelChart xmChart = this.control.GetChart();
            if (xmChart == null)
            {
                return;
            }
            if (pagedata != null && pagedata.QueryDataTable != null)
            {
                xmChart.ClearChart(null);
                // The DAO chooses the X and Y columns; the chart also receives the panel name and
                // the field descriptions.
                xmChart.Init(this.control.GetName(), this.pagedata.QueryDataTable, this.dao.GetChartXColumn(), this.dao.GetChartYColumn(), this.fields);
            }
        }

        public void ClearChartData()
        {
            PanelChart xmChart = this.control.GetChart();
            if (xmChart == null)
            {
                return;
            }
            xmChart.ClearChart(null);
        }

        /// <summary>
        /// Sends the picker reads through DoOtherThreadTask, so the UI controls are read on the
        /// dispatcher thread even when this is called from another thread.
        /// </summary>
        public ParamBean GetDateByConditionName(string dateColumn)
        {
            ParamBean bean = new ParamBean(null);
            DoOtherThreadTask(null, "GetDateByCondition", dateColumn, bean);
            return bean;
        }

        /// <summary>
        /// Builds the begin and end timestamps from each picker's date and its hour and minute
        /// combo text, stores them as a DateBean and sets Type to 2; the update methods also use
        /// Type 2 for date columns. It returns null without filling the bean when no Begin picker
        /// exists.
        /// </summary>
        private ParamBean GetDateByCondition(string dateColumn, ParamBean bean)
        {
            PanelDataTime uiBegin = this.control.GetDataTimeBegin(dateColumn);
            if (uiBegin != null)
            {
                // Offset 0 keeps the selected day; getBeginDate adds the offset in days before
                // formatting.
                string startCreateTime = getBeginDate(dateColumn, 0, control.GetDataTimeBegin(dateColumn).ComboBoxHour.Text,
                    control.GetDataTimeBegin(dateColumn).ComboBoxMinute.Text);
                string endCreateTime = getEndDate(dateColumn, 0,  control.GetDataTimeEnd(dateColumn).ComboBoxHour.Text,
                        control.GetDataTimeEnd(dateColumn).ComboBoxMinute.Text);
                bean.Value = new DateBean(startCreateTime, endCreateTime);
                bean.Type = 2;
                return bean;
            }
            return null;
        }

        /// <summary>
        /// Reads SelectedDate.Value, which throws InvalidOperationException when no date is
        /// selected. The date is formatted with the current culture and combined with the hour and
        /// minute text by TimeUtil.createQueryTimeStamp.
        /// </summary>
        private string getBeginDate(string key, int date,string hour,string minute)
        {
            string beginTime = control.GetDataTimeBegin(key).PickerDateTime.SelectedDate.Value.AddDays(date).ToString();
            return TimeUtil.createQueryTimeStamp(beginTime, hour, minute);
        }


        /// <summary>
        /// Same as getBeginDate, but reads the End picker.
        /// </summary>
        private string getEndDate(string key, int date,string hour, string minute)
        {
            string beginTime = control.GetDataTimeEnd(key).PickerDateTime.SelectedDate.Value.AddDays(date).ToString();
            return TimeUtil.createQueryTimeStamp(beginTime, hour, minute);
        }

        /// <summary>
        /// Shows the DAO's statistics text for the current filter, or an empty string when the DAO
        /// returns nothing. It does nothing when the panel has no statistics text block.
        /// </summary>
        private void Statistics()
        {
            if (control.GetStatisticsTextBlock() == null)
            {
                return;
            }
            string sta = dao.GetStatisticsData(maps, keyword);
            if (Util.IsNull(sta))
            {
                control.GetStatisticsTextBlock().Text = "";
                return;
            }
            control.GetStatisticsTextBlock().Text = sta;
        }

        /// <summary>
        /// Shows the cached dataCount; it shows 0 while a new count is pending.
        /// </summary>
        private void CurrentCount()
        {
            try
            {
                control.GetCurrentCountTextBlock().Text = "" + dataCount;
            }
            catch (Exception)
            {
                control.GetCurrentCountTextBlock().Text = "0";
            }
        }

        /// <summary>
        /// When no page data exists, reading PageCount throws; the catch then writes "0" to both
        /// boxes and overwrites the page number already written.
        /// </summary>
        private void SetPageInfo()
        {
            try
            {
                this.control.GetCurrentPageTextBox().Text = this.currentPage.ToString();
                this.control.GetTotalPageTextBox().Text = this.pagedata.PageCount.ToString();
            }
            catch (Exception)
            {
                this.control.GetCurrentPageTextBox().Text = "0";
                this.control.GetTotalPageTextBox().Text = "0";
            }
        }

        /// <summary>
        /// Grouping changes the number of rows, so the page and the count cache are reset before
        /// the refresh is queued. `having` defaults to null.
        /// </summary>
        public void SetGroup(string group, string having = null)
        {
            currentPage = 1;
            dataCount = 0;
            this.group = group;
            this.having = having;
            this.Refresh();
        }

        /// <summary>
        /// Reads a condition input as text. A null element, an unsupported control type, a blank
        /// value or an exception all give "", which callers treat as "no value". TextBox,
        /// PanelDataTime and PanelCombox are read through Text, GetDateTime and GetValue.
        /// </summary>
        public string CheckAndGetTxtBoxValue(UIElement ui)
        {
            string ret = "";
            if (ui == null)
            {
                return ret;
            }
            try
            {
                if (ui is TextBox)
                {
                    TextBox box = ui as TextBox;
                    if (Util.IsNull(box.Text))
                    {
                        return ret;
                    }
                    ret = box.Text;
                }
                else if (ui is PanelDataTime)
                {
                    PanelDataTime dTime = ui as PanelDataTime;
                    if (Util.IsNull(dTime.GetDateTime()))
                    {
                        return ret;
                    }
                    ret = dTime.GetDateTime();
                }
                else if (ui is PanelCombox)
                {
                    PanelCombox combox = ui as PanelCombox;
                    if (Util.IsNull(combox.GetValue()))
                    {
                        return ret;
                    }
                    ret = combox.GetValue();
                }
                else
                {
                    return ret;
                }

            }
            catch (Exception e)
            {
                Logger.LogError("CheckAndGetColumnValue", "【ServerView】： Catch an exception : " + e.Message);
                ret = "";
            }
            return ret;
        }

        /// <summary>
        /// Adds one condition from the input named for this field. String and link fields read the
        /// TxtBox-prefixed TextBox, list fields read the Combox-prefixed PanelCombox, and other
        /// types leave `val` empty. Only non-empty values are added: text "abc" in field "name"
        /// gives maps["name"] = ParamBean("abc").
        /// </summary>
        private void AddMapsItem(string columnName)
        {
            string val = "";
            if (fields[columnName].ColumnType == ColumnType.TYPE_STRING || fields[columnName].ColumnType == ColumnType.TYPE_LINK)
            {
                val = CheckAndGetTxtBoxValue(((this.control as System.Windows.Controls.UserControl).FindName(TEXTBOX_NAME_PREFIX + columnName) as TextBox));
            }
            else if (fields[columnName].ColumnType == ColumnType.TYPE_LIST)
            {
                PanelCombox combox = (this.control as System.Windows.Controls.UserControl).FindName(COMBOX_NAME_PREFIX + columnName) as PanelCombox;
                val = combox.GetValue();
            }
            if (!val.Equals(""))
            {
                this.maps.Add(columnName, new ParamBean(val));
            }
        }

        /// <summary>
        /// Decides whether a field takes part in a query, insert or update. It rejects the id key
        /// and every type except string, link and list. In add/query mode the field must also show
        /// a query condition; in update mode its column must be visible. A TYPE_TIME field is
        /// therefore rejected in every mode.
        /// </summary>
        private bool IsNeedField(string key, ActionMode mode)
        {

            if (key == PRIMARY_KEY)
            {
                return false;
            }
            if (fields[key].ColumnType != ColumnType.TYPE_STRING
                && fields[key].ColumnType != ColumnType.TYPE_LINK
                && fields[key].ColumnType != ColumnType.TYPE_LIST)
            {
                return false;
            }
            // Add and query share MODE_ADD_QUERY, so the fields of the add form are the ones that
            // have a query input.
            if (mode == ActionMode.MODE_ADD_QUERY)
            {
                if (!fields[key].QueryConditionVisibility)
                {
                    return false;
                }
            }
            else if (mode == ActionMode.MODE_UPDATE)
            {
                if (!fields[key].ColumnVisibility)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds a fresh filter from the date pickers, then from each needed field's input, then
        /// takes the keyword, and queues a refresh from page 1 with the count reset. The success
        /// message is set as soon as the query is queued, and DoRefresh replaces it when the data
        /// arrives.
        /// </summary>
        public void DoQueryItem()
        {
            if (!ActionManage.Instance.CheckPermission(control.GetPanelName(), "A101"))
            {
                DialogTools.ShowNoPermissionDialog();
                return;
            }
            try
            {
                control.SetMessage("正在查询。。。", MessageLevel.LEVEL_NORMAL);
                currentPage = 1;
                maps = new Dictionary<string, ParamBean>();
                // Date conditions go in first, so DoQueryItem needs the map to be empty before
                // LoadDateCondition adds to it.
                LoadDateCondition();
                foreach (string key in fields.Keys)
                {
                    if (!IsNeedField(key, ActionMode.MODE_ADD_QUERY))
                    {
                        continue;
                    }
                    AddMapsItem(key);
                }
                keyword = control.GetKeyword();
                dataCount = 0;
                this.Refresh();
                control.SetMessage("查询成功", MessageLevel.LEVEL_NORMAL);
            }
            catch (Exception e)
            {
                control.SetMessage("查询方法出现错误！", MessageLevel.LEVEL_ERROR);
                Logger.LogError("QueryItem", "【ServerView】： Catch an exception : " + e.Message);
            }

        }

        /// <summary>
        /// Deletes the row found from `sender` through GetDataRowView, reading its id from the
        /// DAO's id column. The table is refreshed whatever the result; a state above 0 means
        /// success, 0 means no row was deleted, and a negative value is a database error. If no row
        /// is resolved, the null access is caught and reported as an error.
        /// </summary>
        public void DoDeleteItem(object sender)
        {
            try
            {
                if (!ActionManage.Instance.CheckPermission(control.GetPanelName(), "A104"))
                {
                    DialogTools.ShowNoPermissionDialog();
                    return;
                }
                control.SetMessage("正在删除。。。", MessageLevel.LEVEL_NORMAL);
                DataRowView selectedItem = GetDataRowView(sender, this.control as PanelControl);
                // The DAO names the id column, which may differ from the "id" field key.
                string id = selectedItem.Row[dao.GetIdColumn()].ToString();
                int state = dao.DeleteDataInfoById(id);
                dataCount = 0;
                this.Refresh();
                if (state > 0)
                {
                    control.SetMessage("删除id为【" + id + "】的项成功", MessageLevel.LEVEL_NORMAL);
                    Logger.LogDebug("DeleteItem", "【ServerView】： 删除id为【" + id + "】的项成功");
                }
                else if (state == 0)
                {
                    control.SetMessage("删除id为【" + id + "】的项失败", MessageLevel.LEVEL_ERROR);
                }
                else
                {
                    control.SetMessage("执行数据库操作发生错误", MessageLevel.LEVEL_ERROR);
                    Logger.LogDebug("DeleteItem", "【ServerView】： 删除id为【" + id + "】的项失败");
                }
            }
            catch (Exception e)
            {
                control.SetMessage("删除方法发生错误", MessageLevel.LEVEL_ERROR);
                Logger.LogError("DeleteNewItem", "【ServerView】： Catch an exception : " + e.Message);
            }

        }

        /// <summary>
        /// 添加新建项
        /// </summary>
        /// <param name="items"></param>
        public string DoAddNewItem(Dictionary<string, UIElement> items)
        {
            // Returns null when permission is denied. Otherwise it returns a message for the
            // caller to show; an error message comes back after an exception has been caught.
            if (!ActionManage.Instance.CheckPermission(control.GetPanelName(), "A102"))
            {
                // Permission is checked before the try block, and the null return tells the caller
                // that no message needs to be shown.
                DialogTools.ShowNoPermissionDialog();
                return null;
            }
            try
            {
                control.SetMessage("正在添加。。。", MessageLevel.LEVEL_NORMAL);
                // DoCheckAddCondition fills `maps` with the same fields and asks the DAO whether a
                // matching row exists; any match stops the add.
                if (!DoCheckAddCondition(items))
                {
                    return "已存在相同的分拣规则，不能重复添加!";
                }
                bool success = true;
                // Rebuilt from scratch, because DoCheckAddCondition left its own version in the
                // map and a repeated key would make Add throw.
                maps = new Dictionary<string, ParamBean>();
                foreach (string key in fields.Keys)
                {
                    if (!IsNeedField(key, ActionMode.MODE_ADD_QUERY))
                    {
                        continue;
                    }
                    // A field missing from `items` throws KeyNotFoundException, which the catch
                    // below turns into an error message. An empty field makes `success` false, but
                    // the loop keeps going.
                    bool ret = DoAddItem(key, items[key]);
                    if (!ret)
                    {
                        success = false;
                    }
                }
                if (success)
                {
                    dataCount = 0;
                    // The count cache is cleared before the insert, so the following refresh
                    // counts again.
                    int state = dao.AddNewDataInfo(maps);
                    this.Refresh();
                    if (state > 0)
                    {
                        control.SetMessage("添加成功", MessageLevel.LEVEL_NORMAL);
                    }
                    else
                    {
                        if (state == 0)
                        {
                            return "添加失败!";
                        }
                        return "执行数据库操作发生错误!";
                    }
                }
                else
                {
                    return "添加条件审核失败!";
                }
            }
            catch (Exception e)
            {
                control.SetMessage("添加方法发生错误！", MessageLevel.LEVEL_ERROR);
                Logger.LogError("AddNewItem", "【ServerView】： Catch an exception : " + e.Message);
                return "添加方法发生错误！";
            }
            // Only the success path reaches this point, and it also sets the status message; the
            // failure paths return their text without setting it.
            return "添加成功";
        }

        private bool DoAddItem(string key, UIElement box)
        {
            string val = CheckAndGetTxtBoxValue(box);
            if (!val.Equals(""))
            {
                maps.Add(key, new ParamBean(val));
                return true;
            }
            return false;
        }

        /// <summary>
        /// 修改选中项
        /// </summary>
        public string DoUpdateItem(Dictionary<string, UIElement> param, string id)
        {
            // Checks the id first so that no condition map is built for an update that cannot run.
            if (Util.IsNull(id))
            {
                return "id为空，未能成功修改";
            }
            // Unlike DoAddNewItem, this keeps empty values, so a cleared text box sends "" for
            // that column. This method does not call Refresh.
            maps = new Dictionary<string, ParamBean>();
            foreach (string key in fields.Keys)
            {
                if (!IsNeedField(key, ActionMode.MODE_UPDATE))
                {
                    continue;
                }
                if (!param.ContainsKey(key))
                {
                    continue;
                }
                string val;
                UIElement box = param[key];
                if (box is TextBox)
                {
                    val = (box as TextBox).Text;
                }
                else if (box is PanelDataTime)
                {
                    val = (box as PanelDataTime).GetDateTime();
                }
                else if (box is PanelCombox)
                {
                    val = (box as PanelCombox).GetValue();
                }
                else
                {
                    continue;
                }
                // A needed field that the DAO also lists as a date column is sent as a Type 2
                // ParamBean; every other field is sent as a plain value.
                if (dao.GetDateColumn() == null || Array.IndexOf(dao.GetDateColumn(), key) == -1)
                {
                    maps.Add(key, new ParamBean(val));
                }
                else
                {
                    maps.Add(key, new ParamBean(val,2));
                }               
            }
            int state = dao.UpdateDataById(maps, id);
            // The map is set to null after the update, so the next refresh runs without
            // conditions.
            maps = null;
            if (state > 0)
            {
                control.SetMessage("修改id为【" + id + "】的项成功！", MessageLevel.LEVEL_NORMAL);
                Logger.LogDebug("UpdateNewItem", "【ServerView】： 修改id为【" + id + "】的项成功");
                return "修改成功";
            }
            else
            {
                if (state == 0)
                {
                    control.SetMessage("修改id为【" + id + "】的项失败！", MessageLevel.LEVEL_ERROR);
                    Logger.LogDebug("UpdateNewItem", "【ServerView】： 修改id为【" + id + "】的项失败");
                }
                else
                {
                    control.SetMessage("执行数据库操作发生错误", MessageLevel.LEVEL_ERROR);
                }
                return "修改失败";
            }
        }

        /// <summary>
        /// Handles edit requests. From a button or image (isEditByDataGrid false) it opens the add
        /// panel filled from the row. From a grid cell edit (true) it writes the row's current
        /// values back under its id at once. No refresh follows in either case.
        /// </summary>
        private void DoUpdateByIdItem(object sender, bool isEditByDataGrid)
        {
            if (!ActionManage.Instance.CheckPermission(control.GetPanelName(), "A105"))
            {
                DialogTools.ShowNoPermissionDialog();
                return;
            }   
            control.SetMessage("正在修改。。。", MessageLevel.LEVEL_NORMAL);
            // Returns quietly when no row can be found from the sender or the grid selection.
            DataRowView selectedItem = GetDataRowView(sender, this.control as PanelControl);
            if (selectedItem == null)
            {
                return;
            }

            string id = selectedItem.Row[dao.GetIdColumn()].ToString();
            if (!isEditByDataGrid)
            {
                GetControl().ShowAddPanel(false).InitValue(selectedItem);
            }
            else
            {
                maps = new Dictionary<string, ParamBean>();
                foreach (string key in fields.Keys)
                {
                    if (!IsNeedField(key, ActionMode.MODE_UPDATE))
                    {
                        continue;
                    }
                    // CheckAndGetItemValue returns "NONE" when the column cannot be read, and that
                    // string is what gets stored in the map.
                    string val = CheckAndGetItemValue(selectedItem, key);
                    if (dao.GetDateColumn() == null || Array.IndexOf(dao.GetDateColumn(), key) == -1)
                    {
                        maps.Add(key, new ParamBean(val));
                    }
                    else
                    {
                        maps.Add(key, new ParamBean(val,2));
                    }
                }
                
                int state = dao.UpdateDataById(maps, id);

                if (state > 0)
                {
                    control.SetMessage("修改id为【" + id + "】的项成功！", MessageLevel.LEVEL_NORMAL);
                    Logger.LogDebug("UpdateNewItem", "【ServerView】： 修改id为【" + id + "】的项成功");
                }
                else if (state == 0)
                {
                    control.SetMessage("修改id为【" + id + "】的项失败！", MessageLevel.LEVEL_ERROR);
                    Logger.LogDebug("UpdateNewItem", "【ServerView】： 修改id为【" + id + "】的项失败");
                }
                else
                {
                    control.SetMessage("执行数据库操作发生错误", MessageLevel.LEVEL_ERROR);
                }
                // Set to null once the database call has returned, so the next refresh is not
                // filtered by the edited values.
                maps = null;
            }
        }

        /// <summary>
        /// Asks for confirmation, then truncates the whole table through the DAO. The view is reset
        /// and refreshed only when the truncation reports success.
        /// </summary>
        public void DoClearItems()
        {
            if (!ActionManage.Instance.CheckPermission(control.GetPanelName(), "A103"))
            {
                DialogTools.ShowNoPermissionDialog();
                return;
            }
            control.SetMessage("正在清理。。。", MessageLevel.LEVEL_NORMAL);
            int result = DialogTools.ShowConfirmDialog("提示:此操作将删除所有数据,确定清空?");
            if (result == DialogTools.OK)
            {
                try
                {
                    bool state = dao.TruncationData();
                    if (state)
                    {
                        dataCount = 0;
                        Refresh();
                        control.SetMessage("清空数据成功！", MessageLevel.LEVEL_NORMAL);
                    }
                    else
                    {
                        control.SetMessage("执行数据库操作发生错误", MessageLevel.LEVEL_ERROR);

                    }
                }
                catch (Exception e)
                {
                    control.SetMessage("清空数据时发生错误。。。！", MessageLevel.LEVEL_ERROR);
                    Logger.LogError(null, "Catch an exception : " + e.Message);
                }
            }
        }

        /// <summary>
        /// Exports every row matching the current map and keyword to Excel. When more than 300000
        /// rows match, the export is refused. The file name is the panel name, a fixed suffix and
        /// today's date as yyyy-MM-dd.
        /// </summary>
        public void DoExport()
        {
            if (!ActionManage.Instance.CheckPermission(control.GetPanelName(), "A107"))
            {
                DialogTools.ShowNoPermissionDialog();
                return;
            }
            control.SetMessage("正在导出。。。", MessageLevel.LEVEL_NORMAL);
            // A non-null map means a filter is in force, so the user is told that only the
            // matching rows will be exported.
            if (maps != null)
            {
                DialogTools.ShowPromptDialog("此操作将会导出指定数据，如需导出全部数据，请点击刷新后重试");
            }
            try
            {
                int count = dao.GetCountByCondition(maps,keyword,null,null);
                if (count > 300000)
                {
                    DialogTools.ShowPromptDialog("一次最多导出30万数据！");
                    return;
                }
                // Asks the DAO for page 1 with a page size of 0 and no grouping.
                DataTable dt = dao.GetDataByPage(0, 1, dataCount, maps, keyword, null, null, null, false).QueryDataTable;

                // The columns are copied to an array first, because renaming or removing entries
                // while enumerating dt.Columns would throw.
                DataColumn[] list = new DataColumn[dt.Columns.Count];
                dt.Columns.CopyTo(list, 0);
                foreach (DataColumn column in list)
                {
                    if (fields.ContainsKey(column.ColumnName))
                    {
                        TableParams param = fields[column.ColumnName];
                        // Renames the column found by param.FieldName, which assumes each field's
                        // FieldName equals its dictionary key. A column described in fields gets
                        // its display header; any other column is removed.
                        dt.Columns[param.FieldName].ColumnName = param.ColumnName;
                    }
                    else
                    {
                        dt.Columns.Remove(column.ColumnName);
                    }
                }
                PanelControl panel = this.control as PanelControl;
                SaveFileDialog saveDialog = new Microsoft.Win32.SaveFileDialog();
                ExportExcel eOperate = new ExportExcel();
                // ExcelExport receives the save dialog, the prepared table, the suggested name and
                // the panel's table, and returns whether the file was written.
                bool ret = eOperate.ExcelExport(saveDialog, dt, control.GetName() + "数据" + DateTime.Now.ToString("yyyy-MM-dd"), panel.table);
                
                if (!ret)
                {
                    control.SetMessage("导出失败。。。！", MessageLevel.LEVEL_ERROR);
                }
                else
                {
                    control.SetMessage("导出成功。。。！", MessageLevel.LEVEL_NORMAL);
                }
            }
            catch (Exception e)
            {
                control.SetMessage("导出数据时发生错误。。。！", MessageLevel.LEVEL_ERROR);
                Logger.LogError("ExportData", "Catch an exception:" + e.Message);
            }
        }

        /// <summary>
        /// Imports an Excel file into the DAO's table. It may truncate first, then refreshes
        /// everything and shows the importer's message in the status line and, when not empty, in a
        /// dialog.
        /// </summary>
        public void DoImport()
        {
            if (!ActionManage.Instance.CheckPermission(control.GetPanelName(), "A106"))
            {
                DialogTools.ShowNoPermissionDialog();
                return;
            }
            try
            {
                control.SetMessage("正在导入。。。", MessageLevel.LEVEL_NORMAL);
                OpenFileDialog openDialog = new OpenFileDialog();
                ImportExcel iOperate = ImportExcel.Instance;
                // If the user declines the truncation, the import still goes ahead onto the
                // existing data; a failed truncation cancels the import.
                if (isImportTrunction)
                {
                    int result = DialogTools.ShowConfirmDialog("是否清空数据！为了您的数据安全，建议先导出备份");
                    if (result == DialogTools.OK)
                    {
                        bool state = dao.TruncationData();

                        if (state)
                        {
                            control.SetMessage("清空数据成功。。。！", MessageLevel.LEVEL_NORMAL);
                        }
                        else
                        {
                            DialogTools.ShowPromptDialog("执行数据库操作发生错误, 操作取消!");
                            control.SetMessage("执行数据库操作发生错误, 操作取消", MessageLevel.LEVEL_ERROR);
                            return;
                        }
                    }
                }
                PanelControl pc = this.control as PanelControl;
                // ImportExcel.Instance is a shared object; it receives the file dialog, the panel
                // table, the field map, the DAO and the database name.
                string ret = iOperate.ExcelImport(openDialog, pc.table, fields, dao,"",dao.GetDataBaseName());
                // RefreshAll drops the filter, grouping and count cache, so the imported rows show
                // from page 1.
                RefreshAll();
                control.SetMessage(ret, MessageLevel.LEVEL_NORMAL);
                if (!Util.IsNull(ret))
                {
                    DialogTools.ShowPromptDialog(ret);
                }
            }
            catch (Exception e)
            {
                control.SetMessage("导入数据异常", MessageLevel.LEVEL_ERROR);
                DialogTools.ShowPromptDialog("导入数据异常");
                Logger.LogError("importData", "Catch an exception:" + e.Message);
            }
        }

        public void SetImportTrunction(bool isImportTrunction)
        {
            this.isImportTrunction = isImportTrunction;
        }

        /// <summary>
        /// Jumps to page 1 only after a page has been loaded that has rows; otherwise it does
        /// nothing.
        /// </summary>
        public void DoFirstPage()
        {
            if (this.pagedata == null)
            {
                return;
            }
            if (this.pagedata.RowCount != 0)
            {
                this.currentPage = 1;
                this.Refresh();
            }
        }

        /// <summary>
        /// Moves one page back and refreshes; on page 1 it only shows a message.
        /// </summary>
        public void DoLastPage()
        {
            if (this.currentPage > 1)
            {
                this.currentPage--;
                this.Refresh();
            }
            else
            {
                this.control.SetMessage("已经是第一页了", MessageLevel.LEVEL_NORMAL);
            }
        }

        /// <summary>
        /// Compares with PageCount from the last result: on page 3 of 3 it shows a message, and on
        /// page 2 of 3 it queues page 3.
        /// </summary>
        public void DoNextPage()
        {
            if (this.pagedata == null)
            {
                return;
            }
            if (this.currentPage < this.pagedata.PageCount)
            {
                this.currentPage++;
                this.Refresh();
                return;
            }
            control.SetMessage("已经是最后一页了", MessageLevel.LEVEL_NORMAL);
        }

        /// <summary>
        /// Jumps to the last page reported by the previous query, provided that query returned
        /// rows.
        /// </summary>
        public void DoFinalPage()
        {
            if (this.pagedata == null)
            {
                return;
            }
            if (this.pagedata.RowCount != 0)
            {
                this.currentPage = this.pagedata.PageCount;
                this.Refresh();
            }
        }

        /// <summary>
        /// Finds the DataRowView that wraps the changed row by scanning the table's default view,
        /// and saves it through the in-grid edit path. Only rows in the view can be matched, and
        /// the scan stops at the first match.
        /// </summary>
        private void DataRowChangedHandler(object sender, DataRowChangeEventArgs e)
        {
            foreach (DataRowView view in e.Row.Table.DefaultView)
            {
                if (view.Row == e.Row)
                {
                    this.DoUpdateByIdItem(view, true);
                    return;
                }
            }
        }

        /// <summary>
        /// Returns a cell as text. A null view or row, or a missing column, gives "NONE"; a DBNull
        /// cell turns into an empty string through ToString.
        /// </summary>
        public string CheckAndGetItemValue(DataRowView selectedItem, string colunmName)
        {
            string ret = "NONE";
            if (selectedItem == null || selectedItem.Row == null)
            {
                return ret;
            }
            DataRow row = selectedItem.Row;
            try
            {
                ret = row[colunmName].ToString();
            }
            catch (Exception e)
            {
                Logger.LogError("CheckAndGetColumnValue", "【ServerView】： Catch an exception : " + e.Message);
                ret = "NONE";
            }
            return ret;
        }

        /// <summary>
        /// Duplicate check before an insert: it fills `maps` with the non-empty needed fields and
        /// asks the DAO how many rows match. Any match returns false. An exception is logged and
        /// true is returned.
        /// </summary>
        private bool DoCheckAddCondition(Dictionary<string,UIElement> items)
        {
            bool ret = true;
            try
            {
                maps = new Dictionary<string, ParamBean>();
                foreach (string key in fields.Keys)
                {
                    if (!IsNeedField(key, ActionMode.MODE_ADD_QUERY))
                    {
                        continue;
                    }
                    DoAddItem(key, items[key]);
                }
                
                int count = dao.IsDataExist(maps);
                if(count > 0)
                {
                    ret = false;
                }
            }
            catch (Exception e)
            {
                Logger.LogError(null, e.Message);
            }
            return ret;
        }

        /// <summary>
        /// For each field it first adds a grid column if the column is visible, and then a query
        /// input if the query condition is visible. A `continue` in the column part skips the input
        /// part: the id key, buttons, actions and unknown types get no input, while a hidden string
        /// field can still get a query text box.
        /// </summary>
        private void InitDataGripModule(Dictionary<string, TableParams> fields)
        {
            foreach (string key in fields.Keys)
            {

                if (fields[key].ColumnVisibility)
                {
                    // String, time and list fields become read-only text columns bound by key;
                    // time values are formatted as "yyyy-MM-dd HH:mm:ss" and widths are star-sized
                    // from ColumnLength.
                    if (fields[key].ColumnType == ColumnType.TYPE_STRING || fields[key].ColumnType == ColumnType.TYPE_TIME || fields[key].ColumnType == ColumnType.TYPE_LIST)
                    {
                        Binding binding = new Binding(key);
                        if (fields[key].ColumnType == ColumnType.TYPE_TIME)
                        {
                            binding.StringFormat = "yyyy-MM-dd HH:mm:ss";
                        }
                        DataGridTextColumn column = new DataGridTextColumn()
                        {
                            Header = fields[key].ColumnName,
                            Binding = binding,
                            IsReadOnly = true,
                            Width = new DataGridLength(fields[key].ColumnLength, DataGridLengthUnitType.Star)
                        };
                        this.control.GetTableDataGrid().Columns.Add(column);
                        // The column is already read-only; the `continue` keeps the id field from
                        // getting a query input.
                        if (key == PRIMARY_KEY)
                        {
                            column.IsReadOnly = true;
                            continue;
                        }
                    }
                    else if (fields[key].ColumnType == ColumnType.TYPE_LINK)
                    {
                        string header = fields[key].ColumnName;
                        // CreateLinkByTemplate adds the column to the grid itself; the returned
                        // column is used here only for the id check.
                        DataGridTemplateColumn column = CreateLinkByTemplate(key, header);

                        if (key == PRIMARY_KEY)
                        {
                            column.IsReadOnly = true;
                            continue;
                        }
                    }
                    else if (fields[key].ColumnType == ColumnType.TYPE_BUTTON)
                    {
                        // Delete and edit buttons get fixed headers; other buttons use the field's
                        // ColumnName. All of them skip the condition part.
                        string header = "";
                        if (key == DELETE_KEY)
                        {
                            header = "删除";
                            CreateButtonByTemplate(key, header);
                        }
                        else if (key == EDIT_KEY)
                        {
                            header = "编辑";
                            CreateButtonByTemplate(key, header);
                        }
                        else
                        {
                            header = fields[key].ColumnName;
                            CreateButtonByTemplate(key, header);
                        }
                        continue;
                    }
                    else if (fields[key].ColumnType == ColumnType.TYPE_ACTIONS)
                    {
                        string header = "";
                        // An actions field whose key is not ACTION_KEY gets no column.
                        if (key == ACTION_KEY)
                        {
                            header = "操作";
                            CreateActionsByTemplate(fields[key].Actions, key, header);
                        }
                        continue;
                    }
                    else
                    {
                        continue;
                    }
                    
                    
                }

                if (fields[key].QueryConditionVisibility)
                {
                    // String and link inputs go in condition layer 0 as a label and a text box 120
                    // wide.
                    if (fields[key].ColumnType == ColumnType.TYPE_STRING || fields[key].ColumnType == ColumnType.TYPE_LINK)
                    {
                        this.control.GetConditionModule(0).Children.Add(new TextBlock() { Text = fields[key].ColumnName + " : ", Margin = new System.Windows.Thickness(1), HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center });
                        this.CreateTextBox(TEXTBOX_NAME_PREFIX + key, 120, 0);
                    }
                    else if (fields[key].ColumnType == ColumnType.TYPE_TIME)
                    {
                        // Time fields use layer 1: a label, the Begin picker, a "--" separator and
                        // the End picker, named so that GetDataTimeBegin and GetDataTimeEnd can
                        // find them.
                        this.control.GetConditionModule(1).Children.Add(new TextBlock() { Text = fields[key].ColumnName + " : ", Margin = new System.Windows.Thickness(1), HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center });
                        this.CreateDataTimePicker(DATAGRIP_NAME_PREFIX + key + "Begin", 1);
                        this.control.GetConditionModule(1).Children.Add(new TextBlock() { Text = "--", Margin = new System.Windows.Thickness(1), HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center});
                        this.CreateDataTimePicker(DATAGRIP_NAME_PREFIX + key + "End", 1);
                    }
                    else if (fields[key].ColumnType == ColumnType.TYPE_LIST)
                    {
                        this.control.GetConditionModule(0).Children.Add(new TextBlock() { Text = fields[key].ColumnName + " : ", Margin = new System.Windows.Thickness(1), HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center });
                        // List fields go in layer 0 as a combo box filled from the field's Values
                        // dictionary.
                        this.CreateListbox(COMBOX_NAME_PREFIX + key, fields[key].Values, 0);
                    }
                    else
                    {
                        continue;
                    }
                }

            }
        }

        /// <summary>
        /// Builds a template column whose cell is a TextBlock holding a Hyperlink whose Run is
        /// bound to the key column. The factory is registered in the control's name scope so
        /// ResiterLinkClickEvent can attach handlers to it later, and those handlers reach the
        /// cells built from the template.
        /// </summary>
        private DataGridTemplateColumn CreateLinkByTemplate(string key, String header)
        {
            FrameworkElementFactory hyper = new FrameworkElementFactory(typeof(TextBlock));
            // The factory's own Name and the NameProperty value differ; the registration below
            // uses the TextBlock-prefixed name.
            hyper.Name = "NameTextBlock" + key;
            hyper.SetValue(TextBlock.NameProperty, TEXTBLOCK_NAME_PREFIX + key);
            hyper.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);
            hyper.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center);

            FrameworkElementFactory run = new FrameworkElementFactory(typeof(Run));
            run.SetBinding(Run.TextProperty, new Binding(key));
            FrameworkElementFactory link = new FrameworkElementFactory(typeof(Hyperlink));
            link.AppendChild(run);

            hyper.AppendChild(link);
            // RegisterName throws ArgumentException for a name that is already registered, so any
            // earlier registration is removed before registering again.
            if ((this.control as System.Windows.Controls.UserControl).FindName(TEXTBLOCK_NAME_PREFIX + key) != null)
            {
                (this.control as System.Windows.Controls.UserControl).UnregisterName(TEXTBLOCK_NAME_PREFIX + key);
            }

            (this.control as System.Windows.Controls.UserControl).RegisterName(TEXTBLOCK_NAME_PREFIX + key, hyper);

            DataGridTemplateColumn column = new DataGridTemplateColumn() { Header = header, Width = new System.Windows.Controls.DataGridLength(fields[key].ColumnLength, DataGridLengthUnitType.Star) };
            DataTemplate template = new DataTemplate();
            template.VisualTree = hyper;
            column.CellTemplate = template;
            control.GetTableDataGrid().Columns.Add(column);
            return column;
        }

        /// <summary>
        /// Builds a 100-wide button template column. Delete and edit buttons get the built-in
        /// handlers and the field's ColumnName as caption; an open button gets a fixed caption; any
        /// other button shows the row's value for this key. The factory is registered by name for
        /// later handler and content changes.
        /// </summary>
        private DataGridTemplateColumn CreateButtonByTemplate(string key, String header)
        {
            FrameworkElementFactory button = new FrameworkElementFactory(typeof(Button));

            button.Name = "NameBtn" + key;
            button.SetValue(Button.NameProperty, (BUTTON_NAME_PREFIX + key));
            button.SetValue(Button.WidthProperty, 100.0);
            if (key == DELETE_KEY)
            {
                button.AddHandler(Button.ClickEvent, new RoutedEventHandler(this.Delete_Click));
                button.SetValue(ContentControl.ContentProperty, fields[key].ColumnName);
            }
            else if (key == EDIT_KEY)
            {
                button.AddHandler(Button.ClickEvent, new RoutedEventHandler(this.Edit_Click));
                button.SetValue(ContentControl.ContentProperty, fields[key].ColumnName);
            }
            else if (key.Contains(OPEN_KEY))
            {
                button.SetValue(ContentControl.ContentProperty, fields[key].ColumnName);
            }
            else
            {
                // Any other button shows the row's value for this key as its content.
                button.SetValue(ContentControl.ContentProperty, new Binding(key));
            }
            // Any earlier registration under this name is removed first, because registering a
            // name twice throws.
            if ((this.control as System.Windows.Controls.UserControl).FindName(BUTTON_NAME_PREFIX + key) != null)
            {
                (this.control as System.Windows.Controls.UserControl).UnregisterName(BUTTON_NAME_PREFIX + key);
            }

            (this.control as System.Windows.Controls.UserControl).RegisterName(BUTTON_NAME_PREFIX + key, button);

            DataGridTemplateColumn column = new DataGridTemplateColumn() { Header = header, Width = new System.Windows.Controls.DataGridLength(fields[key].ColumnLength, DataGridLengthUnitType.Star) };
            DataTemplate template = new DataTemplate();
            template.VisualTree = button;
            column.CellTemplate = template;
            control.GetTableDataGrid().Columns.Add(column);
            return column;
        }

        /// <summary>
        /// Builds a centred horizontal row of 16x16 images, one per action, each loaded from the
        /// Resources folder under the application directory with an optional tooltip. Delete and
        /// edit images get the built-in handlers with handledEventsToo set, so they fire even when
        /// the grid has already handled the mouse press.
        /// </summary>
        private DataGridTemplateColumn CreateActionsByTemplate(Dictionary<string,ActionBean> images,string cKey,String header)
        {
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            panel.SetValue(StackPanel.VerticalAlignmentProperty, VerticalAlignment.Center);
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);

            foreach (string key in images.Keys)
            {
                ActionBean action = images[key];

                FrameworkElementFactory image = new FrameworkElementFactory(typeof(Image));
                image.SetValue(Image.NameProperty, (IMAGE_NAME_PREFIX + key));
                if (action.Name != null)
                {
                    image.SetValue(Image.ToolTipProperty, action.Name);
                }
                image.SetValue(Image.MarginProperty, new Thickness(3));
                // The path is made absolute from the application base directory: an Icon of
                // "del.png" loads BaseDirectory\Resources\del.png.
                image.SetValue(Image.SourceProperty, new BitmapImage(new Uri(System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "./Resources/" + action.Icon)))));
                image.SetValue(Image.StretchProperty, Stretch.Fill);
                image.SetValue(Image.WidthProperty, 16.0);
                image.SetValue(Image.HeightProperty, 16.0);
                if (key == DELETE_KEY)
                {
                    // Delete_Click takes RoutedEventArgs; MouseButtonEventArgs derives from it, so
                    // the same method serves as a MouseButtonEventHandler here.
                    image.AddHandler(Image.MouseLeftButtonDownEvent, new MouseButtonEventHandler(this.Delete_Click), true);
                }
                else if (key == EDIT_KEY)
                {
                    image.AddHandler(Image.MouseLeftButtonDownEvent, new MouseButtonEventHandler(this.Edit_Click), true);
                }
                if ((this.control as System.Windows.Controls.UserControl).FindName(IMAGE_NAME_PREFIX + key) != null)
                {
                    (this.control as System.Windows.Controls.UserControl).UnregisterName(IMAGE_NAME_PREFIX + key);
                }

                (this.control as System.Windows.Controls.UserControl).RegisterName(IMAGE_NAME_PREFIX + key, image);
 
                panel.AppendChild(image);
            }          
            // The width comes from the actions field (cKey), not from the individual action keys.
            DataGridTemplateColumn column = new DataGridTemplateColumn() { Header = header, Width = new System.Windows.Controls.DataGridLength(fields[cKey].ColumnLength, DataGridLengthUnitType.Star) };
            DataTemplate template = new DataTemplate();
            template.VisualTree = panel;
            column.CellTemplate = template;
            control.GetTableDataGrid().Columns.Add(column);
            return column;
        }

        /// <summary>
        /// Adds a condition input to the given layer and registers its name, replacing any earlier
        /// registration, so that FindName and the date-picker getters can find it. A null element
        /// is ignored.
        /// </summary>
        public void CreateUserControl(string name, UIElement element,int layer)
        {
            if (element == null)
            {
                return;
            }
            this.control.GetConditionModule(layer).Children.Add(element);
            if ((this.control as System.Windows.Controls.UserControl).FindName(name) != null)
            {
                (this.control as System.Windows.Controls.UserControl).UnregisterName(name);
            }

            (this.control as System.Windows.Controls.UserControl).RegisterName(name, element);
        }

        private void CreateTextBox(string name, int length,int layer)
        {
            TextBox box = new TextBox() { Name = name, Width = length, Margin = new System.Windows.Thickness(0, 0, 5, 0), HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            this.CreateUserControl(name, box, layer);
        }
        /// <summary>
        /// The caller supplies the full picker name, which already includes the Begin or End
        /// suffix.
        /// </summary>
        private void CreateDataTimePicker(string name, int layer)
        {
            PanelDataTime dTime = new PanelDataTime() { Name = name};
            this.CreateUserControl(name, dTime, layer);
        }
        /// <summary>
        /// Fills the combo box from the field's Values before adding it, so GetValue works once the
        /// panel is shown.
        /// </summary>
        private void CreateListbox(string name, Dictionary<string, ComboxItemBean> list, int layer)
        {

            PanelCombox box = new PanelCombox() { Name = name, MinWidth = 80};
            box.InitComBoBox(list);
            this.CreateUserControl(name, box, layer);
            
        }

        /// <summary>
        /// Adds a left-click handler to a registered link template with handledEventsToo set.
        /// Delete and edit keys are refused, and the call does nothing if init has not created the
        /// link.
        /// </summary>
        public void ResiterLinkClickEvent(string key, MouseButtonEventHandler handler)
        {
            if (key == DELETE_KEY || key == EDIT_KEY)
                return;
            FrameworkElementFactory link = (this.control as System.Windows.Controls.UserControl).FindName(TEXTBLOCK_NAME_PREFIX + key) as FrameworkElementFactory;
            if (link == null)
            {
                return;
            }
            link.AddHandler(TextBlock.MouseLeftButtonDownEvent, handler, true);
        }

        /// <summary>
        /// Adds a click handler to a registered button template, for example an open button. It
        /// must be called after init, and it refuses the delete and edit keys.
        /// </summary>
        public void ResiterButtonClickEvent(string key, RoutedEventHandler handler)
        {
            if (key == DELETE_KEY || key == EDIT_KEY)
                return;
            FrameworkElementFactory button = (this.control as System.Windows.Controls.UserControl).FindName(BUTTON_NAME_PREFIX + key) as FrameworkElementFactory;
            if (button == null)
            {
                return;
            }
            button.AddHandler(Button.ClickEvent, handler);
        }

        /// <summary>
        /// Adds a left-click handler to a registered action image template, for action keys that
        /// have no built-in handler.
        /// </summary>
        public void ResiterImageClickEvent(string key, MouseButtonEventHandler handler)
        {
            if (key == DELETE_KEY || key == EDIT_KEY)
                return;
            FrameworkElementFactory image = (this.control as System.Windows.Controls.UserControl).FindName(IMAGE_NAME_PREFIX + key) as FrameworkElementFactory;
            if (image == null)
            {
                return;
            }
            image.AddHandler(Image.MouseLeftButtonDownEvent, handler, true);
        }

        /// <summary>
        /// Sets a fixed caption and background on the button template; a fixed text caption
        /// replaces the per-row value that the template otherwise shows. Delete and edit keys and
        /// unknown keys are ignored.
        /// </summary>
        public void UpdateButtonContent(string key,string text,Brush color)
        {
            if (key == DELETE_KEY || key == EDIT_KEY)
                return;
            FrameworkElementFactory button = (this.control as System.Windows.Controls.UserControl).FindName(BUTTON_NAME_PREFIX + key) as FrameworkElementFactory;
            if (button == null)
            {
                return;
            }
            button.SetValue(ContentControl.ContentProperty,text);
            button.SetValue(ContentControl.BackgroundProperty, color);
        }

        /// <summary>
        /// Deletes only after the user confirms; DoDeleteItem then finds the row from the clicked
        /// button or image.
        /// </summary>
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            int result = DialogTools.ShowConfirmDialog("确定要删除数据? 此操作不可恢复");
            if (result == DialogTools.OK)
            {
                DoDeleteItem(sender);
            }
        }

        /// <summary>
        /// Opens the edit panel for the clicked row instead of saving straight from the grid.
        /// </summary>
        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            this.DoUpdateByIdItem(sender,false);
        }

        /// <summary>
        /// Finds the row a command refers to. A null sender gives the grid's selected item, a
        /// DataRowView is used as it is, and a button, image or other element gives its
        /// DataContext, which in a cell template is the row view. When that yields nothing, it
        /// falls back to the selected item.
        /// </summary>
        public DataRowView GetDataRowView(object sender,PanelControl con)
        {
            if (sender == null)
            {
                return (DataRowView)con.GetDataGrid().SelectedItem;
            }
            DataRowView selectedItem;
            if (sender is DataRowView)
            {
                selectedItem = sender as DataRowView;
            }
            else if (sender is Button)
            {
                selectedItem = (sender as Button).DataContext as DataRowView;
            }
            else if (sender is Image)
            {
                selectedItem = (sender as Image).DataContext as DataRowView;
            }
            else
            {
                selectedItem = (sender as FrameworkElement).DataContext as DataRowView;
            }
            if (selectedItem == null && control !=null)
            {
                selectedItem = (DataRowView)con.GetDataGrid().SelectedItem;
            }
            return selectedItem;
        }
    }
}
