/*
 * Declares order history calls: listing by QueryOrderParameter, dish detail for one sale,
 * reversing a settled order, the reversal log, and data to reprint a reversed checkout.
 */
using Models.DtoModels;

namespace ComBusinessLayer.IWebApiBusiness
{
    /// <summary>
    /// Detail and reversal are keyed by saleid, while the log and reprint lookups take billno, so a
    /// caller working on one order needs both identifiers.
    /// </summary>
    public interface IApiOrderBusiness
    {
        /// <summary>
        /// 根据auth获取订单列表
        /// </summary>
        /// <param name="queryOrderParameter"></param>
        /// <returns></returns>
        BusinessResult GetOrderList(QueryOrderParameter queryOrderParameter);
        /// <summary>
        /// 根据saleid，查询菜品详细信息
        /// </summary>
        /// <returns></returns>
        BusinessResult GetOrderDetail(string saleid);

        /// <summary>
        /// 订单反结账
        /// </summary>
        /// <param name="saleid">销售单据编号</param>
        /// <returns></returns>
        BusinessResult ReverseOrder(string saleid);

        /// <summary>
        /// 反结日志查询
        /// </summary>
        /// <param name="billno">单号</param>
        /// <returns></returns>
        BusinessResult GetOrderLogList(string billno);

        /// <summary>
        /// 查询恢复打印数据
        /// </summary>
        /// <param name="billno">单号</param>
        /// <returns></returns>
        BusinessResult GetPCReveCheckout(string billno);

    }
}
