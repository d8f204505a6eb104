/*
 * Holds a bindable query filter made of a start and end time, an operation type, an input code and
 * a bill number. Each setter stores its value and raises a change notification under its
 * property's name. EndTime is the only setter that alters its input: a value at midnight becomes
 * the last whole second of that day, so a date-only choice covers the whole day.
 */
using System;

namespace Models.ReportModels
{
    public class QueryCriteriaModel : NotificationObject
    {
        private int operType = 0;
        private string inputCode;
        private string billNo;
        /// <summary>
        /// Both times start at the moment of construction, and the initializer bypasses the EndTime
        /// setter, so the initial end time is not moved to 23:59:59.
        /// </summary>
        private DateTime startTime = DateTime.Now;
        private DateTime endTime = DateTime.Now;
        public DateTime StartTime
        {
            get { return this.startTime; }
            set
            {
                this.startTime = value;
                this.RaisePropertyChanged("StartTime");
            }
        }
        public DateTime EndTime
        {
            get { return this.endTime; }
            set
            {
                // The test is true only when the time part is exactly 00:00:00. A value picked as
                // 00:00 is stored as 23:59:59 on the same day, and any other time is kept as
                // given.
                if (value == value.Date)
                {
                    this.endTime = new DateTime(value.Year, value.Month, value.Day, 23, 59, 59);
                }
                else
                {
                    this.endTime = value;
                }
                this.RaisePropertyChanged("EndTime");
            }
        }
        public int OperType
        {
            get
            {
                return this.operType;
            }
            set
            {
                this.operType = value;
                this.RaisePropertyChanged("OperType");
            }
        }
        public string InputCode
        {
            get
            {
                return this.inputCode;
            }
            set
            {
                this.inputCode = value;
                this.RaisePropertyChanged("InputCode");
            }
        }
        public string BillNo
        {
            get
            {
                return this.billNo;
            }
            set
            {
                this.billNo = value;
                this.RaisePropertyChanged("BillNo");
            }
        }
    }
}
