/*
 * Holds one serial-number row as plain values, with no base class and no change notification:
 * identifiers, a date, the current integer value, a type string and a status.
 */
using System;

namespace Models.DtoModels
{
    public class t_gen_snDto
    {
        #region 属性定义

        private int _id;
        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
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
                _spid = value;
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
                _sid = value;
            }
        }

        /// <summary>
        /// sndate is DateTime.MinValue when never assigned; GenSNBusiness.SaveSN stores its day
        /// (yyyy-MM-dd), as GetSN compares it.
        /// </summary>
        private DateTime _sndate;
        public DateTime sndate
        {
            get
            {
                return _sndate;
            }
            set
            {
                _sndate = value;
            }
        }

        private int _value;
        public int value
        {
            get
            {
                return _value;
            }
            set
            {
                // Inside this setter, value is the implicit setter parameter, not the property of
                // the same name, so the incoming number is written to the field.
                _value = value;
            }
        }


        private string _type;
        public string type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        /// <summary>
        /// status starts at 1 rather than 0 for a newly constructed record.
        /// </summary>
        private int _status = 1;
        public int status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
            }
        }


        #endregion
    }
}
