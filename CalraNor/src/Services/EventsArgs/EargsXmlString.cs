using System;

namespace CalraNor.Services.EventsArgs
{
    /// <summary>
    /// 接收Xml数据字符串事件处理参数类
    /// </summary>
    public class EargsXmlString : System.EventArgs
    {
        /// <summary>
        /// XML字符串
        /// </summary>
        private string xmlStr;

        /// <summary>
        /// 获取和设置Xml字符串
        /// </summary>
        public string XmlStr
        {
            get { return xmlStr; }
            // Holds the XML text as received; the setter accepts any value, including null.
            set { xmlStr = value; }
        }

    }
}
