/*
 * Provides a process-wide helper for reading members out of Newtonsoft JObjects and for sending
 * UTF-8 text through the links held by JsonSocketFactory. The readers catch and log every
 * exception and fall back to "none" or null, so callers check the returned value instead of
 * handling errors. Sends go through JsonContentClient.SendJsonContent, which adds the four-byte
 * length prefix.
 */
using CalraNor.Common;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Log;
using CalraNor.JsonClient.Eargs;
using CalraNor.Views.Common;
using CalraNor.Views.Tables.Dao;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace CalraNor.JsonClient
{
    public class JsonContentTools
    {
        private static JsonContentTools instance;

        public static JsonContentTools Instance
        {
            get
            {
                // Created lazily on first access, with no locking.
                if (instance == null)
                {
                    instance = new JsonContentTools();
                }
                return instance;
            }
        }
        private JsonContentTools()
        {
        }

        public string GetElement(string elementName, JObject jsonObj)
        {
            // Returned when the member is missing or jsonObj is null, so a member whose text is
            // "none" cannot be told apart from a missing one.
            string strElement = "none";
            try
            {
                JToken jElement = jsonObj[elementName];
                if (jElement != null)
                {
                    strElement = jElement.ToString();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("JsonHandleTools.GetElement", "Catch an exception:" + ex.Message);
            }

            return strElement;
        }

        public JArray GetArrayElement(string elementName, JObject jsonObj)
        {
            JArray jArrElement = null;
            try
            {
                // The member is turned into text and parsed again. A missing member (null from the
                // indexer) or a non-array value throws, is logged, and yields null.
                jArrElement = JArray.Parse(jsonObj[elementName].ToString());
            }
            catch (Exception ex)
            {
                Logger.LogError("JsonHandleTools.GetArrayElement", "Catch an exception:" + ex.Message);
                jArrElement = null;
            }
            return jArrElement;
        }
        public JObject GetObjectElement(string elementName, JObject jsonObj)
        {
            JObject jObjElement = null;
            try
            {
                // Follows the same pattern as GetArrayElement: a missing member or a value that is
                // not an object yields null.
                jObjElement = JObject.Parse(jsonObj[elementName].ToString());
            }
            catch (Exception ex)
            {
                Logger.LogError("JsonHandleTools.GetObjectElement", "Catch an exception:" + ex.Message);
                jObjElement = null;
            }
            return jObjElement;
        }
        /// <summary>
        /// 发送至所有连接创建的连接
        /// </summary>
        /// <param name="message"></param>
        public void SendMessage(string message)
        {
            // Encoded once and reused for every client. A client that is not connected logs an
            // error and skips its send, and the loop continues.
            byte[] buff = Encoding.UTF8.GetBytes(message);
            Dictionary<String, JsonContentClient> clients = JsonSocketFactory.Instance.GetClients();

            foreach (JsonContentClient client in clients.Values)
            {
                client.SendJsonContent(buff);
            }
        }

        /// <summary>
        /// 发送消息至指定连接
        /// </summary>
        /// <param name="key"></param>
        /// <param name="message"></param>
        public void SendMessage(string key, string message)
        {
            byte[] buff = Encoding.UTF8.GetBytes(message);
            // Unknown keys are ignored without logging.
            JsonContentClient client = JsonSocketFactory.Instance.GetClient(key);
            if (client == null)
            {
                return;
            }

            client.SendJsonContent(buff);
        }

    }
}
