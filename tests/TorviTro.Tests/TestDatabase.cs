using CalraNor.Common.Database;
using CalraNor.Heper.Database;

namespace TorviTro.Tests
{
    /// <summary>
    /// Brings up the program's database layer once from the test App.config, as start-up does.
    /// </summary>
    public static class TestDatabase
    {
        private static readonly object initLock = new object();

        public static void Init()
        {
            lock (initLock)
            {
                if (DbHelper.CurrentHelper == null)
                {
                    DbManager.Instance.ReadConfguration();
                    DbManager.Instance.Init();
                }
            }
        }
    }
}
