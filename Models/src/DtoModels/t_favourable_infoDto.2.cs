using System;

namespace Models.DtoModels
{
    public class t_favourable_infoDto : BaseModel
    {
        private bool _IsSelected;
        private int _qty;
        private int _showdetailflag;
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
        /// 服务器编号
        /// </summary>
        public int spid { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public int sid { get; set; }
        /// <summary>
        /// 优惠编号
        /// </summary>
        public string favid { get; set; }
        /// <summary>
        /// 优惠名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 优惠类型 1:按金额2:按折扣
        /// </summary>
        public int favtype { get; set; }
        /// <summary>
        /// 优惠数量
        /// </summary>
        public int favqty { get; set; }
        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal favamt { get; set; }
        /// <summary>
        /// 客户类型
        /// </summary>
        public string clienttype { get; set; }
        /// <summary>
        /// 优惠来源 1:POS端2:微信端
        /// </summary>
        public int favsource { get; set; }
        /// <summary>
        /// 优惠限额 0不限额
        /// </summary>
        public int favlimit { get; set; }
        /// <summary>
        /// 优惠启用时间起
        /// </summary>
        public DateTime favlevstarttime { get; set; }
        /// <summary>
        /// 优惠启用时间止
        /// </summary>
        public DateTime favlevendtime { get; set; }
        /// <summary>
        /// 优惠基础被促销金额
        /// </summary>
        public decimal favbaseamt { get; set; }
        /// <summary>
        /// 优惠时间标志
        /// </summary>
        public int favtimeflag { get; set; }
        /// <summary>
        /// 优惠周内月内日
        /// </summary>
        public int favtimeday { get; set; }
        /// <summary>
        /// 优惠有效期 起
        /// </summary>
        public DateTime favvalistarttime { get; set; }
        /// <summary>
        /// 优惠有效期 止
        /// </summary>
        public DateTime favvaliendtime { get; set; }
        /// <summary>
        /// 优惠时间段
        /// </summary>
        public string favenioy { get; set; }
        /// <summary>
        /// 优惠优先 0不可用优先
        /// </summary>
        public int stopflag { get; set; }
        /// <summary>
        /// 优惠限量
        /// </summary>
        public int favlimitqty { get; set; }
        /// <summary>
        /// //0无具体产品1按定额2按折扣3按线性4相对数量5按买1赠1
        /// </summary>
        public int proflag { get; set; }
        /// <summary>
        /// 已使用数量
        /// </summary>
        public int qty
        {
            get { return _qty; }
            set
            {
                _qty = value;
                this.RaisePropertyChanged("qty");
            }
        }
      public int showdetailflag
        {
            get { return _showdetailflag; }
            set { 
                _showdetailflag=value;
                this.RaisePropertyChanged("showdetailflag");
            }
        }

        public string storename { get;set; }

        public string pronames { get; set; }
    }
}
