using System.Collections.Generic;

namespace Models.DtoModels.WabApi
{
    /// <summary>
    /// 换桌--合桌 转台order列表
    /// </summary>
    public class TableOpenFullOrderDishesDto
    {
        /// <summary>
        /// 餐台主订单
        /// </summary>
        public tableMasterTmpDto tableMaster { get; set; }
        /// <summary>
        /// 子订单列表
        /// </summary>
        public List<t_sale_detail_tmpDto> detailList { get; set; }
        
        /// <summary>
        /// 餐台的状态
        /// </summary>
        public EnumTableStatus tablestatus { get; set; }
    }
}
