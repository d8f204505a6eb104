/*
 * Declares two promotion lookups, each taking a sale master and its detail lines and returning a
 * BusinessResult.
 */
using Models.DtoModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IWebApiBusiness
{
    public interface IApiPromBusiness
    {
        /// <summary>
        /// Takes the same arguments as GetFullToXPromotionList.
        /// </summary>
        BusinessResult GetXtoXPromotionList(t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList);

        /// <summary>
        /// 满赠促销
        /// </summary>
        BusinessResult GetFullToXPromotionList(t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList);

    }
}
