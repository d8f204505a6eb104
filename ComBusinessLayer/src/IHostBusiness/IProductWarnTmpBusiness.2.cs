using Models.DtoModels;
using Models.ProductWarnModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IHostBusiness
{
    /// <summary>
    /// 通知配菜
    /// </summary>
    public interface IProductWarnTmpBusiness
    {
        /// <summary>
        /// 获取点菜数据
        /// </summary>
        /// <param name="warnfindListParam">查询条件</param>
        BusinessResult GetMainMachProductWarnList(warnfindListDto warnfindListParam);
        /// <summary>
        /// 更新点菜数据
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        BusinessResult ReplaceMainMachProductWarnList(List<t_productwarn_detail_tmpDto> list);
        /// <summary>
        /// 删除点菜数据
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        BusinessResult DeleteMainMachProductWarnList(List<t_productwarn_detail_tmpDto> list);
        /// <summary>
        /// 将数据保存到本地数据库
        /// </summary>
        /// <returns></returns>
        BusinessResult SynProductWarnData();
    }
}
