/*
 * Carries the filters, paging and sorting settings for a table-area list query. These are the
 * platform and merchant numbers, a paging switch with page number and page size, a stop flag, an
 * area name, a statistics flag and a sort field with its direction. Every field starts at its type
 * default, so ints are 0 and strings are null until set.
 */
namespace Models.DtoModels.WabApi
{
    public class QueryTableAreaListParmDto
    {
        /// <summary>
        /// spid 平台号
        /// </summary>		
        private int _spid;
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }

        /// <summary>
        /// sid 商户ID
        /// </summary>		
        private int _sid;
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }

        /// <summary>
        /// is_page 是否分页
        /// </summary>		
        private int _is_page;
        /// <summary>
        /// is_page is an int switch rather than a bool. Nothing in this class ties page or pagesize
        /// to it, so they keep whatever values they hold either way.
        /// </summary>
        public int is_page
        {
            get { return _is_page; }
            set { _is_page = value; }
        }

        /// <summary>
        /// page 页数
        /// </summary>		
        private int _page;
        public int page
        {
            get { return _page; }
            set { _page = value; }
        }

        /// <summary>
        /// pagesize 每页条数
        /// </summary>		
        private int _pagesize;
        public int pagesize
        {
            get { return _pagesize; }
            set { _pagesize = value; }
        }

        /// <summary>
        /// stopflag 停用标志
        /// </summary>		
        private int _stopflag;
        /// <summary>
        /// stopflag defaults to 0, so an unset filter still carries the value 0 rather than no
        /// value.
        /// </summary>
        public int stopflag
        {
            get { return _stopflag; }
            set { _stopflag = value; }
        }

        /// <summary>
        /// name 台区名称
        /// </summary>		
        private string _name;
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// infototalflag 1, 走商业智能查询商户每桌人均消费金额、有效率
        /// </summary>		
        private int _infototalflag;
        public int infototalflag
        {
            get { return _infototalflag; }
            set { _infototalflag = value; }
        }

        /// <summary>
        /// 排序字段
        /// </summary>		
        private string _field;
        /// <summary>
        /// field and type are free strings. Nothing here limits type to asc or desc or checks field
        /// against real column names, so each is passed on exactly as set.
        /// </summary>
        public string field
        {
            get { return _field; }
            set { _field = value; }
        }

        /// <summary>
        /// 排序方式asc，desc
        /// </summary>		
        private string _type;
        public string type
        {
            get { return _type; }
            set { _type = value; }
        }
    }
}
