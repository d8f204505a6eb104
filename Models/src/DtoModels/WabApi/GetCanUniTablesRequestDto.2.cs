/*
 * A request for tables in an area, carrying an area id, a search code, paging values and a table
 * id. Every member is a plain property, unset ints are 0 and unset strings are null.
 */
namespace Models.DtoModels.WabApi
{
    public class GetCanUniTablesRequestDto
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
        /// <summary>
        /// Neither pagesize nor page is validated or given a default, so an unset request sends 0
        /// for both and the receiver decides what that means.
        /// </summary>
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
        /// tableid has no summary and no default; it stays null unless the caller sets it.
        /// </summary>
        private string _tableid;

        public string tableid
        {
            get { return _tableid; }
            set { _tableid = value; }
        }



    }
}
