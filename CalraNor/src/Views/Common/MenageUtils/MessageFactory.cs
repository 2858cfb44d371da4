/*
 * Creates a message record and delivers it to users. createMessage inserts the message, finds the
 * roles configured for its type, then the users in those roles. It batch-inserts one message-user
 * row per user before refreshing the top menu's message display. Each lookup that comes back empty
 * ends the run quietly, and any exception is logged and swallowed, so callers get no result. The
 * two public helpers differ only in how the title, content and timestamp are formed.
 */
using log4net.Core;
using CalraNor.Common;
using CalraNor.Common.Database;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Log;
using CalraNor.Views.Tables.Dao;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CalraNor.Views.Common.MenageUtils
{
    public class MessageFactory
    {
        /// <summary>
        /// The generated message number is used again to find the inserted row and read its id for
        /// the user rows.
        /// </summary>
        private static void createMessage(string title, string content, string type, string url, string username, string date)
        {
            try
            {
                #region 新增消息
                Dictionary<string, ParamBean> dic_add = new Dictionary<string, ParamBean>();
                // M, then a 14-digit local timestamp, then a random number from 1000 to 9998,
                // since Next excludes its upper bound: 19 characters in all. Two messages created
                // in the same second differ only by that random part.
                string message_number = "M" + DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(1000, 9999);
                dic_add.Add("mes_number", new ParamBean(message_number));
                dic_add.Add("mes_title", new ParamBean(title));
                dic_add.Add("mes_content", new ParamBean(content));
                dic_add.Add("mes_type", new ParamBean(type));
                dic_add.Add("mes_url", new ParamBean(url));
                dic_add.Add("creator", new ParamBean(username));
                dic_add.Add("create_time", new ParamBean(date, 2));
                dic_add.Add("modify_time", new ParamBean(date, 2));
                int res = DaoMessage.Instance.AddNewDataInfo(dic_add);
                // Recipients are configured only when the insert reports at least one affected
                // row.
                if (res > 0)
                {
                    #endregion


                    #region 配置接收消息的用户
                    //根据消息的类型，读取给配置该类型消息的角色配置关系
                    #region
                    //根据消息类型查询角色
                    Dictionary<string, ParamBean> dic_search_role_message = new Dictionary<string, ParamBean>();
                    dic_search_role_message.Add("type_id", new ParamBean(type));
                    DataTable dt_roleMessage = DaoRoleMessageType.Instance.GetAllData(dic_search_role_message);
                    // A null role lookup returns before any user rows are written.
                    if (dt_roleMessage == null)
                    {
                        return;
                    }
                    List<string> list_role_result = new List<string>();
                    foreach (DataRow rRow in dt_roleMessage.Rows)
                    {
                        list_role_result.Add(rRow["role_id"].ToString());
                    }
                    if (list_role_result.Count < 1)
                    {
                        //没有角色关联此消息
                        return;
                    }
                    #endregion

                    #region 根据角色查询用户集合
                    dic_search_role_message.Clear();
                    // Queries role-user rows by the collected role ids.
                    dic_search_role_message.Add("role_id", new ParamBean(list_role_result, 3));
                    DataTable dt_roleUser = DaoRoleUser.Instance.GetAllData(dic_search_role_message);
                    if (dt_roleUser == null || dt_roleUser.Rows.Count < 1)
                    {
                        return;
                    }
                    dic_search_role_message.Clear();
                    dic_search_role_message.Add("mes_number", new ParamBean(message_number));
                    // Reads the inserted message back by its number; the id from its first row
                    // goes into every user row.
                    DataTable dt_message = DaoMessage.Instance.GetAllData(dic_search_role_message);
                    //根据角色的消息配置 更新消息配置表
                    List<Dictionary<string, ParamBean>> list_dic = new List<Dictionary<string, ParamBean>>();
                    foreach (DataRow dr in dt_roleUser.Rows)
                    {
                        Dictionary<string, ParamBean> dic = new Dictionary<string, ParamBean>();
                        dic.Add("user_id", new ParamBean(dr["user_id"]));
                        dic.Add("mes_id", new ParamBean(dt_message.Rows[0]["id"]));
                        dic.Add("mes_status", new ParamBean(ConstManage.CONST_VALUE_MESSAGE_STATUS_NOREAD));
                        // Each user row gets the current time, taken separately from the date
                        // given for the message itself.
                        dic.Add("create_time", new ParamBean(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                        list_dic.Add(dic);
                    }
                    DaoMessageUser.Instance.BatchAddData(list_dic, 500, 1000);
                    #endregion
                    #endregion
                    // Reached only when user rows were built, so the menu refresh is skipped when
                    // no role or user matches.
                    RenbeviaParams.Instance.AppMainWindow.MenuTop.InitUserMessage();
                }




            }
            catch (Exception e)
            {
                Logger.LogError("【create message error】：", e.Message);
                return;
            }
        }

        public static void createDefaultMessage(string title, string content, string type, string url, string username)
        {
            // Uses the current time in yyyy-MM-dd HH:mm:ss form for both the create and modify
            // time.
            createMessage(title, content, type, url, username, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        /// <summary>
        /// Builds the title from the username, the current time and the content, and leaves the
        /// message body empty.
        /// </summary>
        public static void createSimpleMessage(string username, string content, string type, string url)
        {
            string strNowTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string title = "用户" + username + "于" + strNowTime + " " + content;
            createMessage(title, "", type, url, username, strNowTime);
        }

    }
}
