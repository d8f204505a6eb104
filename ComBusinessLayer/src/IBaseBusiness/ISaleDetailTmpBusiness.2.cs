/*
 * Declares how the temporary sale detail rows of an open bill are built, priced and queried. A row
 * can be created from a product, a productwarn record or a comb-set entry. Its amounts are worked
 * out with DetailCalc or DetailCalcCookAddAmt, and DetailListAdd places a row into a list under a
 * master. Cook options become t_sale_cook_tmpDto rows that are looked up by saleid, optionally
 * narrowed by onlyid. The queries read the TMP tables by sale, table or union table.
 */
using Models.DtoModels;
using Models.DtoModels.MealOrder;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface ISaleDetailTmpBusiness
    {

        /// <summary>
        /// 构建销售明细类对象
        /// </summary>
        /// <param name="productDto"></param>
        /// <returns></returns>
        t_sale_detail_tmpDto NewSaleDetailTmpDto(t_bi_productDto productDto);


        /// <summary>
        /// Builds a detail row from a t_bi_productwarnDto instead of a product record.
        /// </summary>
        t_sale_detail_tmpDto NewSellOutSaleDetailTmpDto(t_bi_productwarnDto _productDto);
        /// <summary>
        /// 构建销售明细类对象(套餐调用)
        /// </summary>
        /// <param name="combDetailDto"></param>
        /// <returns></returns>
        t_sale_detail_tmpDto NewSaleDetailTmpDto(t_bi_comb_setDto combDetailDto);

        /// <summary>
        /// 计算明细
        /// </summary>
        /// <param name="detailTmpDto"></param>
        void DetailCalc(t_sale_detail_tmpDto detailTmpDto);

        /// <summary>
        /// 加价做法特殊的计算方法
        /// </summary>
        /// <param name="detailTmpDto"></param>
        void DetailCalcCookAddAmt(t_sale_detail_tmpDto detailTmpDto);

        /// <summary>
        /// Produces a refund detail from an existing detail, a quantity and a reason; detailOnlyId
        /// is optional and defaults to an empty string.
        /// </summary>
        t_sale_detail_tmpDto GetRefundDtail(t_sale_detail_tmpDto detailDto, decimal qty, string reason, string detailOnlyId = "");
        /// <summary>
        /// Returns void, so any discount it applies lands on the passed detail or elsewhere, not in
        /// a result.
        /// </summary>
        void DetailDiscount(t_sale_detail_tmpDto detailDto, decimal discount, string reason);

        /// <summary>
        /// Turns a product cook option into a sale cook row; GetCookDesc then renders a list of
        /// such rows as one string.
        /// </summary>
        t_sale_cook_tmpDto NewSaleCookTmpDto(t_product_cookDto cook);
        string GetCookDesc(List<t_sale_cook_tmpDto> list);
        /// <summary>
        /// Answers whether a detail is a comb detail, matching the comb-set overload of
        /// NewSaleDetailTmpDto.
        /// </summary>
        bool IsCombDetail(t_sale_detail_tmpDto detailDto);


        /// <summary>
        /// Reloads a detail's price against a member; the recalulate flag defaults to false.
        /// </summary>
        void ReloadPrice(t_sale_detail_tmpDto detail, t_vip_infoDto member, bool recalulate = false);
        /// <summary>
        /// 获取销售明细最大序号
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        int GetMaxSeqNo(List<t_sale_detail_tmpDto> list);

        /// <summary>
        /// 销售明细增加行
        /// </summary>
        /// <param name="masterDto"></param>
        /// <param name="list"></param>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        void DetailListAdd(t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> list, t_sale_detail_tmpDto detailDto);

        /// <summary>
        /// Maps a detail back to its product record.
        /// </summary>
        t_bi_productDto GetDetailProductInfo(t_sale_detail_tmpDto detail);

        /// <summary>
        /// 获取销售明细
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        BusinessResult GetDetailList(tableMasterTmpDto tableMaster, bool showLoading = false);

        /// <summary>
        /// 根据SaleId查询单据菜品明细(查询TMP表)
        /// </summary>
        /// <param name="saleid">主表单据id</param>
        /// <returns></returns>
        List<t_sale_detail_tmpDto> QuerySaleDetailList(string saleid);

        /// <summary>
        /// 根据SaleId和Onlyid查询的菜品明细(查询TMP表)
        /// </summary>
        /// <param name="saleid"></param>
        /// <param name="onlyid"></param>
        /// <returns></returns>
        List<t_sale_cook_tmpDto> QuerySaleCookList(string saleid, string onlyid);

        /// <summary>
        /// Table-level queries: details by table id, union-table details for a tableMasterTmpDto,
        /// and cook rows by sale id alone, which overloads the saleid-and-onlyid lookup.
        /// </summary>
        BusinessResult QuerySaleDetailListByTableId(string tableid);
        BusinessResult GetUnionALLDetailList(tableMasterTmpDto tableMaster);
        List<t_sale_cook_tmpDto> QuerySaleCookList(String saleid);
    }
}
