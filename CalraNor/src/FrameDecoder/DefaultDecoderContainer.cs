/*
 * Stores decoders by name in a dictionary, which supports adding, looking up and removing by name.
 */
using System.Collections.Generic;

namespace CalraNor.FrameDecoder
{
    /// <summary>
    /// 默认解析器容器：按名称保存解析器
    /// </summary>
    public class DefaultDecoderContainer : IDecoderContainer
    {
        private Dictionary<string, IDecoder> decoders = new Dictionary<string, IDecoder>();

        /// <summary>
        /// 添加解析器，同名时后加的替换先加的
        /// </summary>
        public void AddDecoder(string decodeName, IDecoder decoder)
        {
            // The indexer replaces an existing entry instead of throwing like Add. A null name
            // throws.
            decoders[decodeName] = decoder;
        }

        /// <summary>
        /// 根据名称获取解析器，未注册时返回 null
        /// </summary>
        public IDecoder GetDecoder(string decoderName)
        {
            IDecoder decoder;
            decoders.TryGetValue(decoderName, out decoder);
            return decoder;
        }

        /// <summary>
        /// 删除解析器，返回被删除的解析器，未注册时返回 null
        /// </summary>
        public IDecoder RemoveDecoder(string decoderName)
        {
            IDecoder decoder = GetDecoder(decoderName);
            // Removing an absent name does nothing, so the method returns null without an
            // exception.
            decoders.Remove(decoderName);
            return decoder;
        }
    }
}
