/*
 * Holds one reason category as a string id, a display name and two integer keys. Its setters raise
 * no change notification, so a view bound to it does not refresh when a value is assigned later.
 */
using Models.Attributes;

namespace Models.DtoModels
{
    public class t_bi_reason_typeDto : BaseModel
    {
        private int _sid;
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }
        private int _spid;
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }
        private string _typeid;
        public string typeid
        {
            get { return _typeid; }
            set { _typeid = value; }
        }
        private string _typename;
        public string typename
        {
            get { return _typename; }
            set { _typename = value; }
        }
    }
}
