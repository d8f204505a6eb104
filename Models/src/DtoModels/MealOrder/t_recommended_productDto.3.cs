/*
 * Holds one recommended-product entry made up of two ids, a record number, and the product's code
 * and name. Selection is the only observable state here: IsSelected raises a change through
 * BaseModel on each set. The remaining properties just store their values.
 */
namespace Models.DtoModels.MealOrder
{
    public class t_recommended_productDto : BaseModel
    {        /// <summary>
        /// 选定是否
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// 选定是否
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            // The event fires on every assignment, even when the value is unchanged.
            set { _isSelected = value; RaisePropertyChanged("IsSelected"); }
        }
        #region model
        /// <summary>
        /// With no notification, edits to the code or name after binding do not reach a bound view
        /// by themselves.
        /// </summary>
        private long _sid;
        private long _spid;
        private int _recno;
        private string _recommproductcode;
        private string _recommproductname;
        public long sid
        {
            set { _sid = value; }
            get { return _sid; }
        }
        public long spid
        {
            set { _spid = value; }
            get { return _spid; }
        }
        public int recno
        {
            set { _recno = value; }
            get { return _recno; }
        }
        public string recommproductcode
        {
            set { _recommproductcode = value; }
            get { return _recommproductcode; }
        }
        public string recommproductname
        {
            set { _recommproductname = value; }
            get { return _recommproductname; }
        }
        #endregion
    }
}
