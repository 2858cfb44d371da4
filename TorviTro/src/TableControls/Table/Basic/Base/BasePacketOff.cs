/*
 * Base of the drop-off record tables. Its constructor fills TrashTypes with error codes and their
 * names: the two fixed entries first, then each type from DaoTrashSlot. Derived tables use Fields
 * and control for their columns and their control panel.
 */
using CalraNor.Common.Log;
using CalraNor.Views.Common.Beans;
using CalraNor.Views.Eargs;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Tables;
using System;
using System.Collections.Generic;
using System.Data;
using TorviTro.Views.TableControls.Basics.Dao;

namespace TorviTro.Views.TableControls.Table.Basic.Base
{
    /// <summary>
    /// 落格记录表格的父类: 列集合, 表格控件, 以及错误代码列的收容类型列表
    /// </summary>
    abstract class BasePacketOff : BaseTable
    {
        protected Dictionary<string, TableParams> Fields;

        protected PanelControl control;

        /// <summary>
        /// 错误代码 -> 收容类型名称 (tt_trash_slots 的 typeId/typeName), 0 为成功
        /// </summary>
        protected Dictionary<string, ComboxItemBean> TrashTypes;

        protected BasePacketOff()
        {
            // Built in the constructor, so each new derived table reads DaoTrashSlot once.
            TrashTypes = GetTrashTypeList();
        }

        private Dictionary<string, ComboxItemBean> GetTrashTypeList()
        {
            Dictionary<string, ComboxItemBean> lists = new Dictionary<string, ComboxItemBean>();
            // The empty key ("全部") and "0" ("成功") are added first. Because later keys are only
            // added when absent, rows with typeId "" or "0" never replace these two.
            lists.Add("", new ComboxItemBean("", "全部"));
            lists.Add("0", new ComboxItemBean("0", "成功"));
            try
            {
                DataTable table = DaoTrashSlot.Instance.GetAllData(null, null, null, null, null);
                if (table != null)
                {
                    foreach (DataRow row in table.Rows)
                    {
                        string typeId = row[DaoTrashSlot.COLUMN_TYPE_ID].ToString();
                        // A duplicate typeId keeps the first name read. For rows (3, 超重) and then
                        // (3, 其他), code 3 maps to 超重.
                        if (!lists.ContainsKey(typeId))
                        {
                            lists.Add(typeId, new ComboxItemBean(typeId, row[DaoTrashSlot.COLUMN_TYPE_NAME].ToString()));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On a read failure the error is logged and the entries gathered so far are kept,
                // at least the two fixed ones.
                Logger.LogError("BasePacketOff", "读取收容类型出错：" + ex.Message);
            }
            return lists;
        }
    }
}
