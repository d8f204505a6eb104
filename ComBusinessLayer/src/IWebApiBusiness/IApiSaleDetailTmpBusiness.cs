/*
 * Declares lookups of bill detail lines, two of them keyed by a table master DTO.
 */
using Models.DtoModels;

namespace ComBusinessLayer.IWebApiBusiness
{
    public interface IApiSaleDetailTmpBusiness
    {
        /// <summary>
        /// 获取当前账单的明细菜单
        /// </summary>
        BusinessResult GetDetailList(tableMasterTmpDto tableMaster, bool showLoading = false);

        /// <summary>
        /// 获取当前账单+合并桌账单的明细菜单
        /// </summary>
        BusinessResult GetUnionALLDetailList(tableMasterTmpDto tableMaster);


        /// <summary>
        /// Keyed only by a table id string, with no loading flag.
        /// </summary>
        BusinessResult GetTableDetailList(string tableid);
    }
}
