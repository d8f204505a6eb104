/*
 * Carries the filters for a paged table list query: area, card code, page settings, a status
 * string and a source type.
 */
namespace Models.DtoModels.WabApi
{
    public class GetTableInfoListParmDto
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
        public int page
        {
            get { return _page; }
            set { _page = value; }
        }


        /// <summary>
        /// tablestatus  订台表状态
        /// 2:订台单  3:反结没撤销  4:收银  5:结账
        /// </summary>
        private string _tablestatus = "23458";
        /// <summary>
        /// The default string holds every status digit the note lists (2, 3, 4 and 5), plus 8. A
        /// caller that sets its own string replaces the whole default rather than adding to it.
        /// </summary>
        public string tablestatus
        {
            get { return _tablestatus; }
            set { _tablestatus = value; }
        }

        /// <summary>
        /// pagetype : 餐台来源：0：线下，1：线上，2：美团；3：饿了么
        /// </summary>
        private int _pagetype;
        /// <summary>
        /// pagetype starts at 0, the first source in its note, so a request that never sets it
        /// keeps that value.
        /// </summary>
        public int pagetype
        {
            get { return _pagetype; }
            set { _pagetype = value; }
        }
    }
}
