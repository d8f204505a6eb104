/*
 * Declares one call that logs a print of ordered dishes from the table master and dish list, with
 * the same signature as IHostPrintTmpBusiness.SavePrintLog.
 */
using Models.DtoModels;
using System.Collections.Generic; 

namespace ComBusinessLayer.IHostBusiness
{
    public interface ITablePrintTmpBusiness
    {
        /// <summary>
        /// 点菜打印记录日志
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        BusinessResult SavePrintLog(tableMasterTmpDto master, List<t_sale_detail_tmpDto> detaillist, bool isloading = false);
    }
}
