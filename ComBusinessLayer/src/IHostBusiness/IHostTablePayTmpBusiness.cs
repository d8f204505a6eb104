/*
 * Declares host-side advance payment for a table: payment ways recorded against a sale master and
 * a fornowid, advance records read for a saleid, and change processed for a fornowid. Each call
 * defaults showloading to true.
 */
using Models.DtoModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IHostBusiness
{
    /// <summary>
    /// Same three operations as ITablePayTmpBusiness, which has no loading flags.
    /// </summary>
    public interface IHostTablePayTmpBusiness
    {
        /// <summary>
        /// 台位付款
        /// </summary>
        /// <param name="master"></param>
        /// <param name="fornowid"></param>
        /// <param name="paywaylist"></param>
        /// <returns></returns>
        BusinessResult InsertPayawyFornow(t_sale_master_tmpDto master, string fornowid, List<t_sale_payway_fornowDto> paywaylist, bool showloading = true);
        /// <summary>
        /// 获取台位预付款记录
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        BusinessResult GetSalePayFornowList(string saleid, bool showloading = true);

        /// <summary>
        /// 餘項找零处理接口
        /// </summary>
        /// <param name="master"></param>
        /// <param name="fornowid"></param>        
        /// <returns></returns>
        BusinessResult ReturnFornow(t_sale_master_tmpDto master, string fornowid, bool showloading = true);
    }
}
