/*
 * IXmlData payload that carries a message text and a connection id; getName returns the constant
 * "MeasureInfo".
 */
namespace CalraNor.Services.Datas
{
    public class DataMeasureInfo : IXmlData
    {
        public const string NAME = "MeasureInfo";

        public string Message { get; set; }

        public string ConnId { get; set; }

        public string getName()
        {
            return NAME;
        }
    }
}
