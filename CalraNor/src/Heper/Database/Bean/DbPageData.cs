/*
 * Holds the paging figures for one query result together with the DataTable of its rows. The
 * constructor derives the page count from the total row count and the page size. CurrentPage and
 * QueryDataTable are left for the caller to set, except in the empty cases.
 */
namespace CalraNor.Heper.Database.Bean
{
    using System.Data;

    /// <summary>
    /// 分页数据
    /// </summary>
    public class DbPageData
    {
        /// <summary>
        /// 初始化分页信息
        /// </summary>
        /// <param name="rowCount"></param>
        /// <param name="pageSize"></param>
        public DbPageData(int rowCount, int pageSize)
        {
            RowCount = rowCount;
            // A page size of zero skips the division entirely, so there is no divide-by-zero, and
            // the result is reported as a single page.
            if (pageSize != 0)
            {
                if (RowCount == 0)
                {
                    // Even with no rows there is one page. In the non-empty branch CurrentPage is
                    // not set and stays 0 until the caller sets it.
                    PageCount = 1;
                    CurrentPage = 1;
                }
                else
                {
                    // PageSize is stored only here, so it stays 0 when there are no rows or the
                    // page size is zero.
                    PageSize = pageSize;
                    if (RowCount % PageSize == 0)
                    {
                        PageCount = RowCount / PageSize;
                    }
                    else
                    {
                        // Ceiling division: 25 rows at 10 per page give 25/10+1 = 3 pages, while
                        // 20 rows give exactly 2.
                        PageCount = RowCount / PageSize + 1;
                    }
                }
            }
            else
            {
                /* 如果每页条数为0，则默认第一页 */
                PageCount = 1;
                CurrentPage = 1;
            }
        }

        /// <summary>
        /// 当前页
        /// </summary>
        public int CurrentPage { get; set; }

        /// <summary>
        /// 返回的行数
        /// </summary>
        public int RowCount { get; set; }

        /// <summary>
        /// 页数
        /// </summary>
        public int PageCount { get; set; }

        /// <summary>
        /// 每页多少条数
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// 查询出的数据
        /// </summary>
        public DataTable QueryDataTable { get; set; }
    }
}
