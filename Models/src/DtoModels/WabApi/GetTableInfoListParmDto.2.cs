/*
 * Parameters for listing tables: area id, a code search, paging and a status filter. Only
 * tablestatus has a non-zero default.
 */
namespace Models.DtoModels.WabApi
{

    public class GetTableInfoListParmDto
    {
        private string _areaid;

        public string areaid
        {
            get { return _areaid; }
            set { _areaid = value; }
        }
        private string _code;
        /// <summary>
        /// 查询条件  区域编码或名称或餐桌编码或餐桌名称
        /// </summary>
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }
        private int _pagesize;
        /// <summary>
        /// 每页条数
        /// </summary>
        public int pagesize
        {
            get { return _pagesize; }
            set { _pagesize = value; }
        }
        private int _page;
        /// <summary>
        /// 查询第几页
        /// </summary>
        public int page
        {
            get { return _page; }
            set { _page = value; }
        }
        /// <summary>
        /// 0空闲  1占用 99查询全部
        /// </summary>
        private int _tablestatus = 99;

        /// <summary>
        /// The backing field starts at 99, which the field comment defines as "query all", so a
        /// caller that never sets tablestatus gets every status. Setting it to 0 selects free
        /// tables and 1 selects occupied ones.
        /// </summary>
        public int tablestatus
        {
            get { return _tablestatus; }
            set { _tablestatus = value; }
        }

    }
}
