using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface IOrderLogBusiness
    {
        /// <summary>
        /// 单个菜品
        /// </summary>
        /// <param name="enumLogType"></param>
        /// <param name="master"></param>
        /// <param name="detail"></param>
        /// <returns></returns>
        t_order_logDto NewLog(EnumOrderLogType enumLogType, t_sale_master_tmpDto master, t_sale_detail_tmpDto detail);

        /// <summary>
        /// 多个菜品
        /// </summary>
        /// <param name="enumLogType"></param>
        /// <param name="master"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        t_order_logDto NewLog(EnumOrderLogType enumLogType, t_sale_master_tmpDto master, List<t_sale_detail_tmpDto> detailList);
        /// <summary>
        /// 支付记录
        /// </summary>
        /// <param name="master"></param>
        /// <param name="salePayList"></param>
        /// <param name="enumLogType"></param>
        /// <returns></returns>
        t_order_logDto NewPayLog(t_sale_master_tmpDto master, ObservableCollection<t_sale_paywayDto> salePayList, EnumOrderLogType enumLogType = EnumOrderLogType.Pay);

        t_order_logDto NewReturnOrderLog(EnumOrderLogType enumLogType, t_sale_master_tmpDto master, List<t_sale_detail_tmpDto> detailList, ObservableCollection<t_sale_paywayDto> salePayList);

    }
}
