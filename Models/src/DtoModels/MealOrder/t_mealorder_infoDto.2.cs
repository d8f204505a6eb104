/*
 * Holds one meal order record that links an order number to a booking base through mealbaseno,
 * alongside mealradinno and susercode as they stand. It inherits BaseModel, but only IsSelected
 * calls RaisePropertyChanged, so toggling the selection updates bound views while the other
 * setters, recno included, assign silently.
 */
namespace Models.DtoModels.MealOrder
{
    /// <summary>
    /// 订餐订单信息
    /// </summary>
    public class t_mealorder_infoDto : BaseModel
    {
        /// <summary>
        /// Backing field for the selection flag; false by default, so new orders appear unchecked.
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
        /// Unlike the booking base record, recno here starts at 0 and its setter raises no
        /// notification.
        /// </summary>
        private int _recno;
        public int recno
        {
            get
            {
                return _recno;
            }
            set
            {
                _recno = value;
            }
        }

        private string _mealorderno;
        public string mealorderno
        {
            get
            {
                return _mealorderno;
            }
            set
            {
                _mealorderno = value;
            }
        }

        /// <summary>
        /// Has the same name and string type as mealbaseno on t_mealbase_infoDto, so an order and
        /// its booking base can be paired by comparing these strings.
        /// </summary>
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

        private string _mealradinno;
        public string mealradinno
        {
            get
            {
                return _mealradinno;
            }
            set
            {
                _mealradinno = value;
            }
        }

        private string _susercode;
        public string susercode
        {
            get
            {
                return _susercode;
            }
            set
            {
                _susercode = value;
            }
        }
    }
}
