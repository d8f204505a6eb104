/*
 * Recommended-product record holding ids, a record number and the product's code and name. Its
 * selection flag is the only property that notifies.
 */
using System;

namespace Models.DtoModels.MealOrder
{
    public class t_recommended_productDto : BaseModel
    {

        public t_recommended_productDto()
        {
        }

        /// <summary>
        /// 如果为True，表示FUIC赋值，不用于保存服务器
        /// </summary>
        private Boolean isselected;
        /// <summary>
        /// Raises IsSelected on every set, even when the value is unchanged, so handlers must
        /// tolerate repeats.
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

        private int _recno;
        public int recno
        {
            get { return _recno; }
            set
            {
                _recno = value;
            }
        }
        private string _recommproductcode;
        /// <summary>
        /// Code and name are set independently. Nothing keeps them consistent or non-null, and a
        /// view bound to them is not told of later changes.
        /// </summary>
        public string recommproductcode
        {
            get { return _recommproductcode; }
            set
            {
                _recommproductcode = value;
            }
        }
        private string _recommproductname;
        public string recommproductname
        {
            get { return _recommproductname; }
            set
            {
                _recommproductname = value;
            }
        }
    }
}
