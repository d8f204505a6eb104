/*
 * Records, lists and reverses a table's payment entries. Each call goes to the local
 * TablePayTmpBusiness when HostCommBusiness.MainMachFlag() marks this till as the main one, and to
 * TableClientWebApiBusiness otherwise. On the local path an exception becomes a failed
 * BusinessResult carrying its message and is not logged. The remote result is returned unchanged,
 * and showloading is used only there.
 */
using System;
using ComBusinessLayer.ClientWebApiBusiness;
using ComBusinessLayer.IClientWebApiBusiness;
using ComBusinessLayer.IHostBusiness;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using SeviceLayer;
using System.Collections.Generic;

namespace ComBusinessLayer.HostBusiness
{
    public class HostTablePayTmpBusiness : IHostTablePayTmpBusiness
    {
        /// <summary>
        /// Remote client, used only on tills other than the main one; each instance creates its
        /// own.
        /// </summary>
        private ITableClientWebApiBusiness clientTableBiz = new TableClientWebApiBusiness();

        /// <summary>
        /// Local payment operations, used only on the main till.
        /// </summary>
        private ITablePayTmpBusiness hostTableBiz = new TablePayTmpBusiness();

        /// <summary>
        /// 保存日志
        /// </summary>
        /// <param name="master"></param>
        /// <param name="fornowid"></param>
        /// <param name="paywaylist"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult InsertPayawyFornow(t_sale_master_tmpDto master, string fornowid,
            List<t_sale_payway_fornowDto> paywaylist, bool showloading = true)
        {
            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.InsertPayawyFornow(master, fornowid, paywaylist);
                }
                catch (Exception e)
                {
                    businessResult = new BusinessResult(false, "结账异常：" + e.Message);
                }
            }
            else
            {
                return clientTableBiz.InsertPayawyFornow(master, fornowid, paywaylist, showloading);
            }
            return businessResult;
        }


        /// <summary>
        /// 获取当前餐桌所有的支付日志
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public BusinessResult GetSalePayFornowList(string saleid, bool showloading = true)
        {
            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.GetSalePayFornowList(saleid);
                }
                catch (Exception e)
                {
                    businessResult = new BusinessResult(false, "获取当前餐桌所有的支付日志异常：" + e.Message);
                }
            }
            else
            {
                return clientTableBiz.GetTableSalePayFornowList(saleid, showloading);
            }

            return businessResult;
        }

        /// <summary>
        /// 反结账
        /// </summary>
        /// <param name="master"></param>
        /// <param name="fornowid"></param>
        /// <returns></returns>
        public BusinessResult ReturnFornow(t_sale_master_tmpDto master, string fornowid, bool showloading = true)
        {
            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.ReturnFornow(master, fornowid);
                }
                catch (Exception e)
                {
                    businessResult = new BusinessResult(false, "反结账异常：" + e.Message);
                }
            }
            else
            {
                return clientTableBiz.ReturnFornow(master, fornowid, showloading);
            }
            return businessResult;
        }
    }
}
