/*
 * Base record holding an id marked Identity, a status, creation and update timestamps filled in
 * when the object is constructed, and the id and name of the creator and of the operator. It
 * derives from NotificationObject, but none of its setters raise PropertyChanged, so changes to
 * these fields reach no subscriber.
 */
using Model.Attributes;
using System;

namespace Models
{
    [Serializable]
    public class BaseModel : NotificationObject
    {
        private int id_field;

        [Identity]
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
        /// New records start with status 1 unless another value is assigned.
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
        /// Formats the current local time with a format string from Cryptography.Decode and parses
        /// the text back under the current culture, so only the parts that format writes out
        /// survive; if the text cannot be parsed, DateTime.Parse throws and construction fails.
        /// </summary>
        DateTime createtime_field = DateTime.Parse(DateTime.Now.ToString(Cryptography.Decode("ADBF23475694DA6964F339E71625F1F3")));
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

        DateTime updatetime_field = DateTime.Parse(DateTime.Now.ToString(Cryptography.Decode("BC74EDD039C2E409626FAD81188AD217")));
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
        /// Reads and writes the same field as updatetime, so setting either one changes both.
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

        DateTime opDate = DateTime.Parse(DateTime.Now.ToString(Cryptography.Decode("487DCC6E26119968EE7E1F8910DFD117")));
    }
}
