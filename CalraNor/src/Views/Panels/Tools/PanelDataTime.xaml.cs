using CalraNor.Common.Log;
using CalraNor.Common.Utils;
using System;
using System.Windows.Controls;

namespace CalraNor.Views.Panels.Tools
{
    /// <summary>
    /// PanelDataTime.xaml 的交互逻辑
    /// </summary>
    public partial class PanelDataTime : UserControl
    {
        public PanelDataTime()
        {
            InitializeComponent();
            // 默认选中今天, SetDate 在此基础上偏移
            this.PickerDateTime.SelectedDate = DateTime.Today;
            this.initComBoBox();
        }

        /// <summary>
        /// Fills 24 hour and 60 minute entries, so an item's index equals its numeric value;
        /// SetTime relies on this.
        /// </summary>
        private void initComBoBox()
        {
            //小时
            for (int i = 0; i < 24; i++)
            {
                ComboBoxHour.Items.Add(TimeUtil.doGetTimeForTwo(i.ToString()));
            }
            //分钟
            for (int i = 0; i < 60; i++)
            {
                ComboBoxMinute.Items.Add(TimeUtil.doGetTimeForTwo(i.ToString()));
            }
            ComboBoxHour.SelectedIndex = 0;
            ComboBoxMinute.SelectedIndex = 0;
        }

        /// <summary>
        /// Takes indexes, not text: hour must be 0-23 and minute 0-59.
        /// </summary>
        public void SetTime(int hour, int minute)
        {
            ComboBoxHour.SelectedIndex = hour;
            ComboBoxMinute.SelectedIndex = minute;
        }
        /// <summary>
        /// Adds offsets to the date already selected (today at first) rather than setting it.
        /// </summary>
        public void SetDate(int year, int mouth, int day)
        {
            this.PickerDateTime.SelectedDate = this.PickerDateTime.SelectedDate.Value.AddYears(year).AddMonths(mouth).AddDays(day);
        }

        /// <summary>
        /// Expects "date time" separated by one space with the time as "hh:mm...". For "2020-01-02
        /// 13:45:00", the hour index is 13 and the minute index is 45. Any parse failure is logged
        /// and swallowed.
        /// </summary>
        public void SetDateTime(string datetime)
        {
            try
            {
                if (!Util.IsDate(datetime))
                {
                    return;
                }
                DateTime dt = DateTime.Parse(datetime);
                this.PickerDateTime.SelectedDate = dt;

                string str = datetime.Split(new char[] { ' ' })[1];
                string[] hms = str.Split(new char[] { ':' });

                SetTime(int.Parse(hms[0]), int.Parse(hms[1]));
            }
            catch (Exception e)
            {
                Logger.LogError("SetDateTime", "时间设置错误：" + e.Message);
            }
        }

        /// <summary>
        /// The date is today until another is picked. The hour and minute come from the combo text,
        /// which is the two-digit form.
        /// </summary>
        public String GetDateTime()
        {
            String date = this.PickerDateTime.SelectedDate.Value.ToString();
            String hour = ComboBoxHour.Text;
            String minute = ComboBoxMinute.Text;

            //处理时间戳
            return TimeUtil.createQueryTimeStamp(date, hour, minute);
        }
    }
}
