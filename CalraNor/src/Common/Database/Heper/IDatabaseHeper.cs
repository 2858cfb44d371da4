using CalraNor.Common.Database.Bean;
using CalraNor.Heper.Database.Bean;
using System.Collections.Generic;
using System.Data;

namespace CalraNor.Common.Database.Heper
{
    /// <summary>
    /// 数据库操作的接口方法
    /// </summary>
    public interface IDatabaseHeper
    {
        /// <summary>
        /// 获取数据库的名称
        /// </summary>
        /// <returns></returns>
        string GetDatabaseName();

        /// <summary>
        /// 确定数据库服务的正常运行
        /// </summary>
        /// <param name="tableName"></param> 
        /// <returns></returns>
        bool HeartBeat();

        /// <summary>
        /// 分页查询所有数据库
        /// </summary>
        /// <param name="tableName">表面</param>
        /// <param name="pageSize">分页的大小</param>
        /// <param name="currentPage">当前分页的页码</param>
        /// <param name="count">每页的总数</param>
        /// <param name="fields">查询的字段</param>
        /// <param name="maps">筛查条件</param>
        /// <param name="keywordColumns">关键词范围</param>
        /// <param name="keywordValue">输入的关键字</param>
        /// <param name="condition">条件</param>
        /// <param name="isOrderDesc">是否降序</param>
        /// <param name="orderColumns">指定排序的列（date）默认</param>
        /// <param name="group"></param>
        /// <param name="having"></param>
        /// <param name="ignoreKeys">忽略的字段名称</param>
        /// <returns></returns>
        DbPageData GetDataPage(string tableName, int pageSize, int currentPage, int count, string fields, Dictionary<string, ParamBean> maps, string[] keywordColumns, string keywordValue, string condition, bool isOrderDesc, string[] orderColumns, string group, string having, string[] ignoreKeys);

        /// <summary>
        /// 分页查询所有数据库
        /// </summary>
        /// <param name="tableName">表面</param>
        /// <param name="pageSize">分页的大小</param>
        /// <param name="currentPage">当前分页的页码</param>
        /// <param name="count">每页的总数</param>
        /// <param name="fields">查询的字段</param>
        /// <param name="maps">筛查条件</param>
        /// <param name="keywordColumns">关键词范围</param>
        /// <param name="keywordValue">输入的关键字</param>
        /// <param name="condition">条件</param>
        /// <param name="isOrderDesc">是否降序</param>
        /// <param name="orderColumns">指定排序的列（date）默认</param>
        /// <param name="group"></param>
        /// <param name="having"></param>
        /// <param name="ignoreKeys">忽略的字段</param>
        /// <returns></returns>
        DbPageData GetDataPage(TableBean databases, int pageSize, int currentPage, int count, string fields, Dictionary<string, ParamBean> maps, string[] keywordColumns, string keywordValue, string condition, bool isOrderDesc, string[] orderColumns, string group, string having, string[] ignoreKeys);

        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        int AddData(string tableName, Dictionary<string, ParamBean> maps, bool isIgnore);

        /// <summary>
        /// 批量添加数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="list"></param>
        /// <param name="batchSize">批处理大小</param>
        /// <param name="commitSize">提交大小</param>
        /// <returns></returns>
        int BatchAddData(string tableName, List<Dictionary<string, ParamBean>> list, int batchSize = 500, int commitSize = 1000);

        /// <summary>
        /// 批量添加数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="list"></param> 
        /// <returns></returns>
        int BatchAddData(string tableName, Dictionary<string, ParamBean>  list);

        /// <summary>
        /// 更新集合数据
        /// </summary>
        /// <param name="maps">需要修改的关键字数据</param>
        /// <param name="condition">修改的约束</param>
        /// <param name="value">修改的条件筑就</param>
        /// <returns></returns>
        int UpdateData(string tableName, Dictionary<string, ParamBean> maps, string condition, string value);

        /// <summary>
        /// 清空数据表
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        bool TruncateTable(string tableName);

        /// <summary>
        /// 获取数据总数
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="maps"></param>
        /// <param name="keywordColumns"></param>
        /// <param name="keywordValue"></param>
        /// <param name="condition"></param>
        /// <param name="group"></param>
        /// <param name="having"></param>
        /// <param name="ignoreKeys"></param>
        /// <returns></returns>
        int GetCount(string tableName, Dictionary<string, ParamBean> maps, string[] keywordColumns, string keywordValue, string condition, string group, string having, string[] ignoreKeys);

        /// <summary>
        /// 根据key删除指定的数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="condition"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        int DeleteDataForId(string tableName, string condition, string value);

        /// <summary>
        /// 根据给定的查询条件过滤数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="maps"></param>
        /// <param name="condition"></param>
        /// <param name="group"></param>
        /// <param name="having"></param>
        /// <param name="ignoreKeys"></param>
        /// <returns></returns>
        int DeleteDataForCondition(string tableName, Dictionary<string, ParamBean> maps, string condition, string group, string having, string[] ignoreKeys);

        /// <summary>
        /// 更新默认的指定数据字段（null为空的）
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        int UpdateTable(DataTable table);


        /// <summary>
        /// 获取匹配到数据库的全部信息, 默认为20000个数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="fileds">字段名称</param>
        /// <param name="maps">字段列表</param> 
        /// <param name="condition">查询条件</param> 
        /// <param name="isOrderDesc">是否降序</param> 
        /// <param name="orderColumns">指定排序的列</param>
        /// <param name="group"></param>
        /// <param name="having"></param>
        /// <param name="ignoreKeys">忽略的字段</param>
        /// <returns></returns>
        DataTable GetAllData(string tableName, string fileds, Dictionary<string, ParamBean> maps = null, string condition = null, bool isOrderDesc = false, string[] orderColumns = null, string group = null, string having = null, string[] ignoreKeys = null);

        /// <summary>
        /// 获取匹配到数据库的全部信息, 默认为20000个数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="fileds">字段名称</param>
        /// <param name="maps">字段列表</param> 
        /// <param name="condition">查询条件</param> 
        /// <param name="isOrderDesc">是否降序</param> 
        /// <param name="orderColumns">指定排序的列</param>
        /// <param name="group"></param>
        /// <param name="having"></param>
        /// <param name="ignoreKeys">忽略的字段</param>
        /// <returns></returns>
        DataTable GetAllData(TableBean databases, Dictionary<string, ParamBean> maps, string condition, bool isOrderDesc, string[] orderColumns, string group, string having, string[] ignoreKeys);

        /// <summary>
        /// 创建表，支持选择唯一主键
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="list"></param>
        /// <param name="uniqueKey"></param>
        /// <returns></returns>
        int CreateTable(string tableName, List<string[]> list, string[] uniqueKey);

        /// <summary>
        /// 删除表
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        int DeleteTable(string tableName);

        /// <summary>
        /// 判断表是否存在
        /// </summary>
        /// <param name="databaseName"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        bool IsTableExit(string databaseName, string tableName);

        /// <summary>
        /// 根据sql语句更新集合数据
        /// </summary>
        /// <param name="sql">修改@value的sql语句</param> 
        /// <returns></returns>
        int UpdateBySql(string sql);

        /// <summary>
        /// 根据sql获取数据
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        System.Data.DataTable QueryBySql(string sql);

        /// <summary>
        /// 根据sql语句获取数据
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        int QueryByScalar(string sql);

        /// <summary>
        /// 获取搜索数据
        /// </summary>
        /// <param name="searchKeywords"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        string GetSearchKeyboardCondition(string[] searchKeywords, string value);
    }
}
