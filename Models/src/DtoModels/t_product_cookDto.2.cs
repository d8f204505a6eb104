using System;

namespace Models.DtoModels
{
    [Serializable]
    public class t_product_cookDto : BaseModel
    {
        private decimal _price;
        private decimal _qty;
        private bool _IsSelected;
        /// <summary>
        /// 服务器编号
        /// </summary>
        public int spid { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public int sid { get; set; }
        /// <summary>
        /// 产品编号
        /// </summary>
        public string productid { get; set; }
        /// <summary>
        /// 做法编号
        /// </summary>
        public string cookcode { get; set; }
        /// <summary>
        /// 做法口味名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 做法组
        /// </summary>
        public string groupid { get; set; }
        /// <summary>
        /// 做法原价
        /// </summary>
        public decimal price
        {
            get { return _price; }
            set
            {
                _price = value;
                this.RaisePropertyChanged("price");
            }
        }
        /// <summary>
        /// 做法价格类型 1：加价 2：减价
        /// </summary>
        public int ptype { get; set; }
        /// <summary>
        /// 做法必选标志 0：非必要 1：必选
        /// </summary>
        public int mandatoryflag { get; set; }
        /// <summary>
        /// 做法必选默认值
        /// </summary>
        public decimal mandatoryqty { get; set; }
        /// <summary>
        /// 做法最大份数标志 0：非必要 1：最大份数限制
        /// </summary>
        public int maximumflag { get; set; }
        /// <summary>
        /// 做法最大份数
        /// </summary>
        public decimal maximum { get; set; }
        /// <summary>
        /// 做法数量
        /// </summary>
        public decimal qty
        {
            get { return _qty; }
            set
            {
                _qty = value;
                this.RaisePropertyChanged("qty");
            }
        }
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                this.RaisePropertyChanged("IsSelected");
            }
        }
        /// <summary>
        /// 分量标识 0：不允许输入 1：允许输入
        /// </summary>
        public int editqtyflag { get; set; }
        /// <summary>
        /// 显示标识 0：不显示 1：默认显示
        /// </summary>
        public int defrecommend { get; set; }
        /// <summary>
        /// 传菜临时备份
        /// </summary>
        public decimal bakqty { get; set; }
        /// <summary>
        /// 做法的下单顺序
        /// </summary>
        public int ClickSeq { get; set; }
    }
}
