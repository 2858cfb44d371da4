using System.Text;
using CalraNor.JsonClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TorviTro.Bussiness
{
    /// <summary>
    /// 条码查询: sends BarcodeQuery to the sort server over the JSON links and formats its
    /// AckBarcodeQuery reply for the home page's search box.
    /// </summary>
    public class BarcodeQuery
    {
        private static BarcodeQuery instance = null;
        public static BarcodeQuery Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new BarcodeQuery();
                }
                return instance;
            }
        }

        private BarcodeQuery()
        {
        }

        /// <summary>
        /// 发送条码查询 {"ServiceName":"BarcodeQuery","barcode":"..."} 至所有连接
        /// </summary>
        public void SendBarcodeRequest(string barcode)
        {
            string content = "{ \"ServiceName\":\"BarcodeQuery\",\"barcode\":" + JsonConvert.ToString(barcode) + "}";
            JsonContentTools.Instance.SendMessage(content);
        }

        /// <summary>
        /// 条码查询回包: a failed Result gives its errorMsg, otherwise one "name：value" line for
        /// each field of the reply.
        /// </summary>
        public string getAckInfo(JObject ackBarcodeQuery)
        {
            JToken result = ackBarcodeQuery["Result"];
            if (result != null && result.ToString() != "success")
            {
                return "查询失败：" + JsonContentTools.Instance.GetElement("errorMsg", ackBarcodeQuery);
            }
            StringBuilder info = new StringBuilder();
            foreach (JProperty item in ackBarcodeQuery.Properties())
            {
                if (item.Name == "ServiceName" || item.Name == "Result")
                {
                    continue;
                }
                string value = item.Value.Type == JTokenType.String ? item.Value.ToString() : item.Value.ToString(Formatting.None);
                info.AppendLine(item.Name + "：" + value);
            }
            return info.ToString().TrimEnd();
        }
    }
}
