/*
 * Holds a string key and value pair, set by the constructor and changeable later.
 */
namespace CalraNor.Views.Common.Beans
{
    public class ComboxItemBean
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public ComboxItemBean(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
