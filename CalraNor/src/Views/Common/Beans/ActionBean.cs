/*
 * Holds an icon and a name, both strings set by the constructor and changeable later.
 */
namespace CalraNor.Views.Common.Beans
{
    public class ActionBean
    {
        public string Icon { get; set; }
        public string Name { get; set; }
        public ActionBean(string icon, string name)
        {
            Icon = icon;
            Name = name;
        }
    }
}
