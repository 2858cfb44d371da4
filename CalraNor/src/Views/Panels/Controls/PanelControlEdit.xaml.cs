/*
 * Builds a two-column label-and-input grid for adding or editing one row of a table held by a
 * DataTableManage. The constructor runs Init, which creates an input for each field flagged
 * EditConditionVisibility, picking a TextBox, PanelDataTime or PanelCombox by column type and
 * keeping it in items under the field name. When editing, InitValue must be called afterwards to
 * fill those inputs from a row and capture its key. The OK handler passes items to the manager's
 * add or update call, shows the returned message and refreshes, while BtnNo asks the manager's
 * control to hide the add panel.
 */
using CalraNor.Common.Utils;
using CalraNor.Views.Common;
using CalraNor.Views.Common.Beans;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Eargs;
using CalraNor.Views.Items;
using CalraNor.Views.Panels.Tools;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalraNor.Views.Panels.Controls {
    /// <summary>
    /// PanelControlEdit.xaml 的交互逻辑
    /// </summary>
    public partial class PanelControlEdit : UserControl {
        /// <summary>
        /// Prepended only to generated text box names; time and list controls keep the bare field
        /// name.
        /// </summary>
        public static String PREFIX = "TbAdd";

        /// <summary>
        /// Keys are field names taken from manage.GetFields(), so InitValue can index the fields
        /// with them; the whole map is handed to the manager on OK.
        /// </summary>
        private Dictionary<String, UIElement> items;
        /// <summary>
        /// Set by InitValue; stays null when adding or when the fields contain neither "id" nor
        /// "ID".
        /// </summary>
        private String id;
        private DataTableManage manage;
        private BrushConverter convert;

        private bool isAdd;

        /// <summary>
        /// Grid row for the next generated pair; starting at 1 places the first pair in grid row 1
        /// rather than row 0.
        /// </summary>
        private int rowIndex = 1;
        public PanelControlEdit(DataTableManage manage, bool isAdd) {
            InitializeComponent();
            items = new Dictionary<String, UIElement>();
            this.manage = manage;
            this.isAdd = isAdd;
            convert = new BrushConverter();
            Init();
        }

        private void Init() {
            if (manage == null) {
                DialogTools.ShowPromptDialog("未发现表格实例");
                return;
            }
            Dictionary<String, TableParams> fields = manage.GetFields();
            if(fields == null) {
                DialogTools.ShowPromptDialog("未发现字段列表");
                return;
            }

            // Only the lowercase "id" field is skipped here, so a visible "ID" field still gets an
            // input.
            foreach (TableParams field in fields.Values) {
                if (field.EditConditionVisibility) {
                    if (field.FieldName != "id") {
                        CreateItem(field);
                    }
                }
            }
            if (isAdd) {
                TbTitle.Text = manage.GetControl().GetName() + " -- 添加";
            } else {
                TbTitle.Text = manage.GetControl().GetName() + " -- 编辑";
            }
        }

        /// <summary>
        /// 初始化参数
        /// </summary>
        /// <param name="row"></param>
        public void InitValue(DataRowView row) {
            // "id" wins when both spellings exist.
            if (manage.GetFields().ContainsKey("id")) {
                id = row["id"].ToString();
            } else if (manage.GetFields().ContainsKey("ID")) {
                id = row["ID"].ToString();
            }

            foreach (String name in items.Keys) {
                UIElement element = items[name];
                TableParams field = manage.GetFields()[name];
                // Read-only columns are disabled but still receive the row's value below.
                if (field.ColumnIsReadOnly) {
                    element.IsEnabled = false;
                }
                if (field.ColumnType == ColumnType.TYPE_TEXT ||
                    field.ColumnType == ColumnType.TYPE_LINK) {
                    TextBox tb = element as TextBox;
                    tb.Text = row[name].ToString();
                } else if (field.ColumnType == ColumnType.TYPE_TIME) {
                    PanelDataTime dt = element as PanelDataTime;
                    // A DateTime is rendered as year-month-day plus 24-hour time with seconds;
                    // DBNull has no format and yields an empty string.
                    dt.SetDateTime(string.Format("{0:yyyy-MM-dd HH:mm:ss}", row[name]));
                } else if (field.ColumnType == ColumnType.TYPE_LIST) {
                    PanelCombox com = element as PanelCombox;
                    com.SetText(row[name].ToString());
                }
            }
        }

        /// <summary>
        /// 创建文本框实例1
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private TextBox CreateTextBox(String name) {
            TextBox tb = new TextBox();
            // For example, field "title" gives a control named "TbAddtitle".
            tb.Name = PREFIX + name;
            tb.Width = 180;
            tb.HorizontalAlignment = HorizontalAlignment.Left;
            tb.VerticalAlignment = VerticalAlignment.Center;
            return tb;
        }

        /// <summary>
        /// 创建时间选择控件
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private PanelDataTime CreateDataTimePicker(String name) {
            PanelDataTime dtp = new PanelDataTime();
            dtp.Name = name;
            dtp.HorizontalAlignment = HorizontalAlignment.Left;
            return dtp;
        }
        private PanelCombox CreateListbox(String name, Dictionary<String, ComboxItemBean> list) {
            PanelCombox combox = new PanelCombox();
            combox.Name = name;
            combox.MinWidth = 80;
            combox.HorizontalAlignment = HorizontalAlignment.Left;
            combox.InitComBoBox(list);
            return combox;
        }
        /// <summary>
        /// 创建文本框
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private TextBlock CreateTextBlock(String text) {
            TextBlock tb = new TextBlock();
            tb.Text = text;
            tb.VerticalAlignment = VerticalAlignment.Center;
            return tb;
        }

        /// <summary>
        /// 创建表格1
        /// </summary>
        /// <param name="text"></param>
        private void CreateFieldName(String text) {
            Border b = new Border();
            b.BorderBrush = Brushes.Gray;
            // Thickness runs left, top, right, bottom; the label's 0.5 right edge meets the value
            // cell's 0.5 left edge to form a 1-unit divider.
            b.BorderThickness = new Thickness(1, 0.5, 0.5, 1);
            b.Padding = new Thickness(10, 5, 10, 5);
            // Parsed through the shared BrushConverter as a light gray label background.
            b.Background = convert.ConvertFromString("#DDDDDD") as Brush;
            b.Child = CreateTextBlock(text);
            Grid.SetRow(b, rowIndex);
            Grid.SetColumn(b, 0);
            ItemLists.Children.Add(b);
        }

        /// <summary>
        /// 创建表格2
        /// </summary>
        /// <param name="element"></param>
        private void CreateFieldValue(UIElement element) {
            Border b = new Border();
            b.BorderBrush = Brushes.Gray;
            b.BorderThickness = new Thickness(0.5, 0.5, 1, 1);
            b.Padding = new Thickness(5);
            b.Child = element;
            Grid.SetRow(b, rowIndex);
            Grid.SetColumn(b, 1);
            ItemLists.Children.Add(b);
        }
        public void CreateItem(TableParams field) {
            // The row definition is added before the checks below, so a skipped field still adds
            // an empty row without advancing rowIndex.
            ItemLists.RowDefinitions.Add(new RowDefinition());
            String name = field.FieldName;
            String text = field.ColumnName;

            // Empty names are skipped.
            if (Util.IsNull(name)) {
                return;
            }
            // A repeated field name is ignored, keeping the first control.
            if (items.ContainsKey(name)) {
                return;
            }
            CreateFieldName(text);

            //创建文本框
            UIElement element = null;
            // Any other column type leaves element null, giving an empty value cell and a null
            // entry in items.
            if (field.ColumnType == ColumnType.TYPE_TEXT ||
                    field.ColumnType == ColumnType.TYPE_LINK) {
                element = CreateTextBox(name);
            } else if (field.ColumnType == ColumnType.TYPE_TIME) {
                element = CreateDataTimePicker(name);
            } else if (field.ColumnType == ColumnType.TYPE_LIST) {
                element = CreateListbox(name, field.Values);
            }

            CreateFieldValue(element);

            // Advanced only after both cells are placed, so the label and value share one row.
            rowIndex++;
            items.Add(name, element);

        }

        //-------------------------------------------------------------
        // 按钮事件
        //-------------------------------------------------------------
        private void BtnOk_Click(object sender, RoutedEventArgs e) {
            if (manage != null) {
                String ret;
                if (isAdd) {
                    // Both calls return a message string that is shown to the user whether the
                    // save worked or not.
                    ret = manage.DoAddNewItem(items);
                } else {
                    ret = manage.DoUpdateItem(items, id);
                }
                DialogTools.ShowPromptDialog(ret);
                // The table is refreshed after every attempt, and the form stays open.
                manage.Refresh();
            }
        }

        private void BtnNo_Click(object sender, RoutedEventArgs e) {
            // Only hides the panel; entered values are neither cleared nor saved.
            manage.GetControl().HiddenAddPanel();
        }
    }
}
