/*
 * Links one area ID to one type ID as a serializable pair. An area with several types needs
 * several instances, and neither value is checked.
 */
using System;

namespace Models.DtoModels
{
    [Serializable]
    public class t_area_typeunionDto : BaseModel
    {
        public string areaid
        {
            get { return _areaid; }
            set { _areaid = value; }
        }

        public string typeid
        {
            get { return _typeid; }
            set { _typeid = value; }
        }

        #region Model

        private string _areaid;
        private string _typeid;

        #endregion Model
    }
}
