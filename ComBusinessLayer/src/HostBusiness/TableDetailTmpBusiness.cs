/*
 * Passes table order detail queries straight to the sale-detail and saved-product business objects
 * and returns their BusinessResult unchanged, with no logic of its own.
 */
using Models.DBModels;
using Models.DtoModels;
using Models;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IHostBusiness;

namespace ComBusinessLayer.HostBusiness
{
    public class TableDetailTmpBusiness : ITableDetailTmpBusiness
    {

        /// <summary>
        /// Each instance builds its own pair of helpers, which every call below reuses.
        /// </summary>
        ISaleDetailTmpBusiness saleDetailTmpBusiness = new SaleDetailTmpBusiness();
        ISaleDetailSaveBusiness saleDetailSaveBusiness = new SaleDetailSaveBusiness();

        public BusinessResult GetDetailList(tableMasterTmpDto tableMaster,bool showLoading = false)
        {
            // The showLoading flag is passed on as given, here and in the other overloads that
            // take it.
            return saleDetailTmpBusiness.GetDetailList(tableMaster,showLoading);     
        }
        public BusinessResult GetDetailListByTableid(string tableid)
        {
            return saleDetailTmpBusiness.QuerySaleDetailListByTableId(tableid);
        }
        public BusinessResult GetUnionALLDetailList(tableMasterTmpDto tableMaster)
        {
            return saleDetailTmpBusiness.GetUnionALLDetailList(tableMaster);
        }

        public BusinessResult GetSaveProductList(tableMasterTmpDto tableMaster, bool unionFlag,bool showLoading= false)
        {
            // The unionFlag is forwarded unchanged; the saved-product helper decides what it
            // affects.
            return saleDetailSaveBusiness.GetSaveProductList(tableMaster,unionFlag,showLoading);     
        }

        public BusinessResult GetSaleDetailTmpList(string saleid,bool showLoading=false)
        {
            return saleDetailTmpBusiness.GetSaleDetailTmpList(saleid,showLoading);
        }
    }
}
