/*
 * Holds a name and title plus two flags. The two-argument constructor defaults NormalAction to
 * true and OnlyPanel to false; the four-argument one sets both flags explicitly.
 */
namespace CalraNor.Views.Common.Beans
{
    public class RecordBean
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public bool NormalAction { get; set; }
        public bool OnlyPanel { get; set; }
        public RecordBean(string name, string title)
        {
            Name = name;
            Title = title;
            NormalAction = true;
            OnlyPanel = false;
        }
        public RecordBean(string name, string title,bool isNormal, bool onlyPanel)
        {
            Name = name;
            Title = title;
            NormalAction = isNormal;
            OnlyPanel = onlyPanel;
        }
    }
}
