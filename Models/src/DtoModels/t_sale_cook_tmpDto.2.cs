using System;
using System.Windows;

namespace Models.DtoModels
{
    [Serializable]
    public class t_sale_cook_tmpDto : BaseModel
    {
        private string _ShowCookDesc;
        /// <summary>
        /// 服务器编号
        /// </summary>
        public int spid { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public int sid { get; set; }
        /// <summary>
        /// 订单编号
        /// </summary>
        public string saleid { get; set; }
        /// <summary>
        /// 唯一识别ID
        /// </summary>
        public string onlyid { get; set; }
        /// <summary>
        /// 做法编号
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 做法口味名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 做法原价
        /// </summary>
        public decimal price { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal qty { get; set; }
        /// <summary>
        /// 类型 1:加价 2:减价
        /// </summary>
        public int ptype { get; set; }

        public virtual string showCookDesc
        {
            get
            {
                if (qty <= 1)
                {
                    return name;
                }
                else
                {
                    return name + "(" + qty.ToString("F2") + ")";
                }
            }
            set { _ShowCookDesc = value; this.RaisePropertyChanged("showCookDesc"); }
        }
        /// <summary>
        /// 做法的唯一标示
        /// </summary>
        public string cookonlyid { get; set; }
    }
}
