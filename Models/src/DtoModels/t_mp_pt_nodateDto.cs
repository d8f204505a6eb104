/*
 * Holds one date range sharing the spid, sid and billid fields of t_mp_pt_masterDto, plus its own
 * row id. It derives from NotificationObject rather than BaseModel, yet none of its setters call
 * RaisePropertyChanged.
 */
using System;

namespace Models.DtoModels
{
    [Serializable]
    public class t_mp_pt_nodateDto : NotificationObject
    {


        /// <summary>
        /// All int keys start at 0, so a row whose ids were never filled in reads 0 in id, spid and
        /// sid.
        /// </summary>
        private int _id = 0;
        /// <summary>
        /// 表ID
        ///</summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }


        private int _spid = 0;
        /// <summary>
        /// 策略ID
        ///</summary>
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }


        private int _sid = 0;
        /// <summary>
        /// 站点ID
        ///</summary>
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }


        private string _billid;
        /// <summary>
        /// 策略编号
        ///</summary>
        public string billid
        {
            get { return _billid; }
            set { _billid = value; }
        }


        /// <summary>
        /// Unassigned dates stay at DateTime.MinValue, and no check ties enddate to startdate.
        /// </summary>
        private DateTime _startdate;
        /// <summary>
        /// 开始日期
        ///</summary>
        public DateTime startdate
        {
            get { return _startdate; }
            set { _startdate = value; }
        }


        private DateTime _enddate;
        /// <summary>
        /// 结束日期
        ///</summary>
        public DateTime enddate
        {
            get { return _enddate; }
            set { _enddate = value; }
        }
    }
}
