/*
 * Query parameters for listing table areas. They carry spid and sid, a paging switch with page and
 * pagesize, a stop-flag filter, a code-or-name search, a flag that controls fetching the total,
 * and a field and type pair. All values default to 0 or null.
 */
namespace Models.DtoModels.WabApi
{

    public class QueryTableAreaListParmDto
    {
        private int _spid;

        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }
        private int _sid;

        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }
        /// <summary>
        /// is_page defaults to 0, which the summary defines as no paging, so a caller who wants
        /// paged results must set it to 1 as well as page and pagesize.
        /// </summary>
        private int _is_page;
        /// <summary>
        /// 0不分页1分页
        /// </summary>
        public int is_page
        {
            get { return _is_page; }
            set { _is_page = value; }
        }
        private int _page;
        /// <summary>
        /// 页码
        /// </summary>
        public int page
        {
            get { return _page; }
            set { _page = value; }
        }
        private int _pagesize;
        /// <summary>
        /// 每页数量
        /// </summary>
        public int pagesize
        {
            get { return _pagesize; }
            set { _pagesize = value; }
        }
        /// <summary>
        /// The summary gives no value mapping for stopflag; an unset request sends 0.
        /// </summary>
        private int _stopflag;
        /// <summary>
        /// 停用区域disableds
        /// </summary>
        public int stopflag
        {
            get { return _stopflag; }
            set { _stopflag = value; }
        }

        private string _name;
        /// <summary>
        /// 编码或名称
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// 0不取总数,1取总数,其他无效
        /// </summary>
        private int _infototalflag;

        /// <summary>
        /// The backing field defaults to 0, meaning the total is not fetched, so set it to 1 to get
        /// a count. The field comment says any other value is invalid, but this setter stores it
        /// anyway.
        /// </summary>
        public int infototalflag
        {
            get { return _infototalflag; }
            set { _infototalflag = value; }
        }
        /// <summary>
        /// field and type have no summaries or defaults and stay null unless set.
        /// </summary>
        private string _field;

        public string field
        {
            get { return _field; }
            set { _field = value; }
        }
        private string _type;

        public string type
        {
            get { return _type; }
            set { _type = value; }
        }
        //sort和orderby字段的扩展字段

    }
}
