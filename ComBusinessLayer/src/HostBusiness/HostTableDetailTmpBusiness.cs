/*
 * Serves order detail queries for tables, choosing the source on each call. The main machine reads
 * its own tables through TableDetailTmpBusiness. Other devices ask the main machine through the
 * table web-API client with the same arguments. On the local path any exception is logged to file
 * and returned as a failed result holding the raw exception message. Remote calls return the
 * client's result directly, and their exceptions are not caught here. One query, lookup by table
 * id, is served only on the main machine.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IClientWebApiBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.ServiceHelper;
using ComBusinessLayer.WebApiBusiness;
using ComBusinessLayer.ClientWebApiBusiness;
using Microsoft.Win32;
using Models.DtoModels;
using SeviceLayer;
using System;

namespace ComBusinessLayer.HostBusiness
{
    public class HostTableDetailTmpBusiness : IHostTableDetailTmpBusiness
    {
        ITableClientWebApiBusiness tableClientWebApiBusiness = new TableClientWebApiBusiness();
        ITableDetailTmpBusiness tableDetailTmpBusiness = new TableDetailTmpBusiness();
        /// <summary>获取订单Detail列表</summary>
        public BusinessResult GetDetailList(tableMasterTmpDto tableMaster, bool showLoading = false)
        {
            BusinessResult rs;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    // The showLoading flag is passed on locally as well as remotely.
                    rs = tableDetailTmpBusiness.GetDetailList(tableMaster, showLoading);
                }
                catch (Exception ex)
                {
                    // The logged text differs from the returned message, which holds only the
                    // exception text.
                    SeviceLayer.Log4NetService.NotesToFile("获取订单统计信息异常,请重新登录:" + ex.Message);
                    rs = new BusinessResult(false, ex.Message);
                }
            }
            else
            {
                // Client devices get the result from the main machine's web service as returned.
                return tableClientWebApiBusiness.GetTableDetailList(tableMaster, showLoading);
            }
            return rs;
        }
        /// <summary>获取订单Detail列表</summary>
        public BusinessResult GetDetailListByTableid(string tableid)
        {
            BusinessResult rs;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    // A local table-id lookup; there is no remote counterpart.
                    rs = tableDetailTmpBusiness.GetDetailListByTableid(tableid);
                }
                catch (Exception ex)
                {
                    SeviceLayer.Log4NetService.NotesToFile("获取订单统计信息异常,请重新登录:" + ex.Message);
                    rs = new BusinessResult(false, ex.Message);
                }
            }
            else
            {
                // A client device gets a failed result at once, without any network call.
                return new BusinessResult(false, "非主机不能获取");
            }
            return rs;
        }

        /// <summary>获取合并订单Detail</summary>
        public BusinessResult GetUnionALLDetailList(tableMasterTmpDto tableMaster, bool showLoading = true)
        {
            BusinessResult rs;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    // Unlike the remote branch, the local call gets no showLoading value.
                    rs = tableDetailTmpBusiness.GetUnionALLDetailList(tableMaster);
                }
                catch (Exception ex)
                {
                    SeviceLayer.Log4NetService.NotesToFile("获取订单统计信息异常,请重新登录:" + ex.Message);
                    rs = new BusinessResult(false, ex.Message);
                }
            }
            else
            {
                // Here showLoading defaults to true, unlike the other queries.
                return tableClientWebApiBusiness.GetUnionALLDetailList(tableMaster, showLoading);
            }
            return rs;
        }

        /// <summary>获取订单的List</summary>
        public BusinessResult GetSaveProductList(tableMasterTmpDto tableMaster, bool unionFlag, bool showLoading = false)
        {
            BusinessResult rs;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    // The unionFlag is passed unchanged to both the local and the remote query.
                    rs = tableDetailTmpBusiness.GetSaveProductList(tableMaster, unionFlag, showLoading);
                }
                catch (Exception ex)
                {
                    SeviceLayer.Log4NetService.NotesToFile("获取订单统计信息异常,请重新登录:" + ex.Message);
                    rs = new BusinessResult(false, ex.Message);
                }
            }
            else
            {
                // Remote path for client devices, with the same three arguments as the local call.
                return tableClientWebApiBusiness.GetSaveProductList(tableMaster, unionFlag, showLoading);
            }
            return rs;
        }
        /// <summary>
        /// 查询获取出取出餐汇总显示
        /// </summary>
        /// <param name="saleid"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public BusinessResult GetSaleDetailTmpList(string saleid, bool showLoading = false)
        {
            BusinessResult rs;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    // Looks up by sale id rather than by a table object.
                    rs = tableDetailTmpBusiness.GetSaleDetailTmpList(saleid, showLoading);
                }
                catch (Exception ex)
                {
                    // This log text names the meal pick-up summary query, while the returned
                    // message holds only the exception text.
                    SeviceLayer.Log4NetService.NotesToFile(" 查询获取出取出餐汇总显示异常:" + ex.Message);
                    rs = new BusinessResult(false, ex.Message);
                }
            }
            else
            {
                // Client devices query the main machine's web service for the same sale id.
                return tableClientWebApiBusiness.GetSaleDetailTmpList(saleid, showLoading);
            }
            return rs;
        }
    }
}
