/*
 * Serves table-detail queries by handing each call, arguments unchanged, to one sale-detail
 * business object and returning its BusinessResult as is.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using Models;
using Models.DtoModels;

namespace ComBusinessLayer.HostBusiness
{
    public class TableDetailTmpBusiness : ITableDetailTmpBusiness
    {
        /// <summary>
        /// Created with each instance and shared by all three methods.
        /// </summary>
        ISaleDetailTmpBusiness saleDetailBusiness = new SaleDetailTmpBusiness();


        /// <summary>
        /// showLoading defaults to false when omitted.
        /// </summary>
        public BusinessResult GetDetailList(tableMasterTmpDto tableMaster, bool showLoading = false)
        {
            return saleDetailBusiness.GetDetailList(tableMaster, showLoading);
        }

        /// <summary>
        /// The table id is passed on without any check here.
        /// </summary>
        public BusinessResult GetDetailListByTableid(string tableid)
        {
            return saleDetailBusiness.QuerySaleDetailListByTableId(tableid);
        }

        public BusinessResult GetUnionALLDetailList(tableMasterTmpDto tableMaster)
        {
            return saleDetailBusiness.GetUnionALLDetailList(tableMaster);
        }
    }
}
