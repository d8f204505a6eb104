/*
 * Carries the same audit fields as BaseModel in its own base class: an id, a status, creation and
 * update timestamps set at construction, and creator and operator ids and names. Unlike BaseModel,
 * its id carries no Identity attribute. None of its setters raise PropertyChanged, even though it
 * derives from NotificationObject.
 */
using Models;
using Model.Attributes;
using System;

namespace Models
{
    [Serializable]
    public class SaleBaseModel : NotificationObject
    {
        private int id_field;

        public int id
        {
            get
            {
                return id_field;
            }
            set
            {
                id_field = value;
            }
        }
        /// <summary>
        /// Starts at 1 for every new instance.
        /// </summary>
        private int status_field = 1;
        public int status
        {
            get
            {
                return status_field;
            }
            set
            {
                status_field = value;
            }
        }

        /// <summary>
        /// Set at construction by formatting DateTime.Now with a format string from
        /// Cryptography.Decode and parsing it back under the current culture, which drops whatever
        /// the format leaves out; a parse failure throws and stops construction.
        /// </summary>
        DateTime createtime_field = DateTime.Parse(DateTime.Now.ToString(Cryptography.Decode("7CD5D33AC5AC66FDC53D7B82DCD433DE")));
        public DateTime createtime
        {
            get
            {
                return createtime_field;
            }
            set
            {
                createtime_field = value;
            }
        }

        DateTime updatetime_field = DateTime.Parse(DateTime.Now.ToString(Cryptography.Decode("113D6242A522630885EC89D4673789A7")));
        public DateTime updatetime
        {
            get
            {
                return updatetime_field;
            }
            set
            {
                updatetime_field = value;
            }
        }

        /// <summary>
        /// Has no field of its own; it reads and writes updatetime_field, so assigning either
        /// opertime or updatetime changes both.
        /// </summary>
        public DateTime opertime
        {
            get
            {
                return updatetime_field;
            }
            set
            {
                updatetime_field = value;
            }
        }

        private string createid_field;
        public string createid
        {
            get
            {
                return createid_field;
            }
            set
            {
                createid_field = value;
            }
        }

        private string createname_field;
        public string createname
        {
            get
            {
                return createname_field;
            }
            set
            {
                createname_field = value;
            }
        }

        private string operid_field;
        public string operid
        {
            get
            {
                return operid_field;
            }
            set
            {
                operid_field = value;
            }
        }

        private string opername_field;
        public string opername
        {
            get
            {
                return opername_field;
            }
            set
            {
                opername_field = value;
            }
        }

        DateTime opDate = DateTime.Parse(DateTime.Now.ToString(Cryptography.Decode("6A532365E2850F60FAD61CCDB18E7D81")));
    }
}
