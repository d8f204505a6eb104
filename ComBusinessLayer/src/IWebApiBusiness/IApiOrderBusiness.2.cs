using Models.DBModels;
using Models.DtoModels;
using Models.SetModels;
using System;

namespace ComBusinessLayer.IWebApiBusiness
{
    public interface IApiOrderBusiness
    {
        /// <summary>
        /// 获取销售单列表
        /// </summary>
        /// <param name="queryOrderParameter"></param>
        /// <returns></returns>
        BusinessResult GetOrderList(QueryOrderParameter queryOrderParameter);

        /// <summary>
        /// 获取对应销售单详情
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        BusinessResult GetOrderDetail(string saleid);

        /// <summary>
        /// 销售单退单操作
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        BusinessResult ReverseOrder(string saleid);

        /// <summary>
        /// 获取销售单操作记录
        /// </summary>
        /// <returns></returns>
        BusinessResult GetOrderLogList(String billno);
        /// <summary>
        /// 返回对应的结算方式
        /// </summary>
        /// <returns></returns>
        BusinessResult GetPCReveCheckout(String billno);
    }
}
