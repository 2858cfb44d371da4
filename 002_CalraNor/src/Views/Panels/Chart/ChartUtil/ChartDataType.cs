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
        COLUMN_MORE
    }
}
