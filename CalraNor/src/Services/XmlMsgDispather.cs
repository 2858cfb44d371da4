/*
 * A static relay that the XML parsers call after building their data. It wraps the data in
 * EargsXmlMessage and raises OnXmlMessageEvent.
 */
using CalraNor.Common;
using CalraNor.Services.EventsArgs;
using System;

namespace CalraNor.Services
{
    public class XmlMsgDispather
    {
        //定义一个事件处理参数
        public static event EventHandler<EargsXmlMessage> OnXmlMessageEvent;

        public static void TriggerXmlMessageEvent(object sender, IXmlData xmlData)
        {
            //如果为空,我们就直接返回
            if (xmlData == null)
            {
                // Null data raises no event.
                return;
            }
            // Args are created only when a subscriber exists.
            if (OnXmlMessageEvent != null)
            {
                EargsXmlMessage args = new EargsXmlMessage();
                args.XmlData = xmlData;

                EventHandlerTrigger.TriggerEvent(OnXmlMessageEvent, sender, args);
            }
        }
    }
}
