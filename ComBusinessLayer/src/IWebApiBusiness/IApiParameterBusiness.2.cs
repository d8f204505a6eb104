/*
 * Declares saving of settings: one call takes a bundled parameter DTO, the other a list of product
 * types for discounts.
 */
using Models.DBModels;
using Models.DtoModels;
using Models.ReportModels;
using Models.SetModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IWebApiBusiness
{
    public interface IApiParameterBusiness
    {
        BusinessResult SetParams(AllParamDto allParamDto);
        BusinessResult SetProTypeDiscount(List<t_bi_typeDto> producttypelist);
    }
}
