using CalraNor.Common.Database;
using NorraNor;

namespace TorviTro
{
    /// <summary>
    /// Process-wide holder that forwards startup and exit to RenbeviaWcsInit. TorviTroApp calls Init
    /// on Startup and ShutDown on Exit.
    /// </summary>
    class TorviTroManage
    {
        private static TorviTroManage instance = null;
        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public static TorviTroManage Instance
        {
            get

            {
                if (null == instance)
                {
                    instance = new TorviTroManage();
                }
                return instance;
            }
        }
        public void Init()
        {
            RenbeviaWcsInit.Instance.Init();
        }
        public void ShutDown()
        { 
            RenbeviaWcsInit.Instance.ShutDown();
        }
    }
}
