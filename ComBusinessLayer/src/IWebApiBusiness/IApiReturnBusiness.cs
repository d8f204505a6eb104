/*
 * Declares one refund call that returns a raw object array rather than a BusinessResult.
 */
using System.Collections.Generic;
using Models.DtoModels;

namespace ComBusinessLayer.IWebApiBusiness
{
    public interface IApiReturnBusiness
    {
        /// <summary>
        /// 退款
        /// </summary>
        object[] ReturnMoney(List<t_sale_paywayDto> salePaywaylist, string billno, bool ispartreturn = false, string rfbillno = "");
    }
}
