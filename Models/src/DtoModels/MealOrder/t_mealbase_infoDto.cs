/*
 * Meal base record with ids, a record number and codes, plus a selection flag for list views. Only
 * IsSelected and recno raise change notifications; the other setters just store the value.
 */
using System;

namespace Models.DtoModels.MealOrder
{
    public class t_mealbase_infoDto : BaseModel
    {
        public t_mealbase_infoDto()
        {
        }


        private Boolean isselected;
        /// <summary>
        /// Notifies on every set, so a bound check box follows toggles made in code.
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
        /// <summary>
        /// sid and spid are long here, while the kitchen display settings declare the same names as
        /// int.
        /// </summary>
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
        /// Defaults to 1, unlike the meal order, recommended product and short message records,
        /// where recno starts at 0.
        /// </summary>
        private int _recno = 1;
        public int recno
        {
            get { return _recno; }
            set
            {
                _recno = value;
                RaisePropertyChanged("recno");
            }
        }

        private string _comno;
        public string comno
        {
            get { return _comno; }
            set
            {
                _comno = value;
            }
        }

        private string _mealbaseno;
        public string mealbaseno
        {
            get { return _mealbaseno; }
            set
            {
                _mealbaseno = value;
            }
        }

        private string _computername;
        public string computername
        {
            get { return _computername; }
            set
            {
                _computername = value;
            }
        }
    }
}
