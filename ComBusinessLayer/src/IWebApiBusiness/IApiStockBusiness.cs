/*
 * Declares the head office's stock check of ordered items, written from its class (ApiStockBusiness,
 * which names it) and its caller (PosManageHelper.CheckNegativeStock); Data holds the navigateStockDto list.
 */
using Models.DtoModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IWebApiBusiness
{
    public interface IApiStockBusiness
    {
        BusinessResult CheckOrderStock(List<navigateStockDto> list);
    }
}
