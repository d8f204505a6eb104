/*
 * Declares host-side sold-out list handling: a filtered fetch driven by warnfindListDto, batch
 * replace and delete over lists of t_productwarn_detail_tmpDto rows, and a sync that takes no
 * parameters. Only the fetch has a loading flag, defaulting to off, while replace, delete and sync
 * take none.
 */
using System.Collections.Generic;
using Models.DtoModels;
using Models.ProductWarnModels;

namespace ComBusinessLayer.IHostBusiness
{
    /// <summary>
    /// Same shapes as IProductWarnTmpBusiness, but with method names that have no MainMach part.
    /// </summary>
    public interface IHostProductWarnTmpBusiness
    {
        /// <summary>
        /// 获取沽清列表数据
        /// </summary>
        /// <param name="warnfindListParam"></param>
        /// <returns></returns>
        BusinessResult GetProductWarnList(warnfindListDto warnfindListParam,bool isShowLoading=false);

        /// <summary>
        /// 替换沽清列表
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        BusinessResult ReplaceProductWarnList(List<t_productwarn_detail_tmpDto> list);

        /// <summary>
        /// 删除沽清列表
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        BusinessResult DeleteProductWarnList(List<t_productwarn_detail_tmpDto> list);
        /// <summary>
        /// 同步数据的时候如果网络异常则走本地沽清档
        /// </summary>
        /// <returns></returns>
        BusinessResult SynProductWarnData();
    }
}
