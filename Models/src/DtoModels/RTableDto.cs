/*
 * Pairs a table code with its display name through plain get/set properties. It does not derive
 * from BaseModel, so it raises no change notifications.
 */
using Models.Common;

namespace Models.DtoModels
{
    public class RTableDto
    {
        /// <summary>
        /// 台位编码
        /// </summary>
        private string _tableid;
        /// <summary>
        /// 台位编码
        /// </summary>
        public string tableid
        {
            get { return _tableid; }
            set { _tableid = value; }
        }
        private string _tablename;
        /// <summary>
        /// 名称
        /// </summary>
        public string tablename
        {
            get { return _tablename; }
            set { _tablename = value; }
        }
    }
}
