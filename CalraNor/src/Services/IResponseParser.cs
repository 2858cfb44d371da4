using System.Xml;

namespace CalraNor.Services
{
    /// <summary>
    /// 解析器的注册
    /// </summary>
    public interface IResponseParser
    {
        /// <summary>
        /// 解析xml文件中的Response类型
        /// </summary>
        /// <param name="rootNode"></param>
        int DoParse(XmlNode rootNode);
    }
}
