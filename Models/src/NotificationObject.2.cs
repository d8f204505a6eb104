using System.ComponentModel;

namespace Models
{
    [System.Serializable]
    public class NotificationObject : INotifyPropertyChanged
    {
        [field: System.NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (
            handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// 四舍五入,扩展函数在字符串，数字型都能用上
        /// </summary>
        /// <param name="value">保留小数的数</param>
        /// <param name="decimals">保留小数位数</param>
        /// <returns></returns>
        public decimal baseRound(decimal value, int decimals)
        {
            int isPositiveOrNegative = value < 0 ? -1 : 1;
            return (System.Math.Round(System.Math.Abs(value), decimals, System.MidpointRounding.AwayFromZero) * isPositiveOrNegative);
        }
    }
}
