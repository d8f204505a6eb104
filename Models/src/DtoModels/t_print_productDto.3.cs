using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DtoModels
{
    /// <summary>
    /// Dto模型类，用于接口传输对象
    /// </summary>
    [Serializable]
    public class t_print_productDto : BaseModel
    {
        /// <summary>
        /// 企业编号
        /// </summary>      
        public int sid { get; set; }
		/// <summary>
        /// 打印机id
        /// </summary>      
        public int printerid { get; set; }
		/// <summary>
        /// 类型 1 厨打 2 商品打印
        /// </summary>      
        public int itype { get; set; }
		/// <summary>
        /// 商品或加料
        /// </summary>      
        public string productid { get; set; }
		/// <summary>
        /// 商品或加料明细
        /// </summary>      
        public string productdetailid { get; set; }
		
    }
}
