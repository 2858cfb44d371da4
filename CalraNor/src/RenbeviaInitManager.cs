/*
 * Process-wide holder for the list of device initialization records, reached through the lazily
 * created Instance; the private constructor leaves Instance as the only way in.
 */
using System.Collections.Generic;
using CalraNor.Common;

namespace CalraNor
{
    /// <summary>
    /// 所有装置初始化数据列表
    /// </summary>
    public class RenbeviaInitManager
    {
        #region Attributes

        /// <summary>
        /// Created on the first read of Instance and kept for the rest of the process.
        /// </summary>
        private static RenbeviaInitManager instance = null;

        public static RenbeviaInitManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RenbeviaInitManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// 获取装置初始数据信息
        /// </summary>
        public List<RenbeviaInitInfo> ListInitInfo = new List<RenbeviaInitInfo>();

        #endregion attributes

        private RenbeviaInitManager() { }
    }
}
