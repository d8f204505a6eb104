using System;

namespace Models.DtoModels
{
    [Serializable]
    public class t_sale_cookDto : BaseModel
    {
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
    }
}
