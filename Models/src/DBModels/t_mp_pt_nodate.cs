/*
 * Holds one start and end date pair for the campaign identified by spid, sid and billid, with
 * every property a direct pass-through to its backing field.
 */
using System; 
using System.Windows;
using Model.Attributes;
using System.ComponentModel.DataAnnotations;
using Models.Attributes;
namespace Models.DBModels
{
    [LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_mp_pt_nodate : NotificationObject
    {

        /// <summary>
        /// This record has its own id, which the header lacks; nothing here assigns it, so a new
        /// instance starts at 0.
        /// </summary>
        private int _id;

        public int id
        {
            get
            {
                return _id;
            }

            set
            {
                _id= value;
            }
        }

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

        /// <summary>
        /// Both dates are non-nullable and default to DateTime.MinValue, and no check keeps enddate
        /// at or after startdate.
        /// </summary>
        private DateTime _startdate;

        public DateTime startdate
        {
            get
            {
                return _startdate;
            }

            set
            {
                _startdate= value;
            }
        }

        private DateTime _enddate;

        public DateTime enddate
        {
            get
            {
                return _enddate;
            }

            set
            {
                _enddate= value;
            }
        }

        private string _indexBillid;

        /// <summary>
        /// Names spid, sid, billid as its column list, in the same order as the header's index
        /// marker; the field behind it is never set here.
        /// </summary>
        [NotMapped]
        [Index(new string[] {"spid","sid","billid"})]
        public string Index_mp_pt_nodate_billid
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
