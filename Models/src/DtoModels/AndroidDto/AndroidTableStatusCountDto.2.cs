/*
 * Carries one row of a table count for mobile clients: how many tables are in a given status
 * within one area. It has no base class and raises no change notifications, so it serves as a
 * plain carrier for transfer, and the Serializable attribute lets runtime serialization handle its
 * five private fields.
 */
namespace Models.DtoModels.AndroidDto
{
    /// <summary>
    /// 用于统计在某种状态下的餐桌
    /// </summary>
    [System.Serializable]
    public class AndroidTableStatusCountDto
    {
        /// <summary>
        /// Plain int with no range check; any int is accepted and stored as given.
        /// </summary>
        private int _tablestatus;
        /// <summary>
        /// 状态，目前主要用于数桌
        /// </summary>
        public int tablestatus
        {
            get
            {
                return _tablestatus;
            }
            set
            {
                _tablestatus = value;
            }
        }

        /// <summary>
        /// Defaults to 0, so a row built without a count reports no tables.
        /// </summary>
        private int _tablestatustotal;
        /// <summary>
        /// 所统计的状态下的桌位数量
        /// </summary>
        public int tablestatustotal
        {
            get
            {
                return _tablestatustotal;
            }
            set
            {
                _tablestatustotal = value;
            }
        }

        private string _areaid;
        /// <summary>
        /// 区域id
        /// </summary>
        public string areaid
        {
            get
            {
                return _areaid;
            }
            set
            {
                _areaid = value;
            }
        }

        /// <summary>
        /// Declared int here while the meal records use long for sid and spid, so assigning from
        /// those records into this one needs an explicit cast.
        /// </summary>
        private int _sid;
        /// <summary>
        /// 超市id
        /// </summary>
        public int sid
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

        private int _spid;
        /// <summary>
        /// 批发点id
        /// </summary>
        public int spid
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
    }
}
