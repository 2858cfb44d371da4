namespace CalraNor.Views.Panels.Chart.ChartUtil
{
    /// <summary>
    /// 统计量值
    /// </summary>
    public enum ChartDataType
    {
        /// <summary>
        /// Chooses the chart shape by how many value columns there are: one, two, or more.
        /// </summary>
        COLUMN_ONE,
        COLUMN_TWO,
        COLUMN_MORE,

        // 其他版本的报表使用的名称: 一行多列(台号 + 各列数值)的报表画成多列, 一列x一列y的画成两列
        LineData = COLUMN_MORE,
        _INT = COLUMN_MORE,
        _FLOAT = COLUMN_TWO
    }
}
