/*
 * Carries the query options for the stock-warning product list: product and spec codes, the paging
 * mode with page number and size, and a loading flag.
 */
namespace Models.ProductWarnModels
{
    /// <summary>
    /// 预警商品查询列表对象
    /// </summary>
    public class warnfindListDto:BaseModel
    {
        /// <summary>
        /// These properties are plain wrappers with no change notification, so a view bound to them
        /// is not refreshed when code changes the values.
        /// </summary>
        private string __productid;
        /// <summary>
        /// 商品编码
        /// </summary>
        public string productid
        {
            get { return __productid; }
            set { __productid = value; }
        }

        private string __specid;
        /// <summary>
        /// 规格
        /// </summary>
        public string specid
        {
            get { return __specid; }
            set { __specid = value; }
        }

        /// <summary>
        /// All paging values are strings without initializers, so they start as null until
        /// assigned; only isloading has an explicit default.
        /// </summary>
        private string __is_page;
        /// <summary>
        /// 数据显示方式 0:不分页 1:分页
        /// </summary>
        public string is_page
        {
            get { return __is_page; }
            set { __is_page = value; }
        }

        private string __page;
        /// <summary>
        /// 页码
        /// </summary>
        public string page
        {
            get { return __page; }
            set { __page = value; }
        }

        private string __pagesize;
        /// <summary>
        /// 一页显示数据条数
        /// </summary>
        public string pagesize
        {
            get { return __pagesize; }
            set { __pagesize = value; }
        }

        private bool __isloading = false;
        /// <summary>
        /// 是否正在加载数据
        /// </summary>
        public bool isloading
        {
            get { return __isloading; }
            set { __isloading = value; }
        }

    }
}
