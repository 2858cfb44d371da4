/*
 * Describes one query table by name, alias, selected fields and optional other fields;
 * TableRelation reads only Alias when it builds join text.
 */
namespace CalraNor.Common.Database.Bean
{
    public class TableInfo
    {
        private string tableName;
        private string alias;
        private string[] fields;
        private string[] otherFields;

        public string TableName { get => tableName; set => tableName = value; }
        public string Alias { get => alias; set => alias = value; }
        public string[] Fields { get => fields; set => fields = value; }
        public string[] OtherFields { get => otherFields; set => otherFields = value; }
    }
}
