/*
 * Turns a MeasureInfo XML node into a DataMeasureInfo by copying its optional msg and connId
 * attributes. It logs the pair and passes the object to XmlMsgDispather, which raises
 * OnXmlMessageEvent for any subscribers. A null node is logged and returns -1.
 */
using CalraNor.Common.Log;
using CalraNor.Services.Datas;
using System;
using System.Xml;

namespace CalraNor.Services.ResponseParsers
{
    public class ParserMeasureInfo : IResponseParser
    {
        /// <summary>
        /// 名称
        /// </summary>
        private const String name = "MeasureInfo";
        /// <summary>
        /// 属性名，表示数据体
        /// </summary>
        public const String ATTR_NAME_MESSAGE = "msg";
        /// <summary>
        /// 属性名，表示连接ID
        /// </summary>
        public const String ATTR_NAME_CONNID = "connId";

        /// <summary>
        /// 解析数据，构建数据对象和容器，触发事件
        /// </summary>
        /// <param name="rootNode"></param>
        /// <returns></returns>
        public int DoParse(XmlNode rootNode)
        {
            int retValue = -1;
            //判断根结点是否合理
            if (rootNode == null)
            {
                Logger.LogError("IResponseParser.DoParse", "获取一个NULL的Xml节点");
                // Only a null node takes this -1 path.
                return retValue;
            }

            try
            {
                //构造数据对象
                DataMeasureInfo data = new DataMeasureInfo();

                //获取结点的属性值
                XmlAttribute attriMessage = rootNode.Attributes[ATTR_NAME_MESSAGE];
                // A missing attribute yields null from the indexer, so Message stays at its
                // default. If rootNode.Attributes is null, the access throws, and the catch below
                // logs it.
                if (attriMessage != null)
                {
                    data.Message = attriMessage.Value;
                }

                XmlAttribute attriConnId = rootNode.Attributes[ATTR_NAME_CONNID];
                if (attriConnId != null)
                {
                    data.ConnId = attriConnId.Value;
                }

                // Missing values appear blank in this log line, because concatenating a null
                // string adds nothing.
                Logger.LogInfo(null, "MeasureInfo <Msg : " + data.Message + " , ConnId : " + data.ConnId + ">");
                //触发事件
                XmlMsgDispather.TriggerXmlMessageEvent(this, data);

                retValue = 0;
            }
            catch (Exception ex)
            {
                Logger.LogError("IResponseParser.DoParse", ex.Message);
            }

            return 0;
        }

        /// <summary>
        /// 解析器名称
        /// </summary>
        public static String NAME { get { return name; } }
    }
}
