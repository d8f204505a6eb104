/*
 * Reads the detail lines of a table order, routing by machine role. The host reads them through
 * the local TableDetailTmpBusiness, logs any exception to file and returns its message as a failed
 * result. Other machines request the same data from the table web API client, and exceptions from
 * that client are not caught here. Lookup by table id has no remote route and fails on non-host
 * machines.
 */
using ComBusinessLayer.ClientWebApiBusiness;
using ComBusinessLayer.IClientWebApiBusiness;
using Models.DtoModels;
using SeviceLayer;
using System;

namespace ComBusinessLayer.HostBusiness
{
    /// <summary>
    /// 主机订单明细处理
    /// </summary>
    public class HostTableDetailTmpBusiness : ComBusinessLayer.IHostBusiness.IHostTableDetailTmpBusiness
    {
        /// <summary>
        /// Both the local and the remote collaborator are created per instance; each call uses
        /// exactly one of them.
        /// </summary>
        IHostBusiness.ITableDetailTmpBusiness _TableDetailTmpBusiness = new TableDetailTmpBusiness();
        ITableClientWebApiBusiness tableClientWebApiBusiness = new TableClientWebApiBusiness();

        #region 主机查询订单明细
        /// <summary>
        /// 主机查询订单明细
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        public BusinessResult GetDetailList(tableMasterTmpDto tableMaster, bool showLoading = false)
        {
            // Declared without a value; each branch below assigns it before the return.
            BusinessResult businessRes;

            //检查主机标识
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    #region 主机操作
                    // showLoading is passed to the local call here as well as to the remote one.
                    businessRes = _TableDetailTmpBusiness.GetDetailList(tableMaster, showLoading);
                    #endregion
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("主机查询订单明细GetDetailList异常：" + ex.Message);
                    // Unlike the other host classes, the result message is the bare ex.Message;
                    // the method name appears only in the log line.
                    businessRes = new BusinessResult(false, ex.Message);
                }
            }
            else
            {
                //非主机操作                               
                businessRes = tableClientWebApiBusiness.GetTableDetailList(tableMaster, showLoading);
            }

            return businessRes;
        }
        #endregion        
        #region 主机查询订单记录
        /// <summary>
        /// 主机查询订单记录
        /// </summary>
        /// <param name="tableid"></param>
        /// <returns></returns>
        public BusinessResult GetDetailListByTableid(string tableid)
        {
            BusinessResult businessRes;

            //检查主机标识
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    #region 主机操作
                    // Only the host can answer this lookup. A non-host machine gets a failure
                    // asking the user to pick the host, and no remote call is made.
                    businessRes = _TableDetailTmpBusiness.GetDetailListByTableid(tableid);
                    #endregion
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("主机查询订单记录GetDetailListByTableid异常：" + ex.Message);
                    businessRes = new BusinessResult(false, ex.Message);
                }
            }
            else
            {
                //非主机操作
                businessRes = new BusinessResult(false, "当前不是主机,请选择主机查询并操作");
            }

            return businessRes;
        }
        #endregion
        #region 主机查询订单包含套餐明细
        /// <summary>
        /// 主机查询订单包含套餐明细
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        public BusinessResult GetUnionALLDetailList(tableMasterTmpDto tableMaster, bool showLoading = true)
        {
            BusinessResult businessRes;

            //检查主机标识
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    #region 主机操作
                    // The host path drops showLoading, whose default here is true, while the
                    // remote path receives it.
                    businessRes = _TableDetailTmpBusiness.GetUnionALLDetailList(tableMaster);
                    #endregion
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("主机查询订单包含套餐明细GetUnionALLDetailList异常：" + ex.Message);
                    businessRes = new BusinessResult(false, ex.Message);
                }
            }
            else
            {
                //非主机操作                      
                businessRes = tableClientWebApiBusiness.GetUnionALLDetailList(tableMaster, showLoading);
            }

            return businessRes;
        }
        #endregion
    }
}
