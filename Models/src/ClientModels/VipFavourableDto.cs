using System;

namespace Models.ClientModels
{
    [Serializable]
    public class VipFavourableDto : NotificationObject
    {
        /// <summary>
        /// 是否选中
        /// </summary>
        private bool _isselected;
        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get
            {
                return this._isselected;
            }
            set
            {
                this._isselected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
        /// <summary>
        /// 应用店铺
        /// </summary>
        private String _storenames;
        /// <summary>
        /// 应用店铺
        /// </summary>
        public String storenames
        {
            get
            {
                return _storenames;
            }
            set
            {
                this._storenames = value;
                RaisePropertyChanged("storenames");
            } 
        }
        private String _pronames;
        /// <summary>
        /// 菜品
        /// </summary>
        public String pronames
        {
            get
            {
                return _pronames;
            }
            set
            {
                this._pronames = value;
                RaisePropertyChanged("pronames");
            }
        }
        /// <summary>
        /// 活动名称
        /// </summary>
        public String name { get; set; }
        public decimal faceamt { get; set; }
        public String fno { get; set; }
        public String fid { get; set; }
        /// <summary>
        /// 活动类型 0-折上折  1-打折(全单) 2-赠菜 3-赠券 4-特价 5-优惠活动
        /// </summary>
        public int favtype { get; set; }
        public decimal favbaseamt { get; set; }
        public String favenioy { get; set; }
        /// <summary>
        /// 全单打折，赠券，优惠时必填，1:折扣 2：赠送 3:优惠
        /// </summary>
        public int proflag { get; set; }
        public String protypes { get; set; }
        public DateTime validstart { get; set; }
        public DateTime validend { get; set; }
        /// <summary>
        /// 历史使用次数
        /// </summary>
        public int count { get; set; }
        private int _showdetailflag;
        /// <summary>
        /// 显示查看详情图标 1可查看 0不可查看
        /// </summary>
        public int showdetailflag
        {
            get
            {
                return _showdetailflag;
            }
            set
            {
                _showdetailflag = value;
                RaisePropertyChanged("showdetailflag");
            }
        }
        public String sids { get; set; }
        private int _qty;
        /// <summary>
        /// 参加此活动的菜品数量
        /// </summary>
        public int qty
        {
            get
            {
                return this._qty;
            }
            set
            {
                this._qty = value;
                RaisePropertyChanged("qty");
            }
        }

        public int billcount { get; set; }
    }
}
