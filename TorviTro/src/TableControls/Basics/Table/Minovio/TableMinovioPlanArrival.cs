/*
 * Describes the arrival plan table and builds its panel. Init lists eight data columns plus an
 * Actions column, then hands that dictionary and DaoMinovioPlanArrival.Instance to a new
 * PanelControl. Instance creates one shared object on first read, and its constructor runs Init.
 * The host gets the panel from GetUserControl and its registration key from GetPanelName.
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
     * <summary>以uniqueId为唯一标识的表格容器子类,用于到港方案</summary>
     */
    class TableMinovioPlanArrival : BaseTable
    {
        /**
         * 表格的名字,注册时要用
         */
        public const String PANEL_NAME = "MinovioPlanArrival";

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
        private static TableMinovioPlanArrival instance = null;

        /**
         * 获取实例
         * 
         * <returns>返回实例</returns>
         */
        public static TableMinovioPlanArrival Instance
        {
            get
            {
                // A null instance means no read has happened yet. The object built here then
                // serves every later read.
                if (instance == null)
                {
                    instance = new TableMinovioPlanArrival();
                }
                return instance;
            }
        }

        /**
         * <summary>构造方法</summary>
         */
        public TableMinovioPlanArrival() : base()
        {
            // Init is called from the constructor, so fields and control are set before a caller
            // can reach the object.
            Init();
        }

        /**
         * 初始化字段列表和表格控件
         */
        public override void Init()
        {
            // 字段参数列表
            fields = new Dictionary<String, TableParams>();
            // Every column after id here uses the short five-argument form with the same two
            // flags. The longer forms in the other tables add further flags, a number and a
            // ColumnType.
            fields.Add("id", new TableParams("id", "信息ID", true, false, false));
            fields.Add("slotId", new TableParams("slotId", "格口", false, true));
            fields.Add("Code1", new TableParams("Code1", "一段码", false, true));
            fields.Add("Code2", new TableParams("Code2", "二段码", false, true));
            fields.Add("Code3", new TableParams("Code3", "三段码", false, true));
            fields.Add("nextstaname", new TableParams("nextstaname", "下一站名称", false, true));
            fields.Add("nextstacode", new TableParams("nextstacode", "下一站编码", false, true));
            fields.Add("pdaCheckCode", new TableParams("pdaCheckCode", "集散码", false, true));

            // The Actions column takes its content from GetUpdateAndDeleteButton on BaseTable and
            // is typed CommandStrNoParam, while the columns above pass no ColumnType.
            fields.Add("Actions", new TableParams("Actions", "操作", GetUpdateAndDeleteButton(), true, 1, ColumnType.CommandStrNoParam));

            // 创建控件
            control = new PanelControl();
            // The panel receives the DAO, the column dictionary, the number 25 and the three flags
            // named by the trailing comments. Every table in this folder passes the same 25.
            control.Init("到港方案", this, DaoMinovioPlanArrival.Instance, fields, 25,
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
            // A second Init call would swap this control for a new one, so callers should fetch it
            // again rather than keep an old reference.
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
