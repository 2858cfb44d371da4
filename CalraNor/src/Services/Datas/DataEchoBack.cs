/*
 * IXmlData payload that carries a message text and a connection id; getName returns the constant
 * "EchoBack".
 */
namespace CalraNor.Services.Datas
{
    public class DataEchoBack : IXmlData
    {
        public const string NAME = "EchoBack";

        public string Message { get; set; }

        public string ConnId { get; set; }

        public string getName()
        {
            return NAME;
        }
    }
}
