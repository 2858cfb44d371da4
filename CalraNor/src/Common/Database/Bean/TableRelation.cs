/*
 * Pairs a master table column with a deputy table column and renders them as an equality condition
 * qualified by table alias.
 */
namespace CalraNor.Common.Database.Bean
{
    public class TableRelation
    {
        private TableInfo tableMaster;
        private string masterKey;

        private TableInfo tableDeputy;
        private string deputyKey;

        public TableRelation(TableInfo databaseMaster,string masterKey,TableInfo databaseDeputy, string deputyKey)
        {
            this.tableMaster = databaseMaster;
            this.masterKey = masterKey;
            this.tableDeputy = databaseDeputy;
            this.deputyKey = deputyKey;
        }

        public string getRelation()
        {
            // With aliases a and b and keys id and aid, this gives " a.id = b.aid ", padded with
            // spaces for direct concatenation.
            return " " + tableMaster.Alias + "." + masterKey + " = " + tableDeputy.Alias + "." + deputyKey + " ";
        }
    }
}
