/*
 * Wraps one filter value with an integer kind and an optional prefix. The int constants and the
 * TYPE enum share the same numbers, so Type can be compared against either. The one-argument
 * constructor defaults to TYPE_STRING, the equal-match case, and Prefix stays null unless the
 * three-argument constructor sets it.
 */
using System;

namespace CalraNor.Common.Database.Bean
{
    public class ParamBean
    {
        public const int TYPE_STRING = 0;
        public const int TYPE_ARRAY = 1;
        public const int TYPE_DATE = 2;

        public const int TYPE_LIST = 3;

        /// <summary>
        /// The filter cases of the MySQL helper: a value, a string[] or List&lt;string&gt; of values,
        /// a DateBean range.
        /// </summary>
        public enum TYPE
        {
            EQUAL = TYPE_STRING,
            INCLUDE = TYPE_ARRAY,
            LARGER_SMALLER = TYPE_DATE,
            EXCLUDE = TYPE_LIST
        }

        public const string DEPUTY = "deputy";
        public const string MASTER = "master"; 
        private object value;
        private int type;

        private string prefix;

        public object Value { get => value; set => this.value = value; }
        /// <summary>
        /// Type is a plain int, so values outside 0 to 3 are stored without any check.
        /// </summary>
        public int Type { get => type; set => type = value; }
        public string Prefix { get => prefix; set => prefix = value; }
        

        public ParamBean(object value)
        {
            this.value = value;
            this.type = TYPE_STRING;
        }

        public ParamBean(object value, int type)
        {
            this.value = value;
            this.type = type;
        }

        public ParamBean(object value, int type,string prefix)
        {
            this.value = value;
            this.type = type;
            this.prefix = prefix;
        }
    }
}
