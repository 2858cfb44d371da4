/*
 * An event argument carrying one parsed XML data object; XmlMsgDispather sets XmlData before it
 * raises OnXmlMessageEvent.
 */
using CalraNor.Services.Datas;
using System;

namespace CalraNor.Services.EventsArgs
{
    /// <summary>
    /// 接收到XML数据事件处理参数类
    /// </summary>
    public class EargsXmlMessage : System.EventArgs
    {
        /// <summary>
        /// XML数据
        /// </summary>
        private IXmlData xmlData;

        /// <summary>
        /// 获取和设置XMl数据
        /// </summary>
        public IXmlData XmlData
        {
            get { return xmlData; }
            set { xmlData = value; }
        }
    }
}
