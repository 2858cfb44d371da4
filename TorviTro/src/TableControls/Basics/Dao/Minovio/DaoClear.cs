/*
 * Archives and then deletes the last 24 hours of package result rows for each slot whose newest
 * record in that window has status 0. clearPackage sets a cutoff one day before now. It skips the
 * run if this instance has already handled that cutoff's day, then queries one row per qualifying
 * slot. For each row it calls handleClearInfo to copy the package's result rows into
 * tt_jt_clear_detail, and only then deletes them. handleClearInfo rethrows on failure, so that
 * package's delete is not run.
 */
using System;
using System.Collections;
using System.Data;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;
using CalraNor.Common.Log;
using CalraNor.Heper.Database;
using CalraNor.Heper.Database.Bean;

namespace TorviTro.Views.TableControls.Basics.Dao.Minovio
{
    /// <summary>
    ///     清格记录
    /// </summary>
    internal class DaoClear : DaoBaseClass, IDaoBaseClass
    {
        //Instance
        private static DaoClear instance;
        /// <summary>
        /// Day strings (the date part of each cutoff) that have already been processed. The list
        /// only grows and is held in memory, so a new process starts with it empty.
        /// </summary>
        private readonly ArrayList arListClearDate = new ArrayList();

        /// <summary>
        /// Creates the single instance on first access; the day guard above is kept on that
        /// instance.
        /// </summary>
        public static DaoClear Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoClear();
                }
                return instance;
            }
        }

        /// <summary>
        /// Returns false only when an exception happens before the query result is checked. Once a
        /// table comes back, the result is true even if a later package throws and ends the loop.
        /// effectSlotCount counts the slots reached, and effectPackCount adds up the row counts
        /// each delete reports.
        /// </summary>
        public bool clearPackage(out int effectSlotCount, out int effectPackCount)
        {
            effectSlotCount = 0;
            effectPackCount = 0;
            var bRet = false;
            try
            {
                var now = DateTime.Now;
                now = now.AddDays(-1);
                var beginDate = now.ToString("yyyy-MM-dd HH:mm:ss");
                // Keeps only the part before the space, so every call whose cutoff falls on the
                // same calendar day maps to one guard entry.
                var strDay = beginDate.Substring(0, beginDate.IndexOf(' '));
                if (arListClearDate.Contains(strDay))
                    return true;

                // The day is recorded before any database work, so a run that fails or finds
                // nothing is not repeated for that day.
                arListClearDate.Add(strDay); //防止一天重复两次
                // One row per slot with status 0 in the window: the join keeps each slot's newest
                // record.
                var strSql =
                    "SELECT t.* from tt_jt_package_slot t inner join (SELECT slot, MAX(recordDate) as maxDate from tt_jt_package_slot where status=0 and recordDate>'" + beginDate +
                    "' GROUP BY slot) as m on t.slot=m.slot and t.recordDate=m.maxDate where t.status=0 ORDER BY t.recordDate desc";
                var ds = dbHelper.QueryBySql(strSql);
                if (ds == null)
                    return true;

                bRet = true;
                foreach (DataRow dr in ds.Rows)
                {
                    // Counted before archiving, so a slot whose archive throws is still included
                    // in effectSlotCount.
                    effectSlotCount = effectSlotCount + 1;
                    var strPackageCode = dr["packageCode"].ToString();
                    var strSlot = dr["slot"].ToString();
                    //1,处理分类后
                    handleClearInfo(strPackageCode, strSlot, beginDate);
                    //2,清除当天的时间轴上的点
                    var strSql2 = "DELETE from tt_jt_package_result where packageCode='" + EscapeSql(strPackageCode) +
                                  "' and recordDate>'" + beginDate + "'";
                    // Uses the same package code and cutoff as the archive query in
                    // handleClearInfo.
                    var effCount = dbHelper.UpdateBySql(strSql2);
                    effectPackCount = effectPackCount + effCount;
                }
            }
            catch (Exception e)
            {
                Logger.LogError("clearPackage", "Catch an exception : " + e.Message);
            }
            return bRet;
        }

        /// <summary>
        /// Copies each result row of the package after strDate into tt_jt_clear_detail with one
        /// multi-row insert. Every row is tagged with the given slot, billCode is stored as barcode
        /// and recordDate as packOffTime. A missing or empty result returns without inserting.
        /// </summary>
        public void handleClearInfo(string strPackageCode, string strSlot, string strDate)
        {
            try
            {
                var strSqlQuery = "select * from tt_jt_package_result where packageCode='" + EscapeSql(strPackageCode) +
                                  "' and recordDate>'" + EscapeSql(strDate) + "'";
                var ds = dbHelper.QueryBySql(strSqlQuery);
                if (ds == null || ds.Rows.Count == 0)
                {
                    return;
                }

                var sqlInsert = "insert into tt_jt_clear_detail (packageCode,slot,barcode,packOffTime) values ";

                foreach (DataRow dr in ds.Rows)
                {
                    var tmp = "('" + EscapeSql(dr["packageCode"].ToString()) + "','" + EscapeSql(strSlot) + "','" +
                              EscapeSql(dr["billCode"].ToString()) + "',";
                    tmp = tmp + "'" + EscapeSql(dr["recordDate"].ToString()) + "'),";
                    sqlInsert = sqlInsert + tmp;
                }
                // Every tuple ends in "),", and trimming drops the final comma. For example, two
                // rows give "values ('p','5','b1','t1'),('p','5','b2','t2')".
                sqlInsert = sqlInsert.Trim(',');
                // A failed insert is thrown, so the caller does not delete rows left unarchived.
                if (dbHelper.UpdateBySql(sqlInsert) < 0)
                {
                    throw new Exception("insert into tt_jt_clear_detail failed");
                }
            }
            catch (Exception e)
            {
                Logger.LogError("handleClearInfo", "Catch an exception : " + e.Message);
                // Rethrown after logging, so clearPackage's catch ends its loop before this
                // package's delete.
                throw;
            }
        }

        /// <summary>
        ///     转义SQL字符串
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubles backslashes and single quotes so a value stays inside its quoted literal;
            // for example, a'b\c becomes a''b\\c.
            return value == null ? "" : value.Replace("\\", "\\\\").Replace("'", "''");
        }

        #region 功能方法

        /// <summary>
        /// These members satisfy the base class and interface without naming a table, date, keyword
        /// or order column.
        /// </summary>
        public override string GetDataBaseName()
        {
            return "";
        }

        public string[] GetDateColumn()
        {
            return new[] { "" };
        }

        public override string[] GetKeywordsColumn()
        {
            return null;
        }

        public override string[] GetOrderColumn()
        {
            return null;
        }

        #endregion
    }
}
