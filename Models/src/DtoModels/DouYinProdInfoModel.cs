/*
 * Describes one product group offered by a voucher, with item and group identifiers, the signtype
 * limit and a detail list of selectable products. Only the detail setter raises a change
 * notification. The other setters just store the value.
 */
namespace Models.DtoModels
{
    using System;
    using System.Collections.Generic;
    
    [Serializable]
    public class DouYinProdInfoModel : NotificationObject
    {
        private string _itemid;
        private string _itemname;
        private string _productgroupid;
        private string _productgroupname;
        private int _signtype;
        private List<DouYinProdInfoSignDetailModel> _detail;

        /// <summary>
        /// 商品 id
        /// </summary>
        public string itemid
        {
            get { return _itemid; }
            set { _itemid = value; }
        }

        /// <summary>
        /// 商品 名称
        /// </summary>
        public string itemname
        {
            get { return _itemname; }
            set { _itemname = value; }
        }

        /// <summary>
        /// 第三方平台的商品别名 id
        /// </summary>
        public string productgroupid
        {
            get { return _productgroupid; }
            set { _productgroupid = value; }
        }

        /// <summary>
        /// 第三方平台的商品别名 名称
        /// </summary>
        public string productgroupname
        {
            get { return _productgroupname; }
            set { _productgroupname = value; }
        }


        /// <summary>
        /// 可选择的最大商品数量
        /// </summary>
        public int signtype
        {
            // signtype is stored as given, and nothing here limits how many entries in detail may
            // be selected.
            get { return _signtype; }
            set { _signtype = value; }
        }

        /// <summary>
        /// 可选择的商品
        /// </summary>
        public List<DouYinProdInfoSignDetailModel> detail
        {
            get { return _detail; }
            // The notification fires when the whole list is replaced, not when items inside it are
            // added, removed or toggled.
            set { _detail = value;RaisePropertyChanged("detail"); }
        }

        private int _SaleDetailCount;
        /// <summary>
        /// SaleDetailCount is a plain counter with no notification and no link to detail, so it
        /// changes only when assigned.
        /// </summary>
        public int SaleDetailCount
        {
            get { return _SaleDetailCount; }
            set { _SaleDetailCount = value; }
        }
    }
}
