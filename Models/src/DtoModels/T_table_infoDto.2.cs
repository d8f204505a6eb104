/*
 * Describes a single table: its ids, code and name, the area and table type it belongs to (each
 * held by both id and name), seat count, stop flag, sort order and reservation flag. Only code,
 * name and person raise change notifications. A view bound to those fields follows edits, while
 * areaname, tabletypename and the flags keep their first displayed value until rebound.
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
        public string code
        {
            get { return _code; }
            set { _code = value; RaisePropertyChanged("code"); }

        }
        private string _name;
        public string name
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged("name"); }

        }

        private string _areaid;
        public string areaid
        {
            get { return _areaid; }
            set { _areaid = value; }

        }

        /// <summary>
        /// areaname and tabletypename are stored next to areaid and tabletypeid, and nothing here
        /// keeps each pair in step, so changing an id leaves its name as it was.
        /// </summary>
        private string _areaname;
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
            set { _person = value; RaisePropertyChanged("person"); }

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
        /// <summary>
        /// Stored as a plain int with no range check, so any value is accepted.
        /// </summary>
        private int _reservationflag;
        public int reservationflag
        {
            get { return _reservationflag; }
            set { _reservationflag = value; }

        }

    }
}
