/*
 * Answers table order detail requests by handing each one to a sale-detail service and returning
 * that service's result unchanged, with no logic of its own.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using Models;
using Models.DtoModels;
using SeviceLayer;
using SeviceLayer.DbService;
using SeviceLayer.NetWork;

namespace ComBusinessLayer.HostBusiness
{
    public class TableDetailTmpBusiness : ITableDetailTmpBusiness
    {
        /// <summary>
        /// Each instance builds its own pair of services, which every method below calls into.
        /// </summary>
        ISaleDetailTmpBusiness SaleDetailTmpBusiness = new SaleDetailTmpBusiness();
        ISaleDetailSaveBusiness SaleDetailSaveBusiness = new SaleDetailSaveBusiness();
        public BusinessResult GetDetailList(tableMasterTmpDto tableMaster, bool showLoading = false)
        {
            return SaleDetailTmpBusiness.GetDetailList(tableMaster, showLoading);
        }
        /// <summary>
        /// Table ids are looked up through QuerySaleDetailListByTableId on the temporary
        /// sale-detail service.
        /// </summary>
        public BusinessResult GetDetailListByTableid(string tableid)
        {
            return SaleDetailTmpBusiness.QuerySaleDetailListByTableId(tableid);
        }
        public BusinessResult GetUnionALLDetailList(tableMasterTmpDto tableMaster)
        {
            return SaleDetailTmpBusiness.GetUnionALLDetailList(tableMaster);
        }
        /// <summary>
        /// unionFlag and showLoading pass unchanged to the save service, which decides what they
        /// do.
        /// </summary>
        public BusinessResult GetSaveProductList(tableMasterTmpDto tableMaster, bool unionFlag, bool showLoading = false)
        {
            return SaleDetailSaveBusiness.GetSaveProductList(tableMaster, unionFlag, showLoading);
        }
    }
}
