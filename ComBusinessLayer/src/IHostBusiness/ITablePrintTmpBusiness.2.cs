using Models.DBModels;
using Models.DtoModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IHostBusiness
{
    /// <summary>
    /// 打印接口
    /// </summary>
    public interface ITablePrintTmpBusiness
    {
        /// <summary>
        /// 保存打印日志
        /// </summary>
        /// <param name="master">主单信息</param>
        /// <param name="detaillist">详情信息</param>
        /// <param name="isloading">显示加载框</param>
        /// <returns></returns>
        BusinessResult SavePrintLog(tableMasterTmpDto master, List<t_sale_detail_tmpDto> detaillist, bool isloading = false);
    }
}
