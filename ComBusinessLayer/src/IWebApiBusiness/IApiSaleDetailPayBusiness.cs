/*
 * Declares a single lookup of pay records keyed by a sale id string.
 */
using Models.DtoModels;

namespace ComBusinessLayer.IWebApiBusiness
{
    public interface IApiSaleDetailPayBusiness
    {
        BusinessResult GetSalePayFornowList(string saleid);
    }
}
