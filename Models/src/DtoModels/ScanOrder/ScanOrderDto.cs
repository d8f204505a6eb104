using System.Collections.Generic;
using Models.DtoModels.OnlineOrder;

namespace Models.DtoModels.ScanOrder
{
    /// <summary>
    /// 扫码点单订单列表
    /// </summary>
    public class ScanOrderDto
    {
        /// <summary>
        /// 总页数
        /// </summary>
        public int pages { get; set; }

        /// <summary>
        /// 总记录条数
        /// </summary>
        public int total { get; set; }
        /// <summary>
        /// 扫码点单订单列表
        /// </summary>
        public List<app_sale_masterDto> ScanOrderList { get; set; }
    }
}
