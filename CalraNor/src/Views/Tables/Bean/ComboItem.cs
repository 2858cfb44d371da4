/*
 * Holds one option for a role selector: an id, a role name and whether it is selected.
 */
namespace CalraNor.Views.Tables.Bean
{
    public class ComboItem
    {

        public string id { get; set; }
        public string roleName { get; set; }
        public bool selected { get; set; }
    }
}
