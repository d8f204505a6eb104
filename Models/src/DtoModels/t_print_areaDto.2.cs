/*
 * Holds four values as a plain data object derived from BaseModel. Each public property reads or
 * replaces its own private field with no checks or side effects, so a new instance reports 0 for
 * the three ints and null for areaid until a caller assigns them.
 */
using Models.Util;

namespace Models.DtoModels
{
    public class t_print_areaDto : BaseModel
    {
        private int _sid;
        private int _printerid;
        private int _itype;
        /// <summary>
        /// areaid is the only string here; it starts as null and keeps any text, including empty,
        /// exactly as assigned.
        /// </summary>
        private string _areaid;
        public int sid
        {
            get
            {
                return this._sid;
            }
            set
            {
                this._sid = value;
            }
        }
        public int printerid
        {
            get
            {
                return this._printerid;
            }
            set
            {
                this._printerid = value;
            }
        }
        public int itype
        {
            get
            {
                return this._itype;
            }
            set
            {
                this._itype = value;
            }
        }
        public string areaid
        {
            get
            {
                return this._areaid;
            }
            set
            {
                this._areaid = value;
            }
        }
    }
}
