/*
 * Carries the filters for one paged table request: area, card code, table id, page number and page
 * size. No field has an initializer, so the strings start null and page and pagesize start at 0.
 * The class supplies no paging defaults of its own.
 */
namespace Models.DtoModels.WabApi
{
    public class GetCanUniTablesRequestDto
    {

        /// <summary>
        /// areaid 区域ID
        /// </summary>		
        private string _areaid;
        public string areaid
        {
            get { return _areaid; }
            set { _areaid = value; }
        }

        /// <summary>
        /// code 卡ID
        /// </summary>		
        private string _code;
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }

        /// <summary>
        /// pagesize 分页大小
        /// </summary>		
        private int _pagesize;
        public int pagesize
        {
            get { return _pagesize; }
            set { _pagesize = value; }
        }

        /// <summary>
        /// page 分页页码
        /// </summary>		
        private int _page;
        /// <summary>
        /// page and pagesize are independent values. Nothing here checks that page falls within the
        /// number of pages or that pagesize is positive.
        /// </summary>
        public int page
        {
            get { return _page; }
            set { _page = value; }
        }

        /// <summary>
        /// tableid 订台ID
        /// </summary>		
        private string _tableid;
        public string tableid
        {
            get { return _tableid; }
            set { _tableid = value; }
        }
    }
}
