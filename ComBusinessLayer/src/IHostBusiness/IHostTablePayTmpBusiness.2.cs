using Models.DtoModels;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.IHostBusiness
{
    public interface IHostTablePayTmpBusiness
    {
        /// <summary>
        /// 保存收银数据时使用
        /// </summary>
        /// <param name="master"></param>
        /// <param name="fornowid"></param>
        /// <param name="paywaylist"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        BusinessResult InsertPayawyFornow(t_sale_master_tmpDto master, String fornowid, List<t_sale_payway_fornowDto> paywaylist, bool showloading = true);
        /// <summary>
        /// 获取收银台结算方式
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        BusinessResult GetSalePayFornowList(string saleid, bool showloading = true);
    }
}
