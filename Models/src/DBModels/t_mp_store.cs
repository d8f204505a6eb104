/*
 * Links a campaign to stores through sbillid, alongside spid and sid, rather than through billid;
 * each property is a plain pass-through with no validation.
 */
using System; 
using System.Windows;
using Model.Attributes;
using System.ComponentModel.DataAnnotations;
using Models.Attributes;
namespace Models.DBModels
{
    [LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_mp_store : NotificationObject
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

        /// <summary>
        /// sbillid takes up to 20 characters, the same limit as billid in the campaign records;
        /// nothing here ties the two values together.
        /// </summary>
        private string _sbillid;

        [MaxLength(20)]
        public string sbillid
        {
            get
            {
                return _sbillid;
            }

            set
            {
                _sbillid= value;
            }
        }

        private int _setflag;

        /// <summary>
        /// setflag is an unchecked int that defaults to 0, and billflag is a string of up to 10
        /// characters; the class does not relate the two.
        /// </summary>
        public int setflag
        {
            get
            {
                return _setflag;
            }

            set
            {
                _setflag= value;
            }
        }

        private string _billflag;

        [MaxLength(10)]
        public string billflag
        {
            get
            {
                return _billflag;
            }

            set
            {
                _billflag= value;
            }
        }

        private string _indexSbillid;

        /// <summary>
        /// The index column list is spid, sid, sbillid, the same trio the store-type record uses.
        /// </summary>
        [NotMapped]
        [Index(new string[] {"spid","sid","sbillid"})]
        public string Index_mp_store_sbillid
        {
            get
            {
                return _indexSbillid;
            }

            set
            {
                _indexSbillid= value;
            }
        }
    }
}
