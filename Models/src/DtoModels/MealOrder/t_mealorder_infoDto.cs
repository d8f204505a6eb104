/*
 * Meal order record linking an order number to a mealbaseno and carrying ids, a record number,
 * mealradinno and susercode. Only IsSelected notifies, so a bound view refreshes on selection but
 * not when any other field is assigned.
 */
using System;

namespace Models.DtoModels.MealOrder
{
    public class t_mealorder_infoDto : BaseModel
    {

        public t_mealorder_infoDto()
        {
        }


        private Boolean isselected;
        /// <summary>
        /// Selection flag for list views. Each set raises IsSelected, even when the value is
        /// unchanged.
        /// </summary>
        public Boolean IsSelected
        {
            get { return isselected; }
            set
            {
                isselected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
        private long _sid;
        public long sid
        {
            get { return _sid; }
            set
            {
                _sid = value;
            }
        }
        private long _spid;
        public long spid
        {
            get { return _spid; }
            set
            {
                _spid = value;
            }
        }
        /// <summary>
        /// Starts at 0 and does not notify, unlike the meal base record, whose recno starts at 1
        /// and notifies.
        /// </summary>
        private int _recno;
        public int recno
        {
            get { return _recno; }
            set
            {
                _recno = value;
            }
        }
        private string _mealorderno;
        public string mealorderno
        {
            get { return _mealorderno; }
            set
            {
                _mealorderno = value;
            }
        }
        /// <summary>
        /// Same name and type as the field on t_mealbase_infoDto. Nothing here checks that it
        /// matches an existing record.
        /// </summary>
        private string _mealbaseno;
        public string mealbaseno
        {
            get { return _mealbaseno; }
            set
            {
                _mealbaseno = value;
            }
        }

        private string _mealradinno;
        public string mealradinno
        {
            get { return _mealradinno; }
            set
            {
                _mealradinno = value;
            }
        }
        private string _susercode;
        public string susercode
        {
            get { return _susercode; }
            set
            {
                _susercode = value;
            }
        }
    }
}
