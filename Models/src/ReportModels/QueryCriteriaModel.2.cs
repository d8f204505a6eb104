/*
 * Holds the filter values shared by report queries: a date range, an operation type, an input
 * code, a bill number and a status. Every setter stores its value and raises a change
 * notification, so bound screens see each edit. The constructor sets the range to cover today,
 * from midnight to 23:59:59. The EndTime setter stretches any date-only value to the last second
 * of that day, so a range ending on a picked day includes all of it.
 */
using System;

namespace Models.ReportModels
{
    /// <summary>
    /// 通用查询条件
    /// </summary>
    public class QueryCriteriaModel : NotificationObject
    {
        public QueryCriteriaModel()
        {
            // Assigning through the properties replaces the field initializers and raises
            // notifications. At 14:30 today, EndTime becomes tomorrow's midnight minus one second,
            // which is 23:59:59 today.
            StartTime = DateTime.Today;
            EndTime = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
        }
        
        private DateTime startTime = DateTime.Today; public DateTime StartTime
        {
            get
            {
                return startTime;
            }
            set
            {
                startTime = value;
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(-1713779221 ^ -1713782047));
            }
        }

        private DateTime endTime = DateTime.Now; public DateTime EndTime
        {
            get
            {
                return endTime;
            }
            set
            {
                // Any value whose time part is exactly midnight is treated as a whole day and
                // becomes 23:59:59 on that day. As a result, an end time of exactly 00:00:00 can
                // never be stored, while every other time is kept unchanged.
                if(value==value.Date)
                {
                    endTime = new DateTime(value.Year, value.Month, value.Day, 23, 59, 59);
                }
                else
                {
                    endTime = value;
                }
                
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(-582171091 << 2 ^ 1966282644));
            }
        }

        /// <summary>
        /// OperType and Status start at 0, and InputCode and BillNo start as null until set.
        /// </summary>
        private int operType; public int OperType
        {
            get { return operType; }
            set
            {
                operType = value;
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(unchecked(-649555837 - 1552924652) ^ 2092490661));
            }
        }

        private string inputCode; public string InputCode
        {
            get { return inputCode; }
            set
            {
                inputCode = value;
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(-334086194 ^ -334090104));
            }
        }

        private string billNo; public string BillNo
        {
            get { return billNo; }
            set
            {
                billNo = value;
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1415393910 ^ 1415396650));
            }
        }
        
        private int status; public int Status
        {
            get { return status; }
            set
            {
                status = value;
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(392978817 ^ 392982253));
            }
        }
    }
}
