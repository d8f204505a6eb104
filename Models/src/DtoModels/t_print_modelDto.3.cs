using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DtoModels
{
    /// <summary>
    /// Dto模型类，用于接口传输对象
    /// </summary>
    [Serializable]
    public class t_print_modelDto : BaseModel
    {
        /// <summary>
        /// 店铺id
        /// </summary>      
        public int spid { get; set; }
		/// <summary>
        /// 门店id
        /// </summary>      
        public int sid { get; set; }
		/// <summary>
        /// 编码
        /// </summary>      
        public string code { get; set; }
		/// <summary>
        /// 名称
        /// </summary>      
        public string name { get; set; }
		/// <summary>
        /// 打印模版类型 1：CITEN80  2: 出品 3:结存
        /// </summary>      
        public int type { get; set; }
		/// <summary>
        /// 启用标志 0：不启用 1：启用
        /// </summary>      
        public int useflag { get; set; }
		
    }
}
