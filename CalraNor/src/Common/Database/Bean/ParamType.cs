namespace CalraNor.Common.Database.Bean
{
    /// <summary>
    /// ParamBean 的其他类型: 只作为写入的值, 不参与查询条件的拼接
    /// (条件只认 ParamBean.TYPE_STRING/ARRAY/DATE/LIST)
    /// </summary>
    public static class ParamType
    {
        public const int TYPE_OTHERS = 4;
    }
}
