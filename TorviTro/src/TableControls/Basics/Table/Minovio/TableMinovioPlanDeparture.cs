/*
 * Describes the departure plan table and builds its panel. Init defines seven data columns,
 * including a DateTime column, plus an Actions column. It then hands them with
 * DaoMinovioPlanDeparture.Instance to a new PanelControl. The shared object comes from Instance,
 * its constructor runs Init, and the host reads the panel and registration key through the two
 * overrides.
 */
using Newtonsoft.Json.Linq;
using TorviTro.Views.TableControls.Basics.Dao.Minovio;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Eargs;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Tables;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace TorviTro.Views.TableControls.Basics.Table.Minovio
{
    /**
     * <summary>以uniqueId为唯一标识的表格容器子类,用于出港方案</summary>
     */
    class TableMinovioPlanDeparture : BaseTable
    {
        /**
         * 表格的名字,注册时要用
         */
        public const String PANEL_NAME = "MinovioPlanDeparture";

        /**
         * 内部控件对象
         */
        private PanelControl control;

        /**
         * 表格字段类型列表
         */
        private Dictionary<String, TableParams> fields; // 字段参数列表

        /**
         * 实例
         */
        private static TableMinovioPlanDeparture instance = null;

        /**
         * 获取实例
         * 
         * <returns>返回实例</returns>
         */
        public static TableMinovioPlanDeparture Instance
        {
            get
            {
                // Only the first read builds the object. After that, all readers share one control
                // and one column dictionary.
                if (instance == null)
                {
                    instance = new TableMinovioPlanDeparture();
                }
                return instance;
            }
        }

        /**
         * <summary>构造方法</summary>
         */
        public TableMinovioPlanDeparture() : base()
        {
            // Building the columns and control in the constructor keeps GetUserControl from
            // returning null.
            Init();
        }

        /**
         * 初始化字段列表和表格控件
         */
        public override void Init()
        {
            // 字段参数列表
            fields = new Dictionary<String, TableParams>();
            fields.Add("id", new TableParams("id", "信息ID", true, false, false));
            // Code1 and Code2 use the long form with the number 2. slotId and the station columns
            // below use the short form.
            fields.Add("Code1", new TableParams("Code1", "1段码", false, true, true, true, 2));
            fields.Add("Code2", new TableParams("Code2", "2段码", false, true, true, true, 2));
            fields.Add("slotId", new TableParams("slotId", "格口", false, true));
            // The keys nextstaname and nextstacode also appear in the arrival table but carry
            // different header text here. The key is what links a column to its data, and the
            // label is separate.
            fields.Add("nextstaname", new TableParams("nextstaname", "集包网点", false, true));
            fields.Add("nextstacode", new TableParams("nextstacode", "集包网点编码", false, true));
            // lastUpdateDate is the one column here typed ColumnType.DateTime. Its first flag is
            // true, like id, while the other data columns pass false.
            fields.Add("lastUpdateDate", new TableParams("lastUpdateDate", "记录时间", true, true, false, true, 1, ColumnType.DateTime));

            // Same Actions column as the other editable tables: update and delete buttons from
            // BaseTable, typed CommandStrNoParam.
            fields.Add("Actions", new TableParams("Actions", "操作", GetUpdateAndDeleteButton(), true, 1, ColumnType.CommandStrNoParam));

            // 创建控件
            control = new PanelControl();
            // The trailing values match the arrival table, so this panel has the same multi-line,
            // add and refresh settings.
            control.Init("出港方案", this, DaoMinovioPlanDeparture.Instance, fields, 25,
                        1, // 是否多行显示
                        1, // 是否支持添加 0 不支持 1 支持
                        true); // 是否可刷新 
        }

        /**
         * 获取表格控件
         * <returns>控件对象</returns>
         */
        public override UserControl GetUserControl()
        {
            return control;
        }

        /**
         * 获取面板名称,用于注册在面板管理单子
         *
         * <returns>返回面板名称字符串</returns>
         */
        public override string GetPanelName()
        {
            return PANEL_NAME;
        }

        /**
         * 执行刷新操作
         */
        public override void DoRefresh()
        {
        }
    }
}
