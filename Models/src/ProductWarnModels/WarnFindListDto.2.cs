/*
 * Carries the query terms for a stock warning lookup: product, spec, paging and whether the server
 * shows a loading bar. The class derives from BaseModel, but none of its setters raise change
 * notices. Bound controls therefore do not refresh when these values are set in code.
 */
namespace  Models.ProductWarnModels
{
    /// <summary>
    /// 预警查询Dto
    /// </summary>
    public class warnfindListDto : BaseModel
    {
        /// <summary>
        /// 根据商品查询,传编号
        /// </summary>
        private string productidV;
        /// <summary>
        /// Defaults to null. The existing comment says it takes a product number rather than an ID.
        /// </summary>
        public string productid
        {
            get { return productidV; }
            set
            {
                productidV = value;
            }
        }

        /// <summary>
        /// 根据规格查询传ID
        /// </summary>
        private string specidV;
        public string specid
        {
            get { return specidV; }
            set
            {
                specidV = value;
            }
        }

        /// <summary>
        /// 分页查询传1，默认传0  0
        /// </summary>
        private string is_pageV;
        /// <summary>
        /// Kept as a string, not a number. Every string field here starts null unless a caller sets
        /// it.
        /// </summary>
        public string is_page
        {
            get { return is_pageV; }
            set
            {
                is_pageV = value;
            }
        }

        /// <summary>
        /// 多少页 1
        /// </summary>
        private string pageV;
        /// <summary>
        /// Page number as a string. It only matters when is_page asks for paging.
        /// </summary>
        public string page
        {
            get { return pageV; }
            set
            {
                pageV = value;
            }
        }

        /// <summary>
        /// 每页显示几行 10
        /// </summary>
        private string pagesizeV;
        /// <summary>
        /// Rows per page as a string. There is no check that it holds a number.
        /// </summary>
        public string pagesize
        {
            get { return pagesizeV; }
            set
            {
                pagesizeV = value;

            }
        }

        /// <summary>
        /// 启用后台服务器加载条  1：启用，0为关闭（默认不传会关闭）
        /// </summary>
        private bool isloadingV;
        /// <summary>
        /// Held as a bool, not the 1/0 the existing comment describes, and it starts false.
        /// </summary>
        public bool isloading
        {
            get { return isloadingV; }
            set
            {
                isloadingV = value;
            }
        }
    }
}
