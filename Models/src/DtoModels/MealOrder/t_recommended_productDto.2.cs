/*
 * Describes one recommended dish as a code and name pair, with a selection flag for picking it in
 * a list. The type inherits BaseModel; only the IsSelected setter calls RaisePropertyChanged, so
 * the code, name, recno and the two id fields change without notifying bound views.
 */
namespace Models.DtoModels.MealOrder
{
    /// <summary>
    /// 推荐商品
    /// </summary>
    public class t_recommended_productDto : BaseModel
    {
        /// <summary>
        /// Starts false, so every recommendation loaded into a list begins unselected.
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

        /// <summary>
        /// Kept as a string like the other codes in these records; the setter enforces no format or
        /// length, and a null is stored as null.
        /// </summary>
        private string _recommproductcode;
        public string recommproductcode
        {
            get
            {
                return _recommproductcode;
            }
            set
            {
                _recommproductcode = value;
            }
        }

        private string _recommproductname;
        public string recommproductname
        {
            get
            {
                return _recommproductname;
            }
            set
            {
                _recommproductname = value;
            }
        }
    }
}
