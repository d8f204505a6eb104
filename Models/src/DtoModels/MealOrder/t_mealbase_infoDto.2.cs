/*
 * Holds one meal-booking base record for the table-management UI, with a selection flag for list
 * views and identifying fields for the booking. The record inherits BaseModel, and only IsSelected
 * and recno call its RaisePropertyChanged; sid, spid, comno, mealbaseno and computername store
 * their values without any notification, so a view bound to them shows whatever was set before
 * binding.
 */
namespace Models.DtoModels.MealOrder
{
    /// <summary>
    /// 订餐基本信息
    /// </summary>
    public class t_mealbase_infoDto:BaseModel
    {
        /// <summary>
        /// Backing field for the list selection flag; it defaults to false, so a freshly built
        /// record starts unselected.
        /// </summary>
        private bool _IsSelected;
        /// <summary>
        /// 是否选择
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                _IsSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }


        private long _sid;
        public long sid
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


        private long _spid;
        public long spid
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

        /// <summary>
        /// Starts at 1 rather than 0, so a record built without an explicit recno already carries
        /// the value 1.
        /// </summary>
        private int _recno = 1;
        public int recno
        {
            get
            {
                return _recno;
            }
            set
            {
                _recno = value;
                RaisePropertyChanged("recno");
            }
        }

        private string _comno;
        public string comno
        {
            get
            {
                return _comno;
            }
            set
            {
                _comno = value;
            }
        }

        private string _mealbaseno;
        public string mealbaseno
        {
            get
            {
                return _mealbaseno;
            }
            set
            {
                _mealbaseno = value;
            }
        }

        private string _computername;
        public string computername
        {
            get
            {
                return _computername;
            }
            set
            {
                _computername = value;
            }
        }
    }
}
