/*
 * Builds and edits order lines before checkout. A new line can be made from a product, from a
 * sold-out warning product or from a combo entry, and a cook option from a cook record. DetailCalc
 * and DetailCalcCookAddAmt recompute a line. ReloadPrice reprices a line against a member and the
 * bill total. Refund lines and present lines are both derived from an existing line with a
 * quantity and a reason. Reads by sale id, table id or merged tables return either plain lists or
 * a BusinessResult.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using Models.DtoModels;
using Models.DBModels;
using ComBusinessLayer.BaseBusiness;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface ISaleDetailTmpBusiness
    {
        t_sale_detail_tmpDto NewSaleDetailTmpDto(t_bi_productDto productDto);
        
        t_sale_detail_tmpDto NewSellOutSaleDetailTmpDto(t_bi_productwarnDto _productDto);
        t_sale_detail_tmpDto NewSaleDetailTmpDto(t_bi_comb_setDto combDetailDto);
        /// <summary>
        /// detailOnlyId defaults to an empty string, so it can be left out.
        /// </summary>
        t_sale_detail_tmpDto GetRefundDtail(t_sale_detail_tmpDto detailDto, decimal qty, string reason, string detailOnlyId = "");
        void DetailDiscount(t_sale_detail_tmpDto detailDto, decimal discount, string reason);
        t_sale_cook_tmpDto NewSaleCookTmpDto(t_product_cookDto cook);
        void DetailCalc(t_sale_detail_tmpDto detailTmpDto);
        string GetCookDesc(List<t_sale_cook_tmpDto> list);
        void DetailCalcCookAddAmt(t_sale_detail_tmpDto detailTmpDto);
        bool IsCombDetail(t_sale_detail_tmpDto detailDto);
        /// <summary>
        /// 是否打印类型的套餐
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        bool IsPrnCombDetail(t_sale_detail_tmpDto detailDto);
        /// <summary>
        /// recalulate defaults to false, so callers must pass true to ask for it.
        /// </summary>
        void ReloadPrice(t_sale_detail_tmpDto detail, t_vip_infoDto member, decimal totalAmt, bool recalulate = false);
        int GetMaxSeqNo(List<t_sale_detail_tmpDto> list);
        /// <summary>
        /// Takes the master, the current list and the new line together, so the master is available
        /// when the line is added.
        /// </summary>
        void DetailListAdd(t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> list, t_sale_detail_tmpDto detailDto);
        t_bi_productDto GetDetailProductInfo(t_sale_detail_tmpDto detail);
        BusinessResult GetDetailList(tableMasterTmpDto tableMaster, bool showLoading = false);
        List<t_sale_detail_tmpDto> QuerySaleDetailList(string saleid);
        /// <summary>
        /// This overload narrows the cook options to one line through onlyid. The overload taking
        /// only saleid returns all of them.
        /// </summary>
        List<t_sale_cook_tmpDto> QuerySaleCookList(string saleid, string onlyid);
        BusinessResult QuerySaleDetailListByTableId(string tableid);
        BusinessResult GetUnionALLDetailList(tableMasterTmpDto tableMaster);
        List<t_sale_cook_tmpDto> QuerySaleCookList(string saleid);
        t_sale_detail_tmpDto GetPresentDtail(t_sale_detail_tmpDto detailDto, decimal qty, string reason);
        BusinessResult GetSaleDetailTmpList(string saleid, bool showLoading = false);
        /// <summary>
        /// Receives the lines with an old amount and a new amount, and returns a list of lines.
        /// </summary>
        List<t_sale_detail_tmpDto> AllocationAmount(List<t_sale_detail_tmpDto> detailList, decimal oldAmount, decimal newAmount);
        /// <summary>
        /// Takes the target master alongside the lines to copy and returns a new list.
        /// </summary>
        List<t_sale_detail_tmpDto> CopyDetails(t_sale_master_tmpDto master, List<t_sale_detail_tmpDto> copyList);
    }
}
