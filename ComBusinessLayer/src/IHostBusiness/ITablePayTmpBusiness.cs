/*
 * Declares advance payment for a table: payment ways recorded against a sale master and fornowid,
 * advance records read by saleid, and change handled by fornowid, each returned as a
 * BusinessResult.
 */
using Models.DtoModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IHostBusiness
{
    /// <summary>
    /// Matches IHostTablePayTmpBusiness method for method, minus the trailing showloading
    /// parameters.
    /// </summary>
    public interface ITablePayTmpBusiness
    {
        /// <summary>
        /// 台位付款
        /// </summary>
        /// <param name="master"></param>
        /// <param name="fornowid"></param>
        /// <param name="paywaylist"></param>
        /// <returns></returns>
        BusinessResult InsertPayawyFornow(t_sale_master_tmpDto master, string fornowid, List<t_sale_payway_fornowDto> paywaylist);
        /// <summary>
        /// 获取台位预付款记录
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        BusinessResult GetSalePayFornowList(string saleid);


        /// <summary>
        /// 餘項找零处理接口
        /// </summary>
        /// <param name="master"></param>
        /// <param name="fornowid"></param>        
        /// <returns></returns>
        BusinessResult ReturnFornow(t_sale_master_tmpDto master, string fornowid);
    }
}
