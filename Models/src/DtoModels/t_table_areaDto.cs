/*
 * Describes one dining area as a serializable model: its identifiers, name, flags, sort order,
 * table count and a list of per-status table counts. Only IsSelected raises change notification,
 * so it is the one property whose later changes a bound view picks up; the rest are plain stored
 * values.
 */
using System;
using System.Collections.Generic;
using Models.DtoModels.AndroidDto;

namespace Models.DtoModels
{
    [Serializable]
    public class t_table_areaDto : BaseModel
    {
        /// <summary>
        /// 区域选择状态
        /// </summary>
        private bool _isSelected;

        public virtual bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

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

        private string _areaid;

        public string areaid
        {
            get { return _areaid; }
            set { _areaid = value; }
        }
        private string _name;
        public string name
        {
            get { return _name; }
            set { _name = value; }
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

        private int _tabletotal;

        /// <summary>
        /// Stored as given; nothing here checks it against the counts in areatablestatuslist.
        /// </summary>
        public int tabletotal
        {
            get { return _tabletotal; }
            set { _tabletotal = value; }
        }

        private List<AndroidTableStatusCountDto> _areatablestatuslist;

        /// <summary>
        /// Stays null until a caller assigns a list, since no initializer creates one.
        /// </summary>
        public List<AndroidTableStatusCountDto> areatablestatuslist
        {
            get { return _areatablestatuslist; }
            set { _areatablestatuslist = value; }
        }
    }
}
