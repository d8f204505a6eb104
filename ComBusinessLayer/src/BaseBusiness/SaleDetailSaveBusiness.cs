/*
 * Rebuilds a table's order for upload. It reloads the order header, reads the saved order lines
 * and cooking notes for either this order or the merged table's order, and attaches product
 * details, print flags and notes to each line. When the order is merged, the lines and notes are
 * given the current order's saleid. Each step is logged, and the header and lines are returned
 * together in one BusinessResult.
 */
using ComBusinessLayer.IBaseBusiness;
using Dapper;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace ComBusinessLayer.BaseBusiness
{
    public class SaleDetailSaveBusiness : ISaleDetailSaveBusiness
    {
        /// <summary>
        /// Each instance creates its own helper business objects, and every call on that instance
        /// reuses them.
        /// </summary>
        private IProductBusiness productBusiness = new ProductBusiness();
        private ISaleMasterTmpBusiness saleMasterTmpBusiness = new SaleMasterTmpBusiness();
        private ISaleDetailTmpBusiness saleDetailTmpBusiness = new SaleDetailTmpBusiness();

        /// <summary>
        /// Fails with an empty message when tableMaster is null, and with a retry message when no
        /// header is found; otherwise succeeds with an UpSaleMasterTmpParmDto.
        /// </summary>
        public BusinessResult GetSaveProductList(tableMasterTmpDto tableMaster, bool unionFlag, bool showLoading = false)
        {
            if (tableMaster == null) return new BusinessResult(false, "", null, null);
            Log4NetService.NotesToFile($"交易单下载: tableName：'{tableMaster.name}'，saleid: '{tableMaster.tmp?.saleid}'，查询数据库...");
            var saleMasterTmpDto = saleMasterTmpBusiness.GetSaleMasterTmpDto(tableMaster.tmp.saleid);
            if (saleMasterTmpDto == null)
            {
                Log4NetService.NotesToFile($"交易单下载: tableName：'{tableMaster.name}'，saleid: '{tableMaster.tmp?.saleid}'，下载交易单表头数据失败");
                return new BusinessResult(false, "下载失败!请重试.", null, null);
            }
            // The stored header replaces the caller's copy, so the unitableid and saleid used
            // below come from the database.
            tableMaster.tmp = saleMasterTmpDto;
            var saleId = tableMaster.tmp.saleid;
            // This value filters on unionflag: 0 reads the order's own saved rows, and 1 reads the
            // rows saved for a merged order.
            var type = 0;
            if (unionFlag)
            {
                type = 1;
                // If the merged table has no header, saleId stays the current order's id, and only
                // its rows flagged 1 are read.
                var masterHis = saleMasterTmpBusiness.GetSaleMasterTmpDtoByTableID(tableMaster.tmp.unitableid);
                if (masterHis != null)
                {
                    saleId = masterHis.saleid;
                }
            }
            var detailList = this.QuerySaleDetailSaveList(saleId, type);
            var cookList = this.QuerySaleCookSaveList(saleId, type);
            if (detailList != null)
            {
                foreach (var saleDetailTmpDto in detailList)
                {
                    // Clears id, so the returned line carries no row id from the save table.
                    saleDetailTmpDto.id = 0;
                    saleDetailTmpDto.ProductInfo = saleDetailTmpBusiness.GetDetailProductInfo(saleDetailTmpDto);
                    if (saleDetailTmpDto.ProductInfo != null)
                    {
                        saleDetailTmpDto.printflag = saleDetailTmpDto.ProductInfo.printflag;
                        saleDetailTmpDto.labelflag = saleDetailTmpDto.ProductInfo.labelflag;
                    }
                    // Cooking notes are matched to lines by onlyid; a line with no matching notes
                    // keeps its existing cooklist.
                    if (cookList != null && cookList.Any(c => c.onlyid.Equals(saleDetailTmpDto.onlyid)))
                    {
                        saleDetailTmpDto.cooklist = cookList.Where(c => c.onlyid.Equals(saleDetailTmpDto.onlyid)).ToList();
                    }
                    if (unionFlag)
                    {
                        // Moves merged lines and their notes onto the current order by overwriting
                        // saleid.
                        saleDetailTmpDto.saleid = tableMaster.tmp.saleid;
                        saleDetailTmpDto.cooklist?.ForEach(c => c.saleid = saleDetailTmpDto.saleid);
                    }
                }
            }
            Log4NetService.NotesToFile($"交易单下载" + $":tableName：'{tableMaster.name}'，saleid: '{tableMaster.tmp?.saleid}'，数据加载完毕" + $"，detailList：{detailList?.Count()}");
            var result = new UpSaleMasterTmpParmDto { tableMaster = tableMaster, detailList = detailList };
            return new BusinessResult(true, "", result);
        }

        /// <summary>
        /// 查询交易明细数据，如果 unionFlag = 1,是查询主交易单+合并交易单号数据 ，否则就查询主交易单数据
        /// </summary>
        public List<t_sale_detail_tmpDto> QuerySaleDetailSaveList(string saleid, int unionFlag)
        {
            var query = DbHelper.DbContext.From<t_sale_detail_save>()
                .Where(c => c.spid == CommBusiness.SPID && c.sid == CommBusiness.SID && c.saleid == saleid && c.unionflag == unionFlag)
                .Select()
                ?.ToList();
            if (query == null) return null;
            // Keeps lines of one combid together, with groups in first-seen order and higher
            // combflag first inside each group. For example, rows A(comb 1, flag 0), B(comb 2,
            // flag 1), C(comb 1, flag 1) come out as C, A, B.
            var sortedGroups = query.GroupBy(i => i.combid)
                .Select(g => g.OrderByDescending(i => i.combflag))
                .SelectMany(sortedGroup => sortedGroup);
            query = sortedGroups.ToList();
            return DtoMapper.Convert<List<t_sale_detail_save>, List<t_sale_detail_tmpDto>>(query);
        }

        public List<t_sale_cook_tmpDto> QuerySaleCookSaveList(string saleid, int unionFlag)
        {
            var query = DbHelper.DbContext.From<t_sale_cook_save>()
                .Where(c => c.spid == CommBusiness.SPID && c.sid == CommBusiness.SID && c.saleid == saleid && c.unionflag == unionFlag)
                .Select()
                ?.ToList();
            // Returns null rather than an empty list when the query yields null.
            return query != null ? DtoMapper.Convert<List<t_sale_cook_save>, List<t_sale_cook_tmpDto>>(query) : null;
        }
    }
}
