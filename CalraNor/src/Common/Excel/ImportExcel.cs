/*
 * Imports an Excel sheet into a table. ReadSheet maps the header cells to known fields and reads
 * the remaining rows as text. The table's checks can cancel the import. Each row then becomes a
 * map of ParamBean values, and dao.BatchAddData writes the rows on a background task. Meanwhile a
 * progress dialog shows the progress that the database helper reports through changeProgress.
 * progressHandler is the state shared between the writer thread and the UI.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;
using CalraNor.Common.Log;
using CalraNor.Views.Dialog;
using CalraNor.Views.Eargs;
using CalraNor.Views.Items;
using ITable = CalraNor.Views.Panels.Controls.ControlTool.ITable;
using Microsoft.Win32;
using NPOI.SS.UserModel;

namespace CalraNor.Common.Excel
{
    /// <summary>
    /// Excel导入：读取工作簿第一行为表头（显示名或字段名），其余行经 dao.BatchAddData 写入表中，
    /// 写入进度显示在进度窗口中
    /// </summary>
    public class ImportExcel
    {
        private static readonly ImportExcel instance = new ImportExcel();

        /// <summary>
        /// 导入进行时显示进度，其余时间为空
        /// </summary>
        private Action<string, int, int> progressHandler;

        public static ImportExcel Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// 更新进度（批量插入时由数据库辅助类调用）
        /// </summary>
        public void changeProgress(string message, int value, int max)
        {
            // The handler is copied into a local first, so ImportWithProgress can clear the field
            // between the null check and the call without causing a NullReferenceException.
            Action<string, int, int> handler = progressHandler;
            if (handler != null)
            {
                handler(message, value, max);
            }
        }

        /// <summary>
        /// 选择文件并导入，返回提示信息（取消选择时为空）
        /// </summary>
        public string ExcelImport(OpenFileDialog dialog, ITable table, Dictionary<string, TableParams> fields, IDaoBaseClass dao, string sheetName, string tableName)
        {
            dialog.Filter = "Excel|*.xlsx;*.xls";
            if (dialog.ShowDialog() != true)
            {
                // An empty string means the user cancelled. The other outcomes return a message to
                // show.
                return "";
            }
            DataSet ds = new DataSet();
            try
            {
                ds.Tables.Add(ReadSheet(dialog.FileName, sheetName, fields, tableName));
            }
            catch (Exception e)
            {
                Logger.LogError("ExcelImport", "Catch an exception:" + e.Message);
                return "读取文件失败：" + e.Message;
            }
            // Both checks must pass. DoOverrideImport is reached only if DoImportChecked accepts
            // the data.
            if (!table.DoImportChecked(ds) || !table.DoOverrideImport())
            {
                return "导入数据校验未通过，导入取消";
            }
            List<Dictionary<string, ParamBean>> rows = new List<Dictionary<string, ParamBean>>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                Dictionary<string, ParamBean> map = new Dictionary<string, ParamBean>();
                foreach (DataColumn column in ds.Tables[0].Columns)
                {
                    // Keys are the field names chosen by ReadSheet, so each map has one entry per
                    // recognised column.
                    map.Add(column.ColumnName, new ParamBean(row[column]));
                }
                rows.Add(map);
            }
            int count = ImportWithProgress(dao, rows);
            // Reports rows read against rows written. For example, 1200 read and 0 written when
            // BatchAddData threw.
            return "导入完成，共" + rows.Count + "条，写入" + count + "条";
        }

        private int ImportWithProgress(IDaoBaseClass dao, List<Dictionary<string, ParamBean>> rows)
        {
            ProgressDialog progress = new ProgressDialog();
            progress.ProgressTitle = "导入数据";
            progress.ProgressText = "";
            // The handler is called from the writer thread, so it marshals the update onto the
            // dialog's dispatcher. For example, value 250 of max 1000 shows 25.0. A max of 0 shows
            // 0 instead of dividing by zero.
            progressHandler = (message, value, max) => progress.Dispatcher.BeginInvoke(new Action(() =>
            {
                progress.ProgressText = message;
                progress.ProgressValue = max == 0 ? 0 : value * 100.0 / max;
            }));
            // Stays 0 if BatchAddData throws. It is read only after ShowProgressDialog returns.
            int count = 0;
            Task.Run(() =>
            {
                try
                {
                    count = dao.BatchAddData(rows, 500, 1000);
                }
                catch (Exception e)
                {
                    Logger.LogError("ExcelImport", "Catch an exception:" + e.Message);
                }
                // The dialog is closed through its dispatcher whether the write succeeded or
                // failed.
                progress.Dispatcher.BeginInvoke(new Action(DialogTools.CloseCurrentDialog));
            });
            DialogTools.ShowProgressDialog(progress);
            // Cleared after the dialog returns, so later changeProgress calls are ignored.
            progressHandler = null;
            return count;
        }

        /// <summary>
        /// 读取工作表：表头为字段的显示名或字段名，不认识的列不导入
        /// </summary>
        private DataTable ReadSheet(string fileName, string sheetName, Dictionary<string, TableParams> fields, string tableName)
        {
            IWorkbook workbook;
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                workbook = WorkbookFactory.Create(stream);
            }
            // An empty sheetName selects the first sheet. Otherwise the sheet is looked up by
            // name.
            ISheet sheet = string.IsNullOrEmpty(sheetName) ? workbook.GetSheetAt(0) : workbook.GetSheet(sheetName);
            DataTable dt = new DataTable(tableName);
            IRow header = sheet.GetRow(sheet.FirstRowNum);
            Dictionary<int, string> columns = new Dictionary<int, string>();
            // In NPOI, LastCellNum is one past the last cell index, so the loop uses a strict
            // less-than.
            for (int i = header.FirstCellNum; i < header.LastCellNum; i++)
            {
                string name = header.GetCell(i) == null ? "" : header.GetCell(i).ToString().Trim();
                foreach (TableParams param in fields.Values)
                {
                    // A header matches a field by its display name (ColumnName) or its FieldName.
                    // A field already added is skipped, so a second column with the same header is
                    // not imported.
                    if ((name == param.ColumnName || name == param.FieldName) && !dt.Columns.Contains(param.FieldName))
                    {
                        columns[i] = param.FieldName;
                        dt.Columns.Add(param.FieldName);
                    }
                }
            }
            // LastRowNum is the index of the last row, so the loop includes it. Reading starts
            // below the header row.
            for (int r = sheet.FirstRowNum + 1; r <= sheet.LastRowNum; r++)
            {
                IRow row = sheet.GetRow(r);
                // Rows that NPOI has not created (blank lines) are skipped instead of producing
                // empty records.
                if (row == null)
                {
                    continue;
                }
                DataRow dataRow = dt.NewRow();
                foreach (KeyValuePair<int, string> column in columns)
                {
                    ICell cell = row.GetCell(column.Key);
                    // A missing cell stores "", so every imported column holds a string.
                    dataRow[column.Value] = cell == null ? "" : cell.ToString();
                }
                dt.Rows.Add(dataRow);
            }
            return dt;
        }
    }
}
