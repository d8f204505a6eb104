/*
 * Stores a print log for an order and its detail lines. The call is routed by whether this device
 * is the main machine. The main machine writes through the local TablePrintTmpBusiness. Any other
 * device sends the same data to the main machine through the print web-API client.
 */
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IClientWebApiBusiness;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.ClientWebApiBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.ServiceHelper;
using ComBusinessLayer.WebApiBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
using SeviceLayer;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.HostBusiness
{
    public class HostPrintTmpBusiness : IHostPrintTmpBusiness
    {
        IPrintClientWebApiBusiness printClientWebApiBusiness = new PrintClientWebApiBusiness();
        ISyncClientWebApiBusiness SyncClientWebApiBusiness = new SyncClientWebApiBusiness();
        ITablePrintTmpBusiness tablePrintTmpBusiness = new TablePrintTmpBusiness();


        /// <summary>存储打印日志</summary>
        public BusinessResult SavePrintLog(tableMasterTmpDto master, List<t_sale_detail_tmpDto> detaillist, bool isloading = false)
        {
            BusinessResult rs;
            // The main-machine flag is read again on every call, so routing follows the current
            // setting.
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    rs = tablePrintTmpBusiness.SavePrintLog(master, detaillist, false);
                }
                catch (Exception ex)
                {
                    // Only the local path is wrapped: its exceptions become a failed result
                    // carrying the exception message.
                    rs = new BusinessResult(false, "获取订单统计信息异常,请重新登录:" + ex.Message);
                }
            }
            else
            {
                // The remote call isn't caught here, so an exception from the web client reaches
                // the caller.
                return printClientWebApiBusiness.SavePrintLog(master, detaillist, false);
            }
            return rs;
        }
    }
}
