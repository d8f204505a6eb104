/*
 * Sends temporary payment-way operations for a sale either to the local database layer or to the
 * web API client, depending on HostCommBusiness.MainMachFlag(). On the local path any exception
 * becomes a failed BusinessResult and is not logged. On the remote path the client's result is
 * returned as is, and its exceptions are not caught here.
 */
using Models.DtoModels;
using SeviceLayer;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.HostBusiness
{
    public class HostTablePayTmpBusiness : IHostBusiness.IHostTablePayTmpBusiness
    {
        private IClientWebApiBusiness.ITableClientWebApiBusiness _TableClientWebApiBusiness = new ClientWebApiBusiness.TableClientWebApiBusiness();

        private IHostBusiness.ITablePayTmpBusiness _TablePayTmpBusiness = new TablePayTmpBusiness();

        /// <summary>
        /// showloading only reaches the remote call. The local insert receives just master,
        /// fornowid and paywaylist.
        /// </summary>
        public BusinessResult InsertPayawyFornow(t_sale_master_tmpDto master, string fornowid, List<t_sale_payway_fornowDto> paywaylist, bool showloading = true)
        {
            BusinessResult result = null;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    result = _TablePayTmpBusiness.InsertPayawyFornow(master,fornowid,paywaylist);
                }
                catch (Exception ex)
                {
                    result = new BusinessResult(false, "@2本机通讯错误信息：" + ex.Message);
                }
            }
            else
            {
                return _TableClientWebApiBusiness.InsertPayawyFornow(master,fornowid,paywaylist, showloading);
            }
            return result;
        }

        public BusinessResult GetSalePayFornowList(string saleid, bool showloading = true)
        {
            BusinessResult result = null;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    result = _TablePayTmpBusiness.GetSalePayFornowList(saleid);
                }
                catch (Exception ex)
                {
                    result = new BusinessResult(false, "@2本机通讯错误信息：" + ex.Message);
                }
            }
            else
            {
                // The remote path calls the client's GetTableSalePayFornowList, which has a
                // different name from the local method.
                return _TableClientWebApiBusiness.GetTableSalePayFornowList(saleid, showloading);
            }
            return result;
        }
    }
}
