using Models.Attributes;
using System;

namespace Models.DtoModels
{
    /// <summary>
    ///时价菜产菜时间 表 实体

    /// </summary>
       [Serializable]
    public class t_bi_product_dateDto : BaseModel
    {
        /// <summary>
        ///门店编码 
        /// </summary>
       public int  spid { get; set; }
        /// <summary>
        ///门店编码 
        /// </summary>
       public int  sid { get; set; }
        /// <summary>
        ///商品编码 
        /// </summary>
       public string  productid { get; set; }
        /// <summary>
        ///时间类型（1、有效时间 2、时间段） 
        /// </summary>
       public int  datetype { get; set; }
        /// <summary>
        ///产菜开始时间 
        /// </summary>
       public DateTime  begindate { get; set; }
        /// <summary>
        ///产菜结束时间 
        /// </summary>
       public DateTime  enddate { get; set; }
        /// <summary>
        ///时间类型(1：周期性 2：一次性) 
        /// </summary>
       public int  cycletype { get; set; }
        /// <summary>
        ///周期性 星期 
        /// </summary>
       public string  saleweek { get; set; }
        /// <summary>
        ///周期性 月份 
        /// </summary>
       public string  salemonth { get; set; }
        /// <summary>
        ///时间 
        /// </summary>
       public string  saletime { get; set; }
        /// <summary>
        ///时间来源 
        /// </summary>
       public int  timetype { get; set; }
       
    }
}
