/*
 * Creates one shared instance on first access and offers two helpers that read a named property
 * from a Json.NET object, returning its text or re-parsing it as an array, logging and absorbing
 * any exception.
 */
using System;
using CalraNor.Common.Log;
using Newtonsoft.Json.Linq;

namespace CalraNor.NetClient
{
    public class ConnContentTools
    {
        private static ConnContentTools instance;
        public static ConnContentTools Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ConnContentTools();
                }
                return instance;
            }
        }

        private ConnContentTools() { }

        public string GetElement(string elementName,JObject jsonObj)
        {
            // Stays "none" when the property is absent or the lookup throws, for example on a null
            // jsonObj.
            string value = "none";
            try
            {
                JToken token = jsonObj[elementName];
                if (token != null)
                {
                    value = token.ToString();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("JsonHandleTools.GetElement", "Catch an exception:" + ex.Message);
            }
            return value;
        }

        public JArray GetArrayElement(string elementName, JObject jsonObj)
        {
            JArray jsonArray = null;
            try
            {
                // A missing property yields a null token whose ToString throws, and a non-array
                // value fails parsing; both paths return null.
                jsonArray = JArray.Parse(jsonObj[elementName].ToString());
            }
            catch (Exception ex)
            {
                Logger.LogError("JsonHandleTools.GetElement", "Catch an exception:" + ex.Message);
                jsonArray = null;
            }
            return jsonArray;
        }
    }
}
