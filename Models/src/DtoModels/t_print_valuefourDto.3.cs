using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DtoModels
{
    /// <summary>
    /// Dto模型类，用于接口传输对象
    /// </summary>
    [Serializable]
    public class t_print_valuefourDto : BaseModel
    {
        /// <summary>
        /// 现金应补退
        /// </summary>      
        public string cashname { get; set; }
		/// <summary>
        /// 其中：支付宝等扫码付款 
        /// </summary>      
        public string payscan { get; set; }
		/// <summary>
        /// 支付时间
        /// </summary>      
        public string paytime { get; set; }
		/// <summary>
        /// 打印人
        /// </summary>      
        public string printname { get; set; }
		/// <summary>
        /// 打印时间
        /// </summary>      
        public string printtime { get; set; }
		/// <summary>
        /// 收银员
        /// </summary>      
        public string salename { get; set; }
		/// <summary>
        /// 门店地址
        /// </summary>      
        public string storeaddress { get; set; }
		/// <summary>
        /// 门店手机号
        /// </summary>      
        public string storemobile { get; set; }
		/// <summary>
        /// 自定义用途
        /// </summary>      
        public string zdyt { get; set; }
		/// <summary>
        /// 付款信息
        /// </summary>      
        public string payinfo { get; set; }
		
    }
}
