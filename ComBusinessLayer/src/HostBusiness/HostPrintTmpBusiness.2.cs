/*
 * Saves a kitchen print record either locally or remotely, depending on the machine's role. On the
 * host machine it writes through the table print business and turns any exception into a failed
 * result. On any other machine it forwards to the print web API client, whose exceptions are not
 * caught here.
 */
using ComBusinessLayer.ClientWebApiBusiness;
using ComBusinessLayer.IClientWebApiBusiness;
using Models.DtoModels;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.HostBusiness
{
    /// <summary>
    /// 主机打印厨打公单类
    /// </summary>
    public class HostPrintTmpBusiness: IHostBusiness.IHostPrintTmpBusiness
    {
        private IPrintClientWebApiBusiness _IPrintClientWebApiBusiness = new PrintClientWebApiBusiness();
        private ISyncClientWebApiBusiness _ISyncClientWebApiBusiness = new SyncClientWebApiBusiness();
        private IHostBusiness.ITablePrintTmpBusiness _TablePrintTmpBusiness = new TablePrintTmpBusiness();

        #region SavePrintInfo
        public BusinessResult SavePrintLog(tableMasterTmpDto master, List<t_sale_detail_tmpDto> detaillist, bool isloading = false)
        {
            // Every branch assigns this before the return, so no default value is needed.
            BusinessResult businessRes;
            //检查主机标识
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    #region 主机操作
                    businessRes = _TablePrintTmpBusiness.SavePrintLog(master, detaillist, false);
                    #endregion
                }
                catch (Exception ex)
                {
                    // Only ex.Message is kept in the result; the exception itself is not rethrown,
                    // so the caller sees a failed BusinessResult instead.
                    businessRes = new BusinessResult(false, "保存打印记录SavePrintInfo异常：" + ex.Message);
                }
            }
            else
            {
                businessRes = _IPrintClientWebApiBusiness.SavePrintLog(master, detaillist, false);
            }
            return businessRes;
        }
        #endregion
    }
}
