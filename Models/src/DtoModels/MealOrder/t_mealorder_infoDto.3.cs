/*
 * Holds one meal-order record made up of two ids, a record number and several order codes. Only
 * IsSelected calls RaisePropertyChanged from BaseModel, so a bound UI follows selection changes.
 * The record fields change without notifying anything.
 */
namespace Models.DtoModels.MealOrder
{
    public class t_mealorder_infoDto : BaseModel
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
            // The event fires on every assignment, even when the new value equals the old one.
            set { _isSelected = value; RaisePropertyChanged("IsSelected"); }
        }
        #region model
        /// <summary>
        /// These fields raise no change event, so a bound view shows a new value only when it reads
        /// the property again. Strings start as null and the numbers start at 0.
        /// </summary>
        private long _sid;
        private long _spid;
        private int _recno;
        private string _mealorderno;
        private string _mealbaseno;
        private string _mealradinno;
        private string _susercode;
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
        public string mealorderno
        {
            set { _mealorderno = value; }
            get { return _mealorderno; }
        }
        public string mealbaseno
        {
            set { _mealbaseno = value; }
            get { return _mealbaseno; }
        }
        public string mealradinno
        {
            set { _mealradinno = value; }
            get { return _mealradinno; }
        }
        public string susercode
        {
            set { _susercode = value; }
            get { return _susercode; }
        }
        #endregion
    }
}
