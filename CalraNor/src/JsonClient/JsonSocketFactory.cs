/*
 * Holds every client link under its link key, together with the message handlers attached to them.
 * Init rebuilds the links from the valid client-type rows of the link table, creating a
 * JsonContentClient per row, and each client starts connecting as it is constructed. Handlers are
 * recorded in two places: allClientsEvents for handlers meant for every link, and
 * jsonMessageEvents per key. Both survive ShutDown and RemoveClient, so a link created again under
 * a known key gets its handlers back.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Log;
using CalraNor.JsonClient.Eargs;
using CalraNor.Views.Common;
using CalraNor.Views.Tables.Dao;
using System;
using System.Collections.Generic;
using System.Data;

namespace CalraNor.JsonClient
{
    public class JsonSocketFactory
    {
        private static JsonSocketFactory instance;

        public static JsonSocketFactory Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new JsonSocketFactory();
                }
                return instance;
            }
        }

        private Dictionary<string, JsonContentClient> clients = null;
        /// <summary>
        /// Handlers per link key, kept after the link is removed; CreateClient reads it to
        /// re-attach them.
        /// </summary>
        private Dictionary<string, List<EventHandler<EargsJsonMessage>>> jsonMessageEvents = null;
        /// <summary>
        /// Handlers added for every link: attached to links created later too.
        /// </summary>
        private List<EventHandler<EargsJsonMessage>> allClientsEvents = new List<EventHandler<EargsJsonMessage>>();

        private JsonSocketFactory()
        {
            clients = new Dictionary<string, JsonContentClient>();
            jsonMessageEvents = new Dictionary<string, List<EventHandler<EargsJsonMessage>>>();
        }

        /// <summary>
        /// 创建一个客户端连接
        /// </summary>
        /// <param name="key"></param>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public JsonContentClient CreateClient(string key, string ip, int port, string connAlways)
        {
            // A key already in use returns null and leaves the existing link untouched, so in Init
            // a repeated link_key row creates nothing.
            if (clients.ContainsKey(key))
            {
                return null;
            }
            JsonContentClient client = new JsonContentClient(ip, port, connAlways);
            if (jsonMessageEvents.ContainsKey(key))
            {
                foreach (EventHandler<EargsJsonMessage> handler in jsonMessageEvents[key])
                {
                    client.OnJsonMessageEvent += handler;
                }
            }
            foreach (EventHandler<EargsJsonMessage> handler in allClientsEvents)
            {
                // Handlers added through AddHandler(handler) also sit in the per-key list of every
                // key that existed at that time, so this check keeps such a handler from being
                // attached twice to a recreated link.
                if (!jsonMessageEvents.ContainsKey(key) || !jsonMessageEvents[key].Contains(handler))
                {
                    client.OnJsonMessageEvent += handler;
                }
            }
            this.clients.Add(key, client);
            return client;
        }

        public Dictionary<string, JsonContentClient> GetClients()
        {
            return clients;
        }

        public JsonContentClient GetClient(string key)
        {
            if (clients.ContainsKey(key))
            {
                return clients[key];
            }
            return null;
        }

        /// <summary>
        /// 关闭指定客户端连接
        /// </summary>
        /// <param name="key"></param>
        public void RemoveClient(string key)
        {
            if (clients.ContainsKey(key))
            {
                clients[key].ShutDown();
                clients.Remove(key);
            }
        }

        /// <summary>
        /// 根据配置文件创建客户端连接
        /// </summary>
        public void Init()
        {
            // Closes and drops all current links first, so calling Init again reloads the
            // configuration instead of adding to it.
            this.ShutDown();

            Dictionary<string, ParamBean> where = new Dictionary<string, ParamBean>();
            where.Add("is_valid", new ParamBean(ConstManage.CONST_VALUE_STATUS_VALID));
            where.Add("is_server", new ParamBean(ConstManage.CONST_VALUE_LINK_TYPE_CLIENT));
            DataTable linkDatas = DaoLink.Instance.GetAllData(where, null, null, null, null, false);
            if (linkDatas == null || linkDatas.Rows.Count < 1)
            {
                return;
            }

            foreach (DataRow dr in linkDatas.Rows)
            {
                string ip = dr["link_ip"].ToString();
                // int.Parse throws on a non-numeric port and nothing here catches it, so one bad
                // row stops Init, leaving the links for earlier rows already created.
                int port = int.Parse(dr["link_port"].ToString());
                string connAlways = dr["conn_always"].ToString();
                string linkKey = dr["link_key"].ToString();
                this.CreateClient(linkKey, ip, port, connAlways);
            }
        }

        public void ShutDown()
        {
            foreach (JsonContentClient client in clients.Values)
            {
                client.ShutDown();
            }
            // Only the links are dropped; the handler lists remain for links created later.
            this.clients.Clear();
            
        }

        private void AddJsonEventToMap(string key, EventHandler<EargsJsonMessage> handler)
        {
            // Requires key to be in clients, otherwise the indexer throws KeyNotFoundException;
            // both callers check or enumerate existing keys first.
            clients[key].OnJsonMessageEvent += handler;
            if (!jsonMessageEvents.ContainsKey(key))
            {
                jsonMessageEvents.Add(key, new List<EventHandler<EargsJsonMessage>>());
            }
            jsonMessageEvents[key].Add(handler);
        }
        /// <summary>
        /// 为所有连接添加事件响应方法
        /// </summary>
        /// <param name="handler"></param>
        public void AddHandler(EventHandler<EargsJsonMessage> handler)
        {
            // Recorded for links created later and attached right away to each existing link.
            allClientsEvents.Add(handler);
            foreach (String key in clients.Keys)
            {
                this.AddJsonEventToMap(key, handler);
            }
        }

        /// <summary>
        /// 为指定连接添加事件响应方法
        /// </summary>
        /// <param name="key"></param>
        /// <param name="handler"></param>
        public void AddHandler(string key, EventHandler<EargsJsonMessage> handler)
        {
            // Unknown keys are ignored, so a handler can only be bound to a link that currently
            // exists.
            if (!clients.ContainsKey(key))
            {
                return;
            }
            this.AddJsonEventToMap(key, handler);
        }
    }
}
