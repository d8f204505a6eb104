/*
 * Holds report query criteria with a date range that defaults to the whole of today. The
 * constructor takes the range from the shared query settings when their flag is 1 and both stored
 * times exist. Otherwise it uses today from midnight to 23:59:59. Field initializers run before
 * the constructor, so the constructor's values replace them.
 */
using System;

namespace Models.ReportModels
{
    public class QueryCriteriaModel : NotificationObject
    {
        public QueryCriteriaModel()
        {
            if (Common.CommonParameter.queryflag == 1)
            {
                if (Common.CommonParameter.querystarttime != null && Common.CommonParameter.queryendtime != null)
                {
                    StartTime = Common.CommonParameter.querystarttime.Value;
                    // These assignments go through the setters, so a stored end time at exactly
                    // midnight is stretched to 23:59:59 of that day.
                    EndTime = Common.CommonParameter.queryendtime.Value;
                }
                else
                {
                    StartTime = DateTime.Today;
                    // Midnight of tomorrow minus one second gives 23:59:59 today, so the range
                    // covers the full current day.
                    EndTime = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
                }
            }
            else
            {
                StartTime = DateTime.Today;
                EndTime = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            }
        }

        private DateTime _StartTime = DateTime.Today;
        public DateTime StartTime
        {
            get { return _StartTime; }
            set
            {
                _StartTime = value;
                RaisePropertyChanged(() => StartTime);
            }
        }

        private DateTime _EndTime = DateTime.Now;
        public DateTime EndTime
        {
            get { return _EndTime; }
            set
            {
                // A value with no time part, such as a date picked in a calendar, is treated as a
                // whole day. Midnight becomes 23:59:59 of the same day, while any other time is
                // kept as given.
                if (value == value.Date)
                {
                    _EndTime = new DateTime(value.Year, value.Month, value.Day, 23, 59, 59);
                }
                else
                {
                    _EndTime = value;
                }
                RaisePropertyChanged(() => EndTime);
            }
        }

        private int _OperType;
        public int OperType
        {
            get { return _OperType; }
            set
            {
                _OperType = value; RaisePropertyChanged(() => OperType);
            }
        }

        private string _InputCode;
        public string InputCode
        {
            get { return _InputCode; }
            set { _InputCode = value; RaisePropertyChanged(() => InputCode); }
        }

        private string _BillNo;
        public string BillNo
        {
            get { return _BillNo; }
            set { _BillNo = value; RaisePropertyChanged(() => BillNo); }
        }

        private int _Status;
        public int Status
        {
            get { return _Status; }
            set { _Status = value; RaisePropertyChanged(() => Status); }
        }
    }
}
