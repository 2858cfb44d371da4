/*
 * Reads and writes the slot status table through one lazily created instance and adds an audit
 * step to updates by id. DaoBase performs the update first. If at least one row changed, a message
 * is created naming the logged-in user and the time, with the submitted field map as JSON. The
 * user message panel then refreshes its unread count. updateTime is reported as the table's date
 * column.
 */
using Newtonsoft.Json;
using CalraNor.Views.Common.Beans;
using CalraNor.Views.Common.Factory;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Tables.Dao.Base;
using System;
using System.Collections.Generic;

namespace TorviTro.Views.TableControls.Dao.Basic
{
    /// <summary>
    /// 方便相关界面操作数据库
    /// 【格口状态表】
    /// </summary>
    class DaoSlotStatus : DaoBase
    {  
        #region 表名和列名
        private const string TableName = "SlotStatus";
        public const string ColumnSlot = "slot";
        public const string ColumnMode = "mode";
        public const string ColumnQty = "qty";
        public const string ColumnActQty = "actQty";
        public const string ColumnFirstPacketOffTime = "firstPacketOffTime";
        public const string ColumnIsLock = "isLock";
        public const string ColumnIsOpen = "isOpen";            
        public const string ColumnIsElectricFull = "isElectricFull";
        public const string ColumnUpdateTime = "updateTime";
        public const string ColumnLockMode = "lockMode";
        #endregion
                
        public override string[] GetDateColumn()
        {
            return new string[] { ColumnUpdateTime };
        }
                
        #region 单例
        private static DaoSlotStatus _instance;
        public static DaoSlotStatus Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DaoSlotStatus();
                }
                return _instance;
            }
        }
        #endregion
        /// <summary>
        /// maps holds the fields to write, and value is passed unchanged with it to the base
        /// update. The base's row count is returned as is, so callers see the same result as
        /// without the logging.
        /// </summary>
        public override int UpdateDataById(Dictionary<string, ParamBean> maps, string value)
        {
            int resultModified = base.UpdateDataById(maps, value);

            //增加操作日志
            if (resultModified > 0)
            {
                string userName = CalraNor.RenbeviaParams.Instance.User.GetLoginUserName();
                string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                string title = "用户" + userName + "于"+time+" 修改了格口配置";
                // The whole field map is serialized, so the message shows every value submitted in
                // this update.
                string content = userName + "于" + time + " 修改了格口配置\n内容："+JsonConvert.SerializeObject(maps);
                MessageFactory.createDefaultMessage(title, content, "1", "", userName);
                // Runs after the message is created, so the unread count is refreshed once the new
                // message exists.
                PanelMessageUser.Instance.DoRefreshNoReadCount();
            }

            return resultModified;
        }

        public override string GetTableName()
        {
            return TableName;
        }     
      
    }
}
