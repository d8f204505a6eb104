/*
 * Declares report queries: reservation statistics, plus report-center sales, shift, cash register
 * and royalty reports. Each method takes exactly one query-parameter object, returns a
 * BusinessResult and has no loading flag.
 */
using Models.DtoModels;
using Models.ReportCenterModels.ReportQueryModels;

namespace ComBusinessLayer.IWebApiBusiness
{
    /// <summary>
    /// The regions only group the declarations and change nothing at run time.
    /// GetProductSaleStatisticsReportList and GetProductSalesRankingtList take the same
    /// ProductSaleStatisticsReportQueryParameter type, so one filled parameter object can drive
    /// both the statistics query and the ranking query. Parameter type names such as
    /// ResevreReportQueryParameter and ProductSaleDetailReportQuerParameter are spelled as declared
    /// and must be used exactly as they are.
    /// </summary>
    public interface IApiReportBusiness
    {
        #region 预定统计

        /// <summary>
        /// 取预定统计
        /// </summary>
        BusinessResult GetReserveReportList(ResevreReportQueryParameter resevreReportQueryParameter);

        #endregion

        #region 报表中心

        #region 销售相关

        /// <summary>
        /// 销售明细报表
        /// </summary>
        BusinessResult GetProductSaleDetailReportList(ProductSaleDetailReportQuerParameter productSaleDetailReportQuerParameter);

        /// <summary>
        /// 产品敏感操作报表
        /// </summary>
        BusinessResult GetProductSensitiveOperationReportList(ProductSensitiveOperationReportQueryParameter productSensitiveOperationReportQueryParameter);
        #endregion

        #region 报表

        /// <summary>
        /// 产品销售统计
        /// </summary>
        BusinessResult GetProductSaleStatisticsReportList(ProductSaleStatisticsReportQueryParameter productSaleStatisticsReportQueryParameter);

        /// <summary>
        /// 产品销售排行榜
        /// </summary>
        BusinessResult GetProductSalesRankingtList(ProductSaleStatisticsReportQueryParameter productSaleStatisticsReportQueryParameter);

        /// <summary>
        /// 交班记录表
        /// </summary>
        BusinessResult GetShiftRecordReportList(ShiftRecordReportQueryParameter shiftRecordReportQueryParameter);

        /// <summary>
        /// 收银明细报表
        /// </summary>
        BusinessResult GetCashRegisterDetailsReportList(CashRegisterDetailsReportQueryParameter cashRegisterDetailsReportQueryParameter);

        /// <summary>
        /// 产品提成统计表
        /// </summary>
        BusinessResult GetProductRoyaltyList(ProductRoyaltyReportQueryParameter productRoyaltyReportQueryParameter);

        /// <summary>
        /// 会员提成统计表
        /// </summary>
        BusinessResult GetVipRoyaltyReportList(VipRoyaltyReportQueryParameter vipRoyaltyReportQueryParameter);
        #endregion

        #endregion
    }
}
