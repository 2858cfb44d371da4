/*
 * Declares one method, getName, that every XML data object must supply.
 */
namespace CalraNor.Services
{
    public interface IXmlData
    {
        string getName();
    }
}
