/*
 * Declares host-side reads of a table's ordered dishes, looked up by the table master dto, by a
 * table id string or by a sale id string, plus the merged-table and add-dish views. Every result,
 * the dish list included, comes wrapped in a BusinessResult.
 */
using Models.DtoModels;

namespace ComBusinessLayer.IHostBusiness
{
    /// <summary>
    /// Identical to ITableDetailTmpBusiness except for GetUnionALLDetailList, which here takes a
    /// showLoading flag defaulting to true. All other loading flags in both interfaces default to
    /// false.
    /// </summary>
    public interface IHostTableDetailTmpBusiness
    {
        /// <summary>
        /// 获取餐台详情
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        BusinessResult GetDetailList(tableMasterTmpDto tableMaster, bool showLoading = false);

        /// <summary>
        /// 获取餐台详情
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        BusinessResult GetDetailListByTableid(string tableid);
        /// <summary>
        /// 获取并台而造成的具有相同tableid但是相同台头的所有的saleid对应的台位的菜品天,同时包括被转台的菜品
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        BusinessResult GetUnionALLDetailList(tableMasterTmpDto tableMaster, bool showLoading = true);

        /// <summary>
        /// 查询保存加菜界面面菜品列表,通常情况下是除了正在加菜中的台位的saleid对应的其他餐台的不同saleid
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="unionFlag"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
         BusinessResult GetSaveProductList(tableMasterTmpDto tableMaster, bool unionFlag, bool showLoading = false);
        /// <summary>
        /// 查询点菜页面菜品列表
        /// </summary>
        /// <param name="saleid"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
         BusinessResult GetSaleDetailTmpList(string saleid, bool showLoading = false);

    }
}
