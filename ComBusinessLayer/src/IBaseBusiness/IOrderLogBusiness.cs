using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// 订单日志接口
    /// </summary>
    public interface IOrderLogBusiness
    {
        /// <summary>
        /// 新增单个商品日志
        /// </summary>
        /// <param name="enumLogType"></param>
        /// <param name="master"></param>
        /// <param name="detail"></param>
        /// <returns></returns>
        t_order_logDto NewLog(EnumOrderLogType enumLogType, t_sale_master_tmpDto master, t_sale_detail_tmpDto detail);

        /// <summary>
        ///  新增多个商品日志（调整会员）
        /// </summary>
        /// <param name="enumLogType"></param>
        /// <param name="master"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        t_order_logDto NewLog(EnumOrderLogType enumLogType, t_sale_master_tmpDto master, List<t_sale_detail_tmpDto> detailList);

        /// <summary>
        /// 新建付款日志
        /// </summary>
        /// <param name="master"></param>
        /// <param name="salePayList"></param>
        /// <returns></returns>
        t_order_logDto NewPayLog(t_sale_master_tmpDto master, ObservableCollection<t_sale_paywayDto> salePayList, EnumOrderLogType enumLogType = EnumOrderLogType.Pay);

        /// <summary>
        /// 新建退单日志
        /// </summary>
        /// <param name="enumLogType"></param>
        /// <param name="master"></param>
        /// <param name="salePayList"></param>
        /// <param name="detailList"></param>
        t_order_logDto NewReturnOrderLog(EnumOrderLogType enumLogType, t_sale_master_tmpDto master, List<t_sale_detail_tmpDto> detailList, ObservableCollection<t_sale_paywayDto> salePayList);
    }
}
