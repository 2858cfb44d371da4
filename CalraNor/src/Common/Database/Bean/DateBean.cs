/*
 * Carries a begin and end date as unparsed strings, the range form that ParamBean lists for its
 * date filter case.
 */
namespace CalraNor.Common.Database.Bean
{
    public class DateBean
    {
        private string beginDate;
        private string endDate;

        public DateBean(string beginDate,string endDate)
        {
            this.beginDate = beginDate;
            this.endDate = endDate;
        }

        public string BeginDate { get => beginDate; set => beginDate = value; }
        public string EndDate { get => endDate; set => endDate = value; }
    }
}
