/*
 * Collects the tables and join relations that describe one query. Tables are added either as ready
 * TableInfo objects or built from a name, alias and field arrays, and each build returns its
 * TableInfo so it can be passed to addRelation. Relations keep references to those same objects,
 * so an alias changed later still shows up in the join text.
 */
using System.Collections.Generic;

namespace CalraNor.Common.Database.Bean
{
    public class TableBean
    {
        private List<TableInfo> tables;
        private List<TableRelation> relation;


        public TableBean()
        {
            tables = new List<TableInfo>();
            relation = new List<TableRelation>();
        }

        public void addDatabase(TableInfo info)
        {
            // No duplicate check; adding the same table twice lists it twice.
            tables.Add(info);
        }

        public void addRelation(TableInfo tableMaster, string masterKey, TableInfo tableDeputy, string deputyKey)
        {
            relation.Add(new TableRelation(tableMaster, masterKey, tableDeputy, deputyKey));
        }

        public List<TableInfo> Databases { get { return tables; } }

        public List<TableRelation> Relation { get { return relation; } }

        /// <summary>
        /// 添加表
        /// </summary>
        /// <param name="name">表的名字</param>
        /// <param name="alias">表的别名</param>
        /// <param name="fields">需要查询的字段数组</param>
        /// <param name="otherFields">其他需要查询的字段数组 ： 平均值，最大值，最小值，最新值 ..。</param>
        public TableInfo addDatabase(string name, string alias,string[] fields,string [] otherFields)
        {
            TableInfo tableInfo = new TableInfo();
            tableInfo.TableName = name;
            tableInfo.Alias = alias;
            tableInfo.Fields = fields;
            tableInfo.OtherFields = otherFields;
            tables.Add(tableInfo);
            return tableInfo;
        }

        

        public TableInfo addDatabase(string name,string alias,params string[] fields)
        {
            // OtherFields stays null on this path.
            return addDatabase(name, alias, fields,null);
        }

        public string getField(string field)
        {
            // For example, getField("temp") gives "temp as temp".
            return field + " as " + field;
        }

        public string getCountField(string field)
        {
            // The alias is always count, so getCountField("id") gives "count(id) as count".
            return "count(" + field + ") as count";
        }


    }
}
