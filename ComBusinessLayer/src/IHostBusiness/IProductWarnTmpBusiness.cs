/*
 * Declares sold-out list handling: a filtered fetch by warnfindListDto, batch replace and delete
 * over t_productwarn_detail_tmpDto lists, and a sync that takes no parameters, all returning
 * BusinessResult.
 */
using System.Collections.Generic;
using Models.DtoModels;
using Models.ProductWarnModels;

namespace ComBusinessLayer.IHostBusiness
{
    
    /// <summary>
    /// Same shapes as IHostProductWarnTmpBusiness, except that the names carry MainMach and the
    /// fetch has no loading flag.
    /// </summary>
    public interface IProductWarnTmpBusiness
    {
        /// <summary>
        /// 获取沽清列表数据
        /// </summary>
        /// <param name="warnfindListParam"></param>
        /// <returns></returns>
        BusinessResult GetMainMachProductWarnList(warnfindListDto warnfindListParam);

        /// <summary>
        /// 替换沽清列表
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        BusinessResult ReplaceMainMachProductWarnList(List<t_productwarn_detail_tmpDto> list);

        /// <summary>
        /// 删除沽清列表
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        BusinessResult DeleteMainMachProductWarnList(List<t_productwarn_detail_tmpDto> list);
        /// <summary>
        /// 同步数据的时候如果网络异常则走本地沽清档
        /// </summary>
        /// <returns></returns>
        BusinessResult SynProductWarnData();
    }
}
