namespace CalraNor.FrameDecoder
{
    /// <summary>
    /// Decoders are stored by name, and the name passed in is what the connection config's
    /// ParserName must match.
    /// </summary>
    public interface IDecoderContainer
    {
        /// <summary>
        /// 添加解析器
        /// </summary>
        /// <param name="decodeName">协议名称</param>
        /// <param name="decoder">协议解析器</param>
        void AddDecoder(string decodeName, IDecoder decoder);

        /// <summary>
        /// 根据协议名称获取协议解析器
        /// </summary>
        /// <param name="decodeName"></param>
        /// <returns></returns>
        IDecoder GetDecoder(string decoderName);

        /// <summary>
        /// 删除解析器
        /// </summary>
        /// <param name="decodeName"></param>
        /// <returns></returns>
        IDecoder RemoveDecoder(string decoderName);
    }
}
