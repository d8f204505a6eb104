/*
 * Repeats the store record's fields and adds typeid, the only field the store record lacks. It
 * derives from BaseModel, while the store record derives from NotificationObject, and every
 * property is a bare pass-through.
 */
using System; 
using System.Windows;
using Model.Attributes;
using System.ComponentModel.DataAnnotations;
using Models.Attributes;
namespace Models.DBModels
{
    [LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_mp_store_type : BaseModel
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
        /// setflag and billflag mirror the store record: an unchecked int that defaults to 0 and a
        /// string of up to 10 characters.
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

        private string _typeid;

        /// <summary>
        /// typeid here allows 30 characters, while typeid in the product-or-type record allows 20,
        /// so the two fields do not share a declared limit.
        /// </summary>
        [MaxLength(30)]
        public string typeid
        {
            get
            {
                return _typeid;
            }

            set
            {
                _typeid= value;
            }
        }

        private string _indexSbillid;

        /// <summary>
        /// The index columns are spid, sid, sbillid; typeid is not among them.
        /// </summary>
        [NotMapped]
        [Index(new string[] {"spid","sid","sbillid"})]
        public string Index_mp_store_type_sbillid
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
