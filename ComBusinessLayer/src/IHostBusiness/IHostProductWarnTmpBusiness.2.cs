using Models.DtoModels;
using Models.ProductWarnModels;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ComBusinessLayer.IHostBusiness
{
    /// <summary>
    /// 通知配菜
    /// </summary>
    public interface IHostProductWarnTmpBusiness
    {
        /// <summary>
        /// 获取点菜数据
        /// </summary>
        /// <param name="warnfindListParam">查询条件</param>
        /// <param name="isShowLoading">显示加载框</param>
        BusinessResult GetProductWarnList(warnfindListDto warnfindListParam, bool isShowLoading = false);
        /// <summary>
        /// 更新点菜数据
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        BusinessResult ReplaceProductWarnList(List<t_productwarn_detail_tmpDto> list);
        /// <summary>
        /// 删除点菜数据
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        BusinessResult DeleteProductWarnList(List<t_productwarn_detail_tmpDto> list);
        /// <summary>
        /// 将数据保存到本地数据库
        /// </summary>
        /// <returns></returns>
        BusinessResult SynProductWarnData();
    }
}
