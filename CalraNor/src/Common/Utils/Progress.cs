/*
 * Holds a progress value for a progress bar binding. Every set raises PropertyChanged for "Value",
 * even when the value has not changed.
 */
using System.ComponentModel;

namespace CalraNor.Common.Utils
{
    /// <summary>
    /// 进度值, 供进度条绑定 (Value 改变时通知界面)
    /// </summary>
    public class Progress : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private double value;

        public double Value
        {
            get { return value; }
            set
            {
                this.value = value;
                if (PropertyChanged != null)
                {
                    // The name passed must match the property name, or the binding does not
                    // refresh.
                    PropertyChanged(this, new PropertyChangedEventArgs("Value"));
                }
            }
        }
    }
}
