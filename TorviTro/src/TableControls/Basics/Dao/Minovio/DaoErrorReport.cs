/*
 * Loads a spreadsheet of misdirected parcels, matches each barcode against tt_jt_package_result
 * and labels why it went to the wrong place. GetExcelTableByOleDB stores the first sheet in
 * dtErrorReport. initHtArrivalPck and initHtDeparturelPck build site-to-slot and slot-to-site
 * lookups from the plan tables, and these need to run first for any slot lookup to succeed.
 * GetDataByPage runs processDataTable on dtErrorReport, which adds result columns to that same
 * table, rebuilds dtExportData as the export sheet and keeps a copy in dtExport. The lookup maps
 * are only ever added to, and repeated init calls skip entries already present.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using TorviTro.Views.Common;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;
using CalraNor.Common.Log;
using CalraNor.Heper.Database.Bean;

namespace TorviTro.Views.TableControls.Basics.Dao.Minovio
{
    /// <summary>
    /// Used through the Instance singleton, so the loaded sheet, lookup maps and export tables are
    /// shared by every caller.
    /// </summary>
    internal class DaoErrorReport : DaoBaseClass, IDaoBaseClass
    {
        /// <summary>
        /// The sheet loaded by GetExcelTableByOleDB. processDataTable works on this object
        /// directly, so it gains the added result columns and values. GetCountByCondition reports
        /// its row count.
        /// </summary>
        public DataTable dtErrorReport = new DataTable();

        #region 数据列名

        /// <summary>
        /// COLUMN_BARCODE, COLUMN_ERROR_SITE and COLUMN_RIGHT_SITE are read from the sheet header.
        /// The other COLUMN_ names are columns processDataTable appends. COLUMN_CAR_ID,
        /// COLUMN_PLAT_ID, COLUMN_DROPPED_SLOT, COLUMN_RECORD_DATE and the Code columns are also
        /// read from tt_jt_package_result rows.
        /// </summary>
        public const string DATABASE_TABLE_NAME = "tt_jt_error_report";

        /// <summary>
        ///     包号
        /// </summary>
        public const string COLUMN_PACKAGE = "包号";

        /// <summary>
        ///     运单号
        /// </summary>
        public const string COLUMN_BARCODE = "单号";

        /// <summary>
        ///     错发件扫描网点
        /// </summary>
        public const string COLUMN_ERROR_SITE = "错发扫描网点";

        /// <summary>
        ///     错发网点格口
        /// </summary>
        public const string COLUMN_ERROR_SLOT = "错发网点格口";

        /// <summary>
        ///     正确网点
        /// </summary>
        public const string COLUMN_RIGHT_SITE = "正确网点";

        /// <summary>
        ///     Code1
        /// </summary>
        public const string COLUMN_CODE1 = "Code1";

        /// <summary>
        ///     Code2
        /// </summary>
        public const string COLUMN_CODE2 = "Code2";

        /// <summary>
        ///     Code3
        /// </summary>
        public const string COLUMN_CODE3 = "Code3";

        /// <summary>
        ///     格口列表
        /// </summary>
        public const string COLUMN_SLOT_CONTENTS = "slots";

        /// <summary>
        ///     记录格口
        /// </summary>
        public const string COLUMN_RECORD_DROPPED_SLOT = "recordDroppedSlot";

        /// <summary>
        ///     落格时间
        /// </summary>
        public const string COLUMN_PACKOFF_TIME = "落格时间";

        /// <summary>
        ///     落格格口
        /// </summary>
        public const string COLUMN_DROPPED_SLOT = "droppedSlot";

        /// <summary>
        ///     记录网点
        /// </summary>
        public const string COLUMN_DROPPED_SLOT_SITE = "droppedSlotSite";

        /// <summary>
        ///     正确格口
        /// </summary>
        public const string COLUMN_RIGHT_SLOT = "rightSlot";

        /// <summary>
        ///     错发原因
        /// </summary>
        public const string COLUMN_REASON = "reason";

        /// <summary>
        ///     小车号
        /// </summary>
        public const string COLUMN_CAR_ID = "carId";

        /// <summary>
        ///     供件台号
        /// </summary>
        public const string COLUMN_PLAT_ID = "platId";

        /// <summary>
        ///     记录时间
        /// </summary>
        public const string COLUMN_RECORD_DATE = "recordDate";

        #endregion

        private static DaoErrorReport instance;
        /// <summary>
        /// Arrival orgName to a comma-joined list of its slotIds.
        /// </summary>
        private Hashtable htArrivalPckSlotMap = new Hashtable();
        /// <summary>
        /// Departure nextstaname to a comma-joined list of its slotIds; processDataTable checks it
        /// only after the arrival map misses.
        /// </summary>
        private Hashtable htDepPckSlotMap = new Hashtable();
        /// <summary>
        /// slotId to a comma-joined list of arrival orgNames; processDataTable uses it to fill the
        /// dropped slot's site.
        /// </summary>
        private Hashtable htArrivalSlotPckMap = new Hashtable();
        /// <summary>
        /// slotId to a comma-joined list of departure nextstaname values.
        /// </summary>
        private Hashtable htDepSlotPckMap = new Hashtable();
        private Hashtable htDepartureSlotPackMap = new Hashtable();
        /// <summary>
        /// Copy of the last processed table; the init methods and GetDataByPage clear its rows.
        /// </summary>
        public DataTable dtExport = new DataTable();
        /// <summary>
        /// Export sheet with its own header text, rebuilt on every processDataTable call.
        /// </summary>
        public DataTable dtExportData = new DataTable();

        public static DaoErrorReport Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoErrorReport();
                }
                return instance;
            }
        }


        /// <summary>
        /// 提取到达统货网点对应的格口编号，并做成map供批量查询使用
        /// </summary>
        public void initHtArrivalPck()
        {
            // Builds both arrival maps in one pass. For example, rows (A,3), (A,7), (B,3) give
            // A="3,7", B="3" in the site map and 3="A,B", 7="A" in the slot map. Repeated pairs
            // are skipped through isSlotsContainDropSlot's whole-token match. Any exception is
            // swallowed, and the maps keep what was added before it.
            try
            {
                // Clears dtExport's rows before the query, so they are gone even when the plan
                // table is empty.
                dtExport.Clear();
                var strSql = "SELECT * from tt_jt_plan_arrival";
                var dt = dbHelper.QueryBySql(strSql);
                if (dt == null || dt.Rows.Count == 0)
                {
                    return;
                }

                foreach (DataRow dr in dt.Rows)
                {
                    var orgName = dr["orgName"].ToString();
                    var slotID = dr["slotId"].ToString();
                    if (!htArrivalPckSlotMap.ContainsKey(orgName))
                    {
                        htArrivalPckSlotMap[orgName] = slotID;
                    }
                    else
                    {
                        var oldslots = htArrivalPckSlotMap[orgName].ToString();
                        if (!isSlotsContainDropSlot(oldslots, slotID))
                        {
                            var strSlots = oldslots + "," + slotID;
                            htArrivalPckSlotMap[orgName] = strSlots;
                        }
                    }

                    if (!htArrivalSlotPckMap.ContainsKey(slotID))
                    {
                        htArrivalSlotPckMap[slotID] = orgName;
                    }
                    else
                    {
                        var oldOrgName = htArrivalSlotPckMap[slotID].ToString();
                        if (!isSlotsContainDropSlot(oldOrgName, orgName))
                        {
                            var strNewOrgName = oldOrgName + "," + orgName;
                            htArrivalSlotPckMap[slotID] = strNewOrgName;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 提取发出统货网点对应的格口编号，并做成map供批量查询使用
        /// </summary>
        public void initHtDeparturelPck()
        {
            // Same scheme as initHtArrivalPck, keyed by nextstaname from tt_jt_plan_departure. Its
            // errors are also swallowed silently.
            try
            {
                dtExport.Clear();
                var strSql = "SELECT * from tt_jt_plan_departure";
                var dt = dbHelper.QueryBySql(strSql);
                if (dt == null || dt.Rows.Count == 0)
                {
                    return;
                }

                foreach (DataRow dr in dt.Rows)
                {
                    var nextstaname = dr["nextstaname"].ToString();
                    var slotID = dr["slotId"].ToString();
                    if (!htDepPckSlotMap.ContainsKey(nextstaname))
                    {
                        htDepPckSlotMap[nextstaname] = slotID;
                    }
                    else
                    {
                        var oldslots = htDepPckSlotMap[nextstaname].ToString();
                        if (!isSlotsContainDropSlot(oldslots, slotID))
                        {
                            var strSlots = oldslots + "," + slotID;
                            htDepPckSlotMap[nextstaname] = strSlots;
                        }
                    }

                    if (!htDepSlotPckMap.ContainsKey(slotID))
                    {
                        htDepSlotPckMap[slotID] = nextstaname;
                    }
                    else
                    {
                        var oldOrgName = htDepSlotPckMap[slotID].ToString();
                        if (!isSlotsContainDropSlot(oldOrgName, nextstaname))
                        {
                            var strNewOrgName = oldOrgName + "," + nextstaname;
                            htDepSlotPckMap[slotID] = strNewOrgName;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        ///     处理页面显示的错发记录表
        /// </summary>
        /// <param name="dtError"></param>
        /// <returns></returns>
        private DataTable processDataTable(DataTable dtError)
        {
            // NewDataTable is the same object as dtError, so every column and value written below
            // lands on the caller's table.
            var NewDataTable = dtError;
            try
            {
                // Barcodes are appended as quoted, comma-terminated items, and the list is closed
                // after the loop.
                var strSql = "SELECT * from tt_jt_package_result where billCode in (";
                var iCount = 0;
                // Barcode to ErrorPacket. It holds only rows that pass the length filter, and the
                // first row seen for a barcode wins.
                var hts = new Hashtable();
                // Keyed by the source row object, so two sheet rows with the same barcode each
                // keep their own export row.
                var exportRowMap = new Dictionary<DataRow, DataRow>();
                if (dtExportData != null)
                {
                    // Columns are cleared before being added again because adding a name that
                    // already exists throws; this lets the method run repeatedly.
                    dtExportData.Clear();
                    dtExportData.Columns.Clear();
                    dtExportData.Columns.Add(COLUMN_PACKAGE);
                    dtExportData.Columns.Add("运单号");
                    dtExportData.Columns.Add("错发件扫描网点");
                    dtExportData.Columns.Add("错发件网点格口");
                    dtExportData.Columns.Add("1段码");
                    dtExportData.Columns.Add("2段码");
                    dtExportData.Columns.Add("3段码");
                    dtExportData.Columns.Add("供件台号");
                    dtExportData.Columns.Add("小车号");
                    dtExportData.Columns.Add("记录格口");
                    dtExportData.Columns.Add("记录网点");
                    dtExportData.Columns.Add("实际签收网点");
                    dtExportData.Columns.Add("原因分析");
                    dtExportData.Columns.Add(COLUMN_PACKOFF_TIME);
                }

                foreach (DataRow dr in dtError.Rows)
                {
                    // A row is treated as a parcel only if its barcode is longer than 10
                    // characters. Other rows get no export row, no SQL key and no ErrorPacket.
                    // The barcode is read by name: a first call puts COLUMN_PACKAGE first.
                    if (dr[COLUMN_BARCODE].ToString().Length > 10)
                    {
                        // Counts the barcodes placed in the IN list. Zero leads to the early
                        // return below, which avoids running an empty list.
                        iCount++;
                        var drNew = dtExportData.NewRow();
                        // The export row is added empty here and filled in the final loop through
                        // its source row.
                        dtExportData.Rows.Add(drNew);
                        exportRowMap[dr] = drNew;

                        // Tabs are stripped in both the SQL key and err.barcode so they match
                        // billCode. The final loop strips them again before its lookup.
                        strSql = strSql + "'" + EscapeSql(dr[COLUMN_BARCODE].ToString().Replace("\t", "")) + "',";
                        var err = new ErrorPacket();
                        err.barcode = dr[COLUMN_BARCODE].ToString().Replace("\t", "");
                        if (dtError.Columns.Contains(COLUMN_ERROR_SITE))
                        {
                            err.errorSite = dr[COLUMN_ERROR_SITE].ToString();
                            // The arrival map is checked before the departure map, so a site in
                            // both gets its arrival slots. A site in neither gets a reason now.
                            // That reason is kept unless a later branch overwrites it, and it
                            // stops getReason from running.
                            if (htArrivalPckSlotMap.ContainsKey(err.errorSite))
                            {
                                var strErrorSlots = htArrivalPckSlotMap[err.errorSite].ToString();
                                err.errorSlot = strErrorSlots;
                            }
                            else if (htDepPckSlotMap.ContainsKey(err.errorSite))
                            {
                                var strErrorSlots = htDepPckSlotMap[err.errorSite].ToString();
                                err.errorSlot = strErrorSlots;
                            }
                            else
                            {
                                err.reason = "未找到错发扫描网点 " + err.errorSite + " 对应格口";
                            }
                        }

                        if (dtError.Columns.Contains(COLUMN_RIGHT_SITE))
                        {
                            err.rightSite = dr[COLUMN_RIGHT_SITE].ToString();
                            if (htArrivalPckSlotMap.ContainsKey(err.rightSite))
                            {
                                var strRightSlots = htArrivalPckSlotMap[err.rightSite].ToString();
                                err.rightSlot = strRightSlots;
                            }
                            else if (htDepPckSlotMap.ContainsKey(err.rightSite))
                            {
                                var strRightSlots = htDepPckSlotMap[err.rightSite].ToString();
                                err.rightSlot = strRightSlots;
                            }
                        }


                        // A repeated barcode adds another export row and IN item but shares the
                        // first row's ErrorPacket, so both sheet rows get the same results.
                        if (!hts.ContainsKey(err.barcode))
                        {
                            hts[err.barcode] = err;
                        }
                    }
                }
                //增加列名
                if (NewDataTable != null)
                {
                    //错发页面列名修改
                    if (!NewDataTable.Columns.Contains(COLUMN_PACKAGE))
                        NewDataTable.Columns.Add(COLUMN_PACKAGE).SetOrdinal(0);
                    if (!NewDataTable.Columns.Contains(COLUMN_PACKOFF_TIME))
                        NewDataTable.Columns.Add(COLUMN_PACKOFF_TIME);
                    if (!NewDataTable.Columns.Contains(COLUMN_ERROR_SLOT))
                        NewDataTable.Columns.Add(COLUMN_ERROR_SLOT);
                    if (!NewDataTable.Columns.Contains(COLUMN_RIGHT_SLOT))
                        NewDataTable.Columns.Add(COLUMN_RIGHT_SLOT);
                    if (!NewDataTable.Columns.Contains(COLUMN_CODE1))
                        NewDataTable.Columns.Add(COLUMN_CODE1);
                    if (!NewDataTable.Columns.Contains(COLUMN_CODE2))
                        NewDataTable.Columns.Add(COLUMN_CODE2);
                    if (!NewDataTable.Columns.Contains(COLUMN_CODE3))
                        NewDataTable.Columns.Add(COLUMN_CODE3);
                    if (!NewDataTable.Columns.Contains(COLUMN_SLOT_CONTENTS))
                        NewDataTable.Columns.Add(COLUMN_SLOT_CONTENTS);
                    if (!NewDataTable.Columns.Contains(COLUMN_RECORD_DROPPED_SLOT))
                        NewDataTable.Columns.Add(COLUMN_RECORD_DROPPED_SLOT);
                    if (!NewDataTable.Columns.Contains(COLUMN_DROPPED_SLOT))
                        NewDataTable.Columns.Add(COLUMN_DROPPED_SLOT);
                    if (!NewDataTable.Columns.Contains(COLUMN_REASON))
                        NewDataTable.Columns.Add(COLUMN_REASON);
                    if (!NewDataTable.Columns.Contains("packageCode"))
                        NewDataTable.Columns.Add("packageCode");
                    if (!NewDataTable.Columns.Contains(COLUMN_DROPPED_SLOT_SITE))
                        NewDataTable.Columns.Add(COLUMN_DROPPED_SLOT_SITE);
                    if (!NewDataTable.Columns.Contains(COLUMN_CAR_ID))
                        NewDataTable.Columns.Add(COLUMN_CAR_ID);
                    if (!NewDataTable.Columns.Contains(COLUMN_PLAT_ID))
                        NewDataTable.Columns.Add(COLUMN_PLAT_ID);
                }

                // For barcodes X and Y, the query ends as "billCode in ('X','Y') ORDER BY
                // droppedSlot asc".
                strSql = strSql.Trim(',');
                strSql = strSql + ") ORDER BY droppedSlot asc";
                // With no qualifying barcode, an empty clone with the added columns is returned,
                // and dtExport is not updated on this path.
                if (iCount < 1)
                {
                    return NewDataTable.Clone();
                }
                var dtRep = dbHelper.QueryBySql(strSql);

                if (dtRep != null && dtRep.Rows.Count > 0)
                {
                    //存在同一个包号多运单
                    var arListSendWrongPack = getArListSendWrongPack(dtRep);

                    var htCarErrorStatistics = new Hashtable(); //容器错发次数统计表
                    var htPixErrorStatistics = new Hashtable(); //供件台错发次数统计表
                    var htSlotErrorStatistics = new Hashtable(); //格口错发统计表

                    // When a barcode has several result rows, each one overwrites the packet's
                    // fields in query order, so the last row's values are displayed. A reason set
                    // by an earlier row is kept unless a later branch replaces it.
                    foreach (DataRow dr in dtRep.Rows)
                    {
                        #region 修改错发原因

                        var strBarcode = dr["billCode"].ToString();
                        var strCarID = dr[COLUMN_CAR_ID].ToString();
                        var strPixID = dr[COLUMN_PLAT_ID].ToString();
                        var strSlots = dr["slotsContent"].ToString();
                        var strDrp = dr[COLUMN_DROPPED_SLOT].ToString();
                        var strPackCode = dr["packageCode"].ToString();
                        var strErrorCode = dr["serverErrorCode"].ToString();
                        var strWrongPackCode = dr["packageCode"].ToString();
                        var packOffTime = dr[COLUMN_RECORD_DATE].ToString();
                        if (hts.ContainsKey(strBarcode))
                        {
                            var err = hts[strBarcode] as ErrorPacket;
                            err.carID = strCarID;
                            err.platID = strPixID;
                            err.droppedSlot = strDrp;
                            err.slots = strSlots;
                            err.Code1 = dr[COLUMN_CODE1].ToString();
                            err.Code2 = dr[COLUMN_CODE2].ToString();
                            err.Code3 = dr[COLUMN_CODE3].ToString();
                            err.packageCode = strWrongPackCode;
                            err.packOffTime = packOffTime;
                            // A nonzero serverErrorCode gets the manual-sorting reason, and the
                            // rest of the checks are skipped.
                            if (strErrorCode != "0")
                            {
                                err.reason = "落入收容格口，人工分拣出错";
                                continue;
                            }

                            // Only the arrival slot map is consulted; a slot shared by several
                            // sites yields their comma-joined names.
                            if (htArrivalSlotPckMap.ContainsKey(strDrp))
                                err.droppedSlotSite = htArrivalSlotPckMap[strDrp].ToString();

                            //如果是整包错误，则不归属到供件台，也不归属到格口
                            if (arListSendWrongPack.Contains(strPackCode))
                            {
                                // In a whole-package error, the reason is set only when the packet
                                // has a nonempty errorSlot that does not contain the dropped slot.
                                if (err.errorSlot != "" && !isSlotsContainDropSlot(err.errorSlot, strDrp))
                                    err.reason = "整包错发";
                            }
                            else
                            {
                                //落格口不在格口列表则不进行统计
                                if (!isSlotsContainDropSlot(strSlots, strDrp))
                                {
                                    // A dropped slot missing from the row's own slotsContent list
                                    // gets an unknown-cause reason and skips the remaining checks.
                                    err.reason = "落格口不在格口列表，是否为人工分拣,原因未知";
                                    continue;
                                }
                                if (!htCarErrorStatistics.ContainsKey(strCarID))
                                    htCarErrorStatistics[strCarID] = 1;
                                else
                                    htCarErrorStatistics[strCarID] = Convert.ToInt32(htCarErrorStatistics[strCarID].ToString()) + 1;
                                if (!htPixErrorStatistics.ContainsKey(strPixID))
                                    htPixErrorStatistics[strPixID] = 1;
                                else
                                    htPixErrorStatistics[strPixID] = Convert.ToInt32(htPixErrorStatistics[strPixID].ToString()) + 1;
                                if (!htSlotErrorStatistics.ContainsKey(strDrp))
                                    htSlotErrorStatistics[strDrp] = 1;
                                else
                                    htSlotErrorStatistics[strDrp] = Convert.ToInt32(htSlotErrorStatistics[strDrp].ToString()) + 1;
                            }

                            // Only rows without a reason yet are classified by slot distance in
                            // getReason.
                            if (err.reason == "")
                            {
                                getReason(err.errorSlot, err.droppedSlot, out err.reason);
                            }
                        }

                        #endregion
                    }
                }

                #region 显示dtError,如果存在显示NewDataTable，则供件待分析格口，如果不存在则显示供件未找到落格信息格口

                // NewDataTable rows are addressed by index j; each export row is found through its
                // source row.
                // Barcodes without an ErrorPacket leave their added columns empty.
                for (var j = 0; j < NewDataTable.Rows.Count; j++)
                {
                    //增加一列名为Package,唯一标识一件物品
                    if (!NewDataTable.Columns.Contains(COLUMN_PACKAGE))
                        NewDataTable.Columns.Add(COLUMN_PACKAGE);

                    // Rows are looked up by their own barcode, so only rows with an ErrorPacket
                    // are filled and the rest keep empty added columns.
                    var barcode = NewDataTable.Rows[j][COLUMN_BARCODE].ToString();
                    barcode = barcode.Replace("\t", "");
                    if (hts.ContainsKey(barcode))
                    {
                        var err = hts[barcode] as ErrorPacket;
                        NewDataTable.Rows[j][COLUMN_PACKAGE] = err.packageCode;
                        NewDataTable.Rows[j][COLUMN_CODE1] = err.Code1;
                        NewDataTable.Rows[j][COLUMN_CODE2] = err.Code2;
                        NewDataTable.Rows[j][COLUMN_CODE3] = err.Code3;
                        NewDataTable.Rows[j][COLUMN_ERROR_SLOT] = err.errorSlot;
                        NewDataTable.Rows[j][COLUMN_DROPPED_SLOT_SITE] = err.droppedSlotSite;
                        NewDataTable.Rows[j][COLUMN_RIGHT_SLOT] = err.rightSlot;
                        // An empty reason means no result row gave one, so the no-drop-record text
                        // is shown instead.
                        NewDataTable.Rows[j][COLUMN_REASON] = err.reason.Length > 0
                            ? err.reason
                            : "未找到落格记录，是否记录已删除或者上件不规范";
                        NewDataTable.Rows[j][COLUMN_SLOT_CONTENTS] = err.slots;
                        // Both the recorded and dropped slot columns receive the same value.
                        NewDataTable.Rows[j][COLUMN_RECORD_DROPPED_SLOT] = err.droppedSlot;
                        NewDataTable.Rows[j][COLUMN_DROPPED_SLOT] = err.droppedSlot;
                        NewDataTable.Rows[j][COLUMN_CAR_ID] = err.carID;
                        NewDataTable.Rows[j][COLUMN_PLAT_ID] = err.platID;
                        NewDataTable.Rows[j][COLUMN_RIGHT_SITE] = err.rightSite;
                        NewDataTable.Rows[j][COLUMN_PACKOFF_TIME] = err.packOffTime;

                        DataRow drExp;
                        // Only rows that passed the length filter have an export row; the lookup
                        // skips any other.
                        if (exportRowMap.TryGetValue(NewDataTable.Rows[j], out drExp))
                        {
                            drExp[COLUMN_PACKAGE] = err.packageCode;
                            drExp["运单号"] = barcode;
                            drExp["错发件扫描网点"] = err.errorSite;
                            drExp["错发件网点格口"] = err.errorSlot;
                            drExp["1段码"] = err.Code1;
                            drExp["2段码"] = err.Code2;
                            drExp["3段码"] = err.Code3;
                            drExp["供件台号"] = err.platID;
                            drExp["小车号"] = err.carID;
                            drExp["记录格口"] = err.droppedSlot;
                            drExp["记录网点"] = err.droppedSlotSite;
                            drExp["实际签收网点"] = err.rightSite;
                            drExp["原因分析"] = err.reason.Length > 0
                                ? err.reason
                                : "未找到落格记录，是否记录已删除或者上件不规范";
                            drExp[COLUMN_PACKOFF_TIME] = err.packOffTime;
                        }
                    }
                }

                #endregion
            }
            catch (Exception)
            {
            }
            // Whatever was written before an exception is still copied. The caller gets this copy,
            // while dtErrorReport keeps the added columns.
            dtExport = NewDataTable.Copy();
            return dtExport;
        }

        /// <summary>
        ///     转义SQL字符串
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubles backslashes and single quotes so each value stays inside its quoted literal.
            return value == null ? "" : value.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        ///     获取存在大于5个条目的包号，则认为整包错发
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private ArrayList getArListSendWrongPack(DataTable dt)
        {
            // Counts result rows per packageCode and adds a code once its count passes five. For
            // example, a package with six rows is listed once, while one with five is not. Any
            // exception returns the codes found so far.
            var ht = new Hashtable();
            var arList = new ArrayList();
            try
            {
                foreach (DataRow dr in dt.Rows)
                {
                    var strPackCode = dr["packageCode"].ToString();
                    if (!ht.ContainsKey(strPackCode))
                        ht[strPackCode] = 1;
                    else
                    {
                        var size = Convert.ToInt32(ht[strPackCode].ToString()) + 1;
                        ht[strPackCode] = size;
                        if (size > 5)
                            if (!arList.Contains(strPackCode))
                                arList.Add(strPackCode);
                    }
                }
            }
            catch (Exception)
            {
            }

            return arList;
        }

        /// <summary>
        ///     返回最近格口差值
        /// </summary>
        /// <param name="strSlots"></param>
        /// <param name="strDrp"></param>
        /// <returns></returns>
        private int getSubNearSlot(string strSlots, string strDrp)
        {
            // Returns the smallest absolute difference between the dropped slot and any listed
            // slot, starting from 1000. For "12,30" and "13" the differences are 1 and 17, so the
            // result is 1. A null list, or a value that fails to convert, stops the loop with the
            // minimum reached so far, which can still be 1000.
            var iSubMin = 1000;
            try
            {
                var splits = strSlots.Split(',');
                foreach (var split in splits)
                {
                    var iSub = Convert.ToInt32(split) - Convert.ToInt32(strDrp);
                    if (Math.Abs(iSub) < iSubMin)
                        iSubMin = Math.Abs(iSub);
                }
            }
            catch (Exception)
            {
            }
            return iSubMin;
        }

        /// <summary>
        ///     获取飘格原因
        /// </summary>
        /// <param name="strWrongSlot"></param>
        /// <param name="strDropSlot"></param>
        /// <param name="reason"></param>
        private void getReason(string strWrongSlot, string strDropSlot, out string reason)
        {
            // Distance 1 gives the drift reason, 0 gives the segment-code reason, and any other
            // distance gives the feeding reason. That includes the 1000 returned when nothing
            // converts.
            reason = "";
            try
            {
                var iSubMin = getSubNearSlot(strWrongSlot, strDropSlot);
                if (Math.Abs(iSubMin) == 1)
                    reason = "飘格";

                else if (Math.Abs(iSubMin) == 0)
                    reason = "段码信息错误";

                else
                    reason = "供件不规范";
            }
            catch (Exception e)
            {
                reason = "异常" + e.ToString();
            }
        }

        /// <summary>
        ///     判断格口列表是否包含格口
        /// </summary>
        /// <param name="strSlots"></param>
        /// <param name="strDropSlot"></param>
        /// <returns></returns>
        private bool isSlotsContainDropSlot(string strSlots, string strDropSlot)
        {
            // Compares comma-separated tokens exactly, with no trimming, so "3" is not found in
            // "13,23" or in "1, 3". A null list returns false because the exception is caught.
            var bRet = false;
            try
            {
                var splits = strSlots.Split(',');
                if (splits.Contains(strDropSlot))
                    bRet = true;
            }
            catch (Exception)
            {
            }
            return bRet;
        }

        /// <summary>
        ///     打开xls文件并读取sheet1的数据
        /// </summary>
        /// <param name="strExcelPath"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public DataTable GetExcelTableByOleDB(string strExcelPath, string tableName)
        {
            // Returns null for a path whose extension is not one of the four spellings handled, or
            // when opening or reading fails. In both cases dtErrorReport keeps its previous table.
            OleDbConnection conn = null;
            try
            {
                var tableResult = new DataTable();
                var ds = new DataSet();
                var extensionName = System.IO.Path.GetExtension(strExcelPath);
                var fileName = System.IO.Path.GetFileName(strExcelPath);

                switch (extensionName)
                {
                    // .xls files use the Jet 4.0 provider and .xlsx files the ACE 12.0 provider.
                    // HDR=yes takes the first row as headers, and IMEX=1 reads mixed-type columns
                    // as text.
                    case ".xls":
                        conn =
                            new OleDbConnection(
                                "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + strExcelPath +
                                ";Extended Properties=\"Excel 8.0;HDR=yes;IMEX=1;\"");
                        break;
                    case ".XLS":
                        conn =
                            new OleDbConnection(
                                "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + strExcelPath +
                                ";Extended Properties=\"Excel 8.0;HDR=yes;IMEX=1;\"");
                        break;
                    case ".xlsx":
                        conn =
                            new OleDbConnection(
                                "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + strExcelPath +
                                ";Extended Properties=\"Excel 12.0;HDR=yes;IMEX=1;\"");
                        break;
                    case ".XLSX":
                        conn =
                            new OleDbConnection(
                                "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + strExcelPath +
                                ";Extended Properties=\"Excel 12.0;HDR=yes;IMEX=1;\"");
                        break;
                    default:
                        conn = null;
                        break;
                }

                if (conn == null) return null;

                conn.Open();
                var schemaTable = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                // Column 2 of the schema rows is TABLE_NAME, so this reads whichever sheet the
                // provider lists first.
                var sheetName = schemaTable.Rows[0][2].ToString().Trim(); //获取Excel的表名
                var strExcel = "select * from [" + sheetName + "] as tt_jt_error_report";
                var myCommand = new OleDbCommand(strExcel, conn);
                var oda = new OleDbDataAdapter(strExcel, conn);
                oda.Fill(ds, tableName);
                conn.Close();

                // Stored on the instance so GetCountByCondition and GetDataByPage work on this
                // sheet.
                dtErrorReport = ds.Tables[tableName];
                return dtErrorReport;
            }
            catch (Exception ex)
            {
                if (conn != null) conn.Close();
                Console.WriteLine(ex.Message + "\r\n" + ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        ///     获取查询的总数
        /// </summary>
        /// <param name="maps">参数</param>
        /// <param name="keywords">搜索关键字</param>
        /// <param name="ignoreKeys">忽略的</param>
        /// <returns></returns>
        public int GetCountByCondition(Dictionary<string, ParamBean> maps, string keywords, string condition,
            string[] ignoreKeys)
        {
            // Ignores every argument and counts all loaded rows, including those processDataTable
            // leaves unmatched.
            return dtErrorReport.Rows.Count;
        }

        /// <summary>
        ///     获取页面数据
        /// </summary>
        /// <param name="pageSize">每页大小</param>
        /// <param name="currentPage">当前页</param>
        /// <param name="count">总数</param>
        /// <param name="maps">参数</param>
        /// <param name="keywords">搜索关键字</param>
        /// <param name="ignoreKeys">忽略的</param>
        /// <returns></returns>
        public DbPageData GetDataByPage(int pageSize, int currentPage, int count, Dictionary<string, ParamBean> maps,
            string keyword, string[] ignoreKeys, string group = null, string having = null, bool isOrderDesc = false)
        {
            // Paging arguments are not applied. The page always reports size 500 and page 1, and
            // the whole sheet is processed on each call.
            dtExport.Clear();
            var pageData = new DbPageData(count, 500)
            {
                CurrentPage = 1
            };
            pageData.QueryDataTable = processDataTable(dtErrorReport);
            if (pageData.QueryDataTable != null)
                dtExport = pageData.QueryDataTable.Copy();
            return pageData;
        }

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
    }
}
