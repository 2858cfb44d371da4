/*
 * Defines parameter type codes, value codes and column type names, and seeds the constants table.
 * Each value code is its type code followed by Util.formatZero of the item digit with width 3, so
 * the codes of one type share a prefix. AddData fills an in-memory row list through CreateData and
 * CreateDefaultData. It then removes existing rows through DaoConst and batch-inserts the list.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Utils;
using CalraNor.Views.Tables.Dao;
using System.Collections.Generic;
using System.Windows;

namespace CalraNor.Views.Common
{
    public class ConstManage
    {

        #region 常量声明

        /// <summary>
        /// Type codes; each one is the type_code of two seeded rows and the prefix of its two
        /// CONST_VALUE_* codes.
        /// </summary>
        public const string CONST_SEX = "1002";

        public const string CONST_STATUS = "1003";

        public const string CONST_MESSAGE_STATUS = "1004";

        public const string CONST_IS_EDIT = "1005";

        public const string CONST_LINK_TYPE = "1006";

        public const string CONST_USER_STATUS = "1007";

        public const string CONST_CONN_ALWAYS = "1008";

        /// <summary>
        /// Column types of the tables the DAOs create (the helpers' CreateTable maps them).
        /// </summary>
        public const string CONST_DATA_TYPE_INT = "int";

        public const string CONST_DATA_TYPE_BIGINT = "bigint";

        public const string CONST_DATA_TYPE_VARCHAR = "varchar";

        public const string CONST_DATA_TYPE_DATETIME = "datetime";

        public const string CONST_DATA_TYPE_TEXT = "text";

        /// <summary>
        /// Built at type initialization from the const type codes above; e.g. the man code begins
        /// with "1002" and ends with whatever Util.formatZero("0", 3) returns.
        /// </summary>
        public static string CONST_VALUE_SEX_MAN = CONST_SEX + Util.formatZero("0", 3);

        public static string CONST_VALUE_SEX_WOMAN = CONST_SEX + Util.formatZero("1", 3);

        public static string CONST_VALUE_STATUS_INVALID = CONST_STATUS + Util.formatZero("0", 3);

        public static string CONST_VALUE_STATUS_VALID = CONST_STATUS + Util.formatZero("1", 3);

        public static string CONST_VALUE_MESSAGE_STATUS_NOREAD = CONST_MESSAGE_STATUS + Util.formatZero("0", 3);

        public static string CONST_VALUE_MESSAGE_STATUS_READ = CONST_MESSAGE_STATUS + Util.formatZero("1", 3);

        public static string CONST_VALUE_IS_EDIT_NO = CONST_IS_EDIT + Util.formatZero("0", 3);

        public static string CONST_VALUE_IS_EDIT_YES = CONST_IS_EDIT + Util.formatZero("1", 3);

        public static string CONST_VALUE_LINK_TYPE_CLIENT = CONST_LINK_TYPE + Util.formatZero("0", 3);

        public static string CONST_VALUE_LINK_TYPE_SERVER = CONST_LINK_TYPE + Util.formatZero("1", 3);

        public static string CONST_VALUE_USER_STATUS_INVALID = CONST_USER_STATUS + Util.formatZero("0", 3);

        public static string CONST_VALUE_USER_STATUS_VALID = CONST_USER_STATUS + Util.formatZero("1", 3);

        public static string CONST_VALUE_CONN_ALWAYS_NO = CONST_CONN_ALWAYS + Util.formatZero("0", 3);

        public static string CONST_VALUE_CONN_ALWAYS_YES = CONST_CONN_ALWAYS + Util.formatZero("1", 3);


        #endregion

        /// <summary>
        /// Rows waiting for insertion, one dictionary per constant keyed by column name; CreateData
        /// fills it and BatchAddData receives it whole.
        /// </summary>
        private List<Dictionary<string, ParamBean>> list;

        public ConstManage()
        {
            list = new List<Dictionary<string, ParamBean>>();
        }


        /// <summary>
        /// Appends one row with show_order fixed at 1, const_memo copying constName, and is_valid
        /// set to the valid status code, so every seeded row, including the entries named invalid,
        /// is itself marked valid.
        /// </summary>
        private void CreateDefaultData(string typeCode,string typeDesc,string constCode,string constName)
        {
            var date = new Dictionary<string, ParamBean>();
            date.Add("type_code", new ParamBean(typeCode));
            date.Add("type_desc", new ParamBean(typeDesc));
            date.Add("const_code", new ParamBean(constCode));
            date.Add("const_name", new ParamBean(constName));
            date.Add("show_order", new ParamBean(1));
            date.Add("const_memo", new ParamBean(constName));
            date.Add("is_valid", new ParamBean(CONST_VALUE_STATUS_VALID));
            list.Add(date);
        }

        /// <summary>
        /// 创建数据
        /// </summary>
        private void CreateData()
        {
            //性别
            CreateDefaultData(CONST_SEX,"性别", CONST_VALUE_SEX_MAN, "男");
            CreateDefaultData(CONST_SEX,"性别", CONST_VALUE_SEX_WOMAN, "女");

            //状态
            CreateDefaultData(CONST_STATUS, "状态", CONST_VALUE_STATUS_INVALID, "无效");
            CreateDefaultData(CONST_STATUS, "状态", CONST_VALUE_STATUS_VALID, "有效");

            //消息状态
            CreateDefaultData(CONST_MESSAGE_STATUS, "消息状态", CONST_VALUE_MESSAGE_STATUS_NOREAD, "未读");
            CreateDefaultData(CONST_MESSAGE_STATUS, "消息状态", CONST_VALUE_MESSAGE_STATUS_READ, "已读");

            //可否编辑
            CreateDefaultData(CONST_IS_EDIT, "可否编辑", CONST_VALUE_IS_EDIT_NO, "不可编辑");
            CreateDefaultData(CONST_IS_EDIT, "可否编辑", CONST_VALUE_IS_EDIT_YES, "可编辑");

            //连接类型
            CreateDefaultData(CONST_LINK_TYPE, "连接类型", CONST_VALUE_LINK_TYPE_CLIENT, "客户端");
            CreateDefaultData(CONST_LINK_TYPE, "连接类型", CONST_VALUE_LINK_TYPE_SERVER, "服务端");

            //用户状态
            CreateDefaultData(CONST_USER_STATUS, "用户状态", CONST_VALUE_USER_STATUS_INVALID, "无效");
            CreateDefaultData(CONST_USER_STATUS, "用户状态", CONST_VALUE_USER_STATUS_VALID, "有效");

            //连接方式
            CreateDefaultData(CONST_CONN_ALWAYS, "连接方式", CONST_VALUE_CONN_ALWAYS_NO, "手动");
            CreateDefaultData(CONST_CONN_ALWAYS, "连接方式", CONST_VALUE_CONN_ALWAYS_YES, "自动");


        }

        /// <summary>
        /// 增加数据
        /// </summary>
        public void AddData()
        {
            // CreateData appends to list without clearing it, so each AddData call on the same
            // instance adds the fourteen rows again to what is sent.
            CreateData();
            // The condition string matches every row whose type_code isn't 1001; the seeded types
            // are 1002 to 1008, so it covers the rows this class inserts.
            DaoConst.Instance.DeleteDataInfoByCondition(null, "type_code!='1001'", null, null, null);
            // Sends the whole accumulated list, all fourteen rows on a first call, after the
            // delete has run.
            DaoConst.Instance.BatchAddData(list, 500, 1000);
        }

    }
}
