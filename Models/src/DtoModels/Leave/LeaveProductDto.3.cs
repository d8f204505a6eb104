using System;

namespace Models.DtoModels.Leave
{
    /// <summary>
    /// 请假物料
    /// </summary>
    public class LeaveProductDto
    {
        /// <summary>
        /// 物料ID
        /// </summary>
        public String productid { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal qty { get; set; }
        /// <summary>
        /// 规格
        /// </summary>
        public String specid { get; set; }
    }
}
