/*
 * Writes a DataTable to an .xlsx file the user picks. Column names go in row 0 and each data row
 * goes in the row below, as text. After each row is written, ITable.DoExport sees it and can stop
 * the export.
 */
using System.Data;
using System.IO;
using CalraNor.Common.Log;
using ITable = CalraNor.Views.Panels.Controls.ControlTool.ITable;
using Microsoft.Win32;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace CalraNor.Common.Excel
{
    /// <summary>
    /// Excel导出：表头为列名，每行写完后交给 ITable.DoExport 处理
    /// </summary>
    public class ExportExcel
    {
        public bool ExcelExport(SaveFileDialog dialog, DataTable dt, string fileName, ITable table)
        {
            dialog.FileName = fileName;
            dialog.DefaultExt = ".xlsx";
            dialog.Filter = "Excel|*.xlsx";
            // ShowDialog returns a nullable bool, so a cancelled or closed dialog (false or null)
            // returns false before any work is done.
            if (dialog.ShowDialog() != true)
            {
                return false;
            }
            try
            {
                IWorkbook workbook = new XSSFWorkbook();
                ISheet sheet = workbook.CreateSheet(string.IsNullOrEmpty(dt.TableName) ? "Sheet1" : dt.TableName);
                IRow header = sheet.CreateRow(0);
                for (int c = 0; c < dt.Columns.Count; c++)
                {
                    header.CreateCell(c).SetCellValue(dt.Columns[c].ColumnName);
                }
                for (int r = 0; r < dt.Rows.Count; r++)
                {
                    // Data rows are offset by one to leave row 0 for the header, so DataTable row
                    // 0 is sheet row 1.
                    IRow row = sheet.CreateRow(r + 1);
                    for (int c = 0; c < dt.Columns.Count; c++)
                    {
                        // Every value is written as text; a DBNull cell becomes "".
                        row.CreateCell(c).SetCellValue(dt.Rows[r][c].ToString());
                    }
                    // If DoExport refuses a row, the method returns before the file is opened, so
                    // nothing is written.
                    if (!table.DoExport(dt, row, sheet, r + 1))
                    {
                        return false;
                    }
                }
                // The file is created only after all rows are accepted. FileMode.Create overwrites
                // an existing file of that name.
                using (FileStream stream = new FileStream(dialog.FileName, FileMode.Create, FileAccess.Write))
                {
                    workbook.Write(stream);
                }
                return true;
            }
            catch (System.Exception e)
            {
                Logger.LogError("ExcelExport", "Catch an exception:" + e.Message);
                return false;
            }
        }
    }
}
