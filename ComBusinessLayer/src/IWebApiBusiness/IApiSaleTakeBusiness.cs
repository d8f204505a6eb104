/*
 * Declares the take-away list operations: uploading a batch of t_sale_takeDto records, paging them
 * by an integer status and a condition string, reading one record's details, and setting its
 * integer status.
 */
using System.Collections.Generic;
using Models.DtoModels;

namespace ComBusinessLayer.IWebApiBusiness
{
    public interface IApiSaleTakeBusiness
    {
        /// <summary>
        /// 上传拿走清单
        /// </summary>
        BusinessResult UpLoad(List<t_sale_takeDto> list);

        /// <summary>
        /// 获取拿走清单
        /// </summary>
        BusinessResult GetSaleTakeList(int status, string cond, int pagesize, int page);

        /// <summary>
        /// 获取明细
        /// </summary>
        BusinessResult GetSaleTakeDetailList(t_sale_takeDto takeDto);

        /// <summary>
        /// 更新拿走清单状态
        /// </summary>
        BusinessResult UpdateSaleTakeStatus(t_sale_takeDto takeDto, int status);

    }
}
