/*
 * Describes one dining area: its identifiers, name, sort order and stop flag, its table total and
 * a list of per-status table counts. Only IsSelected raises a change notification, so bindings
 * refresh when the selection changes but not when the other values are changed after binding.
 */
using System;
using System.Collections.Generic;
using Models.DtoModels.AndroidDto;

namespace Models.DtoModels
{
    [Serializable]
    public class t_table_areaDto : BaseModel//区域对象
    {

        private bool _IsSelected;
        /// <summary>
        /// Marked virtual so that a derived type can override it.
        /// </summary>
        public virtual bool IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value; RaisePropertyChanged("IsSelected"); }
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



        /// <summary>
        /// tabletotal is stored as given and is not computed from areatablestatuslist, so the two
        /// can disagree if only one of them is updated.
        /// </summary>
        private int _tabletotal;
        public int tabletotal
        {
            get { return _tabletotal; }
            set { _tabletotal = value; }

        }
        //餐台统计列表
        private List<AndroidTableStatusCountDto> _areatablestatuslist;
        /// <summary>
        /// The list stays null until it is assigned, so readers must check for null before
        /// iterating.
        /// </summary>
        public List<AndroidTableStatusCountDto> areatablestatuslist
        {
            get { return _areatablestatuslist; }
            set { _areatablestatuslist = value; }
        }
    }
}
