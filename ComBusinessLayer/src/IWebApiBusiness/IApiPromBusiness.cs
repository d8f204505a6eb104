/*
 * Declares two promotion lookups, each evaluated on a bill's master and dish list.
 */
using Models.DtoModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IWebApiBusiness
{
    public interface IApiPromBusiness
    {
        //优惠方案
        BusinessResult GetXtoXPromotionList(t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList);
        /// <summary>
        /// Takes the same inputs as GetXtoXPromotionList.
        /// </summary>
        BusinessResult GetFullToXPromotionList(t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList);
    }
}
