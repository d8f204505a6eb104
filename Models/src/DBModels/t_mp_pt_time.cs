/*
 * Holds one start and end time window for the campaign identified by spid, sid and billid; unlike
 * the rule and no-date records, it has no id field of its own.
 */
using System; 
using System.Windows;
using Model.Attributes;
using System.ComponentModel.DataAnnotations;
using Models.Attributes;
namespace Models.DBModels
{
    [LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_mp_pt_time : NotificationObject
    {

        private int _spid;

        public int spid
        {
            get
            {
                return _spid;
            }

            set
            {
                _spid= value;
            }
        }

        private int _sid;

        public int sid
        {
            get
            {
                return _sid;
            }

            set
            {
                _sid= value;
            }
        }

        private string _billid;

        [MaxLength(20)]
        public string billid
        {
            get
            {
                return _billid;
            }

            set
            {
                _billid= value;
            }
        }

        private DateTime _starttime;

        /// <summary>
        /// starttime and endtime are full DateTime values, so each time carries a date part as
        /// well; nothing here strips it or checks that endtime follows starttime.
        /// </summary>
        public DateTime starttime
        {
            get
            {
                return _starttime;
            }

            set
            {
                _starttime= value;
            }
        }

        private DateTime _endtime;

        public DateTime endtime
        {
            get
            {
                return _endtime;
            }

            set
            {
                _endtime= value;
            }
        }

        private string _indexBillid;

        /// <summary>
        /// Marker property naming spid, sid, billid as its column list; its backing field is never
        /// assigned here.
        /// </summary>
        [NotMapped]
        [Index(new string[] {"spid","sid","billid"})]
        public string Index_mp_pt_time_billid
        {
            get
            {
                return _indexBillid;
            }

            set
            {
                _indexBillid= value;
            }
        }
    }
}
