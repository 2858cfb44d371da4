using CalraNor.Common.Database.Heper;
using CalraNor.Heper.Database;

namespace CalraNor.Common.Database
{
    /// <summary>
    /// The current database helper, as DbManager keeps it.
    /// </summary>
    public class DbHelper
    {
        public static IDatabaseHeper CurrentHelper
        {
            get { return DbManager.Instance.GetDbHelper(); }
        }
    }
}
