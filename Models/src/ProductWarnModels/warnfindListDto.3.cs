/*
 * warnfindListDto holds the inputs for a product-warning lookup: product and spec ids, paging
 * values kept as strings, and an isloading flag. Unlike the other models, its setters only store
 * the value and raise no property-change notification, so views bound to these properties are not
 * told when code changes them.
 */
using System;

namespace Models.ProductWarnModels
{
    public class warnfindListDto : BaseModel
    {
        public string productid
        {
            get
            {
                return this._productid;
            }
            set
            {
                this._productid = value;
            }
        }

        public string specid
        {
            get
            {
                return this._specid;
            }
            set
            {
                this._specid = value;
            }
        }

        /// <summary>
        /// is_page, page and pagesize are strings, so callers convert them before any numeric use;
        /// any string, including null, is accepted.
        /// </summary>
        public string is_page
        {
            get
            {
                return this._is_page;
            }
            set
            {
                this._is_page = value;
            }
        }

        public string page
        {
            get
            {
                return this._page;
            }
            set
            {
                this._page = value;
            }
        }

        public string pagesize
        {
            get
            {
                return this._pagesize;
            }
            set
            {
                this._pagesize = value;
            }
        }

        public bool isloading
        {
            get
            {
                return this._isloading;
            }
            // isloading starts false, and changing it notifies no one, the same as the other
            // setters here.
            set
            {
                this._isloading = value;
            }
        }

        /// <summary>
        /// All string fields start null; only isloading has an explicit default.
        /// </summary>
        private String _productid;
        private string _specid;
        private String _is_page;
        private String _page;
        private String _pagesize;
        private bool _isloading = false;
    }
}
