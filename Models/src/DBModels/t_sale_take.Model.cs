using System;

namespace Models.DBModels
{
    using Model.Attributes;
    using Models.Attributes;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// 上传预结算表
    /// </summary>
    [LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_sale_take : BaseModel
    {
        /// <summary>
        /// 默认：0
        /// </summary>        
        public int spid { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>        
        public int sid { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>
        [MaxLength(20)] 
        public string saleid { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>
        [MaxLength(30)] 
        public string billno { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>        
        public DateTime billdate { get; set; } 

        /// <summary>
        /// 默认：30
        /// </summary>        
        public int billtype { get; set; } = 1;

        /// <summary>
        /// 默认：0
        /// </summary>
        [MaxLength(30)] 
        public string flowno { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>
        [MaxLength(20)] 
        public string machno { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>
        [MaxLength(30)] 
        public string client { get; set; } = "";

        /// <summary>
        /// 默认：0
        /// </summary>
        [MaxLength(30)] 
        public string mallbillid { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>        
        public int upflag { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>        
        public int appupdateflag { get; set; } = 1;

        /// <summary>
        /// 默认：0.0000
        /// </summary>        
        public decimal retailamt { get; set; } 

        /// <summary>
        /// 默认：0.0000
        /// </summary>        
        public decimal amt { get; set; } 

        /// <summary>
        /// 默认：0.0000
        /// </summary>        
        public decimal dscamt { get; set; } 

        /// <summary>
        /// 自动填写，用于生成自动索引
        /// </summary>
        [Index("spid", "sid", "saleid")]
        [NotMapped]
        public string Index_sale_take_saleid { get; set; }
    }
}
