using CalraNor.Common.Database.Bean;
using CalraNor.Heper.Database.Bean;
using System.Collections.Generic;
using System.Data;

namespace CalraNor.Common.Database.Dao
{
    /// <summary>
    /// One table's data access. The getters describe columns, and the data methods work on that
    /// table, so callers never pass a table name.
    /// </summary>
    public interface IDaoBaseClass
    {

        /// <summary>
        /// 获取数据库的基础名称
        /// </summary>
        /// <returns></returns>
        string GetDataBaseName();

        /// <summary>
        /// 获取时间相关列表
        /// </summary>
        /// <returns></returns>
        string[] GetDateColumn();

        /// <summary>
        /// 获取UI声明的唯一关键字段名称
        /// </summary>
        /// <returns></returns>
        string GetIdColumn();

        /// <summary>
        /// 获取查询关键词列表
        /// </summary>
        /// <returns></returns>
        string[] GetKeywordsColumn();
        /// <summary>
        /// 获取排序的列
        /// </summary>
        /// <returns></returns>
        string[] GetOrderColumn();
        
        /// <summary>
        /// 获取Chart的Xcolumn
        /// </summary>
        /// <returns></returns>
        string[] GetChartXColumn();

        /// <summary>
        /// 获取Chart的Ycolumn
        /// </summary>
        /// <returns></returns>
        string[] GetChartYColumn();

        /// <summary>
        /// 获取数据段的查询返回统计信息 select count(condition) from  tableName
        /// </summary>
        /// <returns></returns>
        string GetStatisticsData(Dictionary<string, ParamBean> maps, string keywords);
 
        /// <summary>
        /// 根据给定的查询条件获取集合 , 默认20000条件
        /// </summary>
        /// <param name="maps">筛选项</param>
        /// <param name="condition">时间格式</param>
        /// <param name="group">分组语句</param>
        /// <param name="ignoreKeys">忽略的字段</param>
        /// <returns></returns> 
        DataTable GetAllData(Dictionary<string, ParamBean> maps = null, string condition = null, string group = null, string having = null, string[] ignoreKeys = null, bool isOrderDesc = false);
 
        /// <summary>
        /// 通过分页显示列表
        /// </summary>
        /// <param name="pageSize">分页的大小</param>
        /// <param name="currentPage">当前分页的页码</param>
        /// <param name="count">分页</param>
        /// <param name="maps">筛查条件</param>
        /// <param name="keywords">关键词查询的内容</param>
        /// <param name="group">分组</param>
        /// <param name="having">having检索</param>
        /// <param name="ignoreKeys">忽略的字段名称</param>
        /// <returns></returns>
        DbPageData GetDataByPage(int pageSize,int currentPage,int count,Dictionary<string, ParamBean> maps,string keywords = null,string[] ignoreKeys = null,string group=null,string having=null,bool isOrderDesc=false);

        /// <summary>
        /// 通过id删除数据库
        /// </summary>
        /// <param name="value">value值</param>
        /// <returns></returns>
        int DeleteDataInfoById(string value);

        /// <summary>
        /// 通过Condition删除数据库
        /// </summary>
        /// <param name="value">condition值</param> 
        /// <returns></returns>
        int DeleteDataInfoByCondition(Dictionary<string, ParamBean> maps, string condition, string group, string having, string[] ignoreKeys);

        /// <summary>
        /// 获取数据总数
        /// </summary>
        /// <param name="maps"></param>
        /// <param name="keywordColumns"></param>
        /// <param name="keywordValue"></param>
        /// <param name="condition"></param>
        /// <param name="ignoreKeys"></param>
        /// <returns></returns>
        int GetCountByCondition(Dictionary<string, ParamBean> maps, string keywords, string condition, string[] ignoreKeys);

        /// <summary>
        /// 添加数据
        /// </summary>
        /// <returns></returns>
        int AddNewDataInfo(Dictionary<string, ParamBean>  maps);

        /// <summary>
        /// 添加数据
        /// </summary>
        /// <returns></returns>
        int AddIgnoreDataInfo(Dictionary<string, ParamBean> maps, bool isIgnore);

        /// <summary>
        /// 批量插入数据
        /// </summary>
        /// <param name="list"></param>
        /// <param name="batchSize"></param>
        /// <param name="com"></param>
        /// <returns></returns>
        int BatchAddData(List<Dictionary<string, ParamBean>> list, int batchSize = 500, int commitSize = 1000);

        /// <summary>
        /// 批量插入数据
        /// </summary>
        /// <param name="list"></param>
        /// <param name="batchSize"></param>
        /// <param name="com"></param>
        /// <returns></returns>
        int BatchAddData(Dictionary<string, ParamBean>  list);

        /// <summary>
        /// 更新表格数据
        /// </summary>
        /// <param name="table">更新表格</param>
        /// <returns></returns>
        int UpdateData(DataTable table);

        /// <summary>
        /// 更新表格数据
        /// </summary>
        /// <param name="table">更新表格</param>
        /// <returns></returns>
        int UpdateDataById(Dictionary<string, ParamBean> maps, string value);

        /// <summary>
        /// 更新表格数据
        /// </summary>
        /// <param name="table">更新表格</param>
        /// <returns></returns>
        int UpdateDataByCondition(Dictionary<string, ParamBean> maps, string key, string value);

        /// <summary>
        /// 检索对应的数据是不是存在
        /// </summary> 
        /// <returns></returns>
        int IsDataExist(Dictionary<string, ParamBean> maps);

        /// <summary>
        /// 数据库清除
        /// </summary>
        /// <returns></returns>
        bool TruncationData();

        /// <summary>
        /// 创建表
        /// </summary>
        /// <returns></returns>
        int CreateTable();

        /// <summary>
        /// 插入默认数据
        /// </summary>
        /// <returns></returns>
        void CreateDefaultData();
    }
}
