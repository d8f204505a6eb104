/*
 * Describes one table as a serializable model: its identifiers, display code and name, its area
 * and table type given both by id and by name, its seat count, flags and sort order.
 */
using System;

namespace Models.DtoModels
{
    [Serializable]
    public class t_table_infoDto : BaseModel
    {

        private int _spid;
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }

        private int _sid;
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }

        private string _tableid;
        public string tableid
        {
            get { return _tableid; }
            set { _tableid = value; }
        }

        private string _code;

        /// <summary>
        /// code, name and person raise change notification on set, so edits to them show up in
        /// bound views. Every other property stores silently, and a view bound to one of them keeps
        /// the value it first read.
        /// </summary>
        public string code
        {
            get { return _code; }
            set
            {
                _code = value;
                RaisePropertyChanged("code");
            }
        }

        private string _name;

        public string name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("name");
            }
        }
        private string _areaid;

        public string areaid
        {
            get { return _areaid; }
            set { _areaid = value; }
        }
        private string _areaname;

        /// <summary>
        /// The area and type names are stored next to their ids and are not looked up from them, so
        /// whoever fills the object must keep each name in step with its id.
        /// </summary>
        public string areaname
        {
            get { return _areaname; }
            set { _areaname = value; }
        }
        private string _tabletypeid;
        public string tabletypeid
        {
            get { return _tabletypeid; }
            set { _tabletypeid = value; }
        }
        private string _tabletypename;

        public string tabletypename
        {
            get { return _tabletypename; }
            set { _tabletypename = value; }
        }

        private int _person;

        public int person
        {
            get { return _person; }
            set
            {
                _person = value;
                RaisePropertyChanged("person");
            }
        }
        private int _stopflag;
        public int stopflag
        {
            get { return _stopflag; }
            set { _stopflag = value; }
        }
        private int _isort;
        public int isort
        {
            get { return _isort; }
            set { _isort = value; }
        }

        private int _reservationflag;

        /// <summary>
        /// Kept as an int like stopflag, with no check or range applied on set.
        /// </summary>
        public int reservationflag
        {
            get
            {
                return _reservationflag;
            }

            set
            {
                _reservationflag = value;
            }
        }
    }
}
