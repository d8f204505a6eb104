/*
 * Declares one host-side call that logs a print of ordered dishes from the table master and its
 * dish list, with the loading flag off by default.
 */
using Models.DtoModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IHostBusiness
{
    public interface IHostPrintTmpBusiness
    {
        /// <summary>
        /// 点菜打印记录日志
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        BusinessResult SavePrintLog(tableMasterTmpDto master, List<t_sale_detail_tmpDto> detaillist, bool isloading = false);
    }
}
