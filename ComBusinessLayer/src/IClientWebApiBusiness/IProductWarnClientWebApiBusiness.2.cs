using Models.DtoModels;
using Models.ProductWarnModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IClientWebApiBusiness
{
    /// <summary>
    /// 配菜接口
    /// </summary>
    public interface IProductWarnClientWebApiBusiness
    {
        /// <summary>
        /// 获取配菜数据
        /// </summary>
        /// <param name="warnfindListParam"></param>
        /// <returns></returns>
        BusinessResult GetProductWarnList(warnfindListDto warnfindListParam);


        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="productwarnlist"></param>
        /// <returns></returns>
        BusinessResult ReplaceProductWarnList(List<t_productwarn_detail_tmpDto> productwarnlist);

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="productwarnlist"></param>
        /// <returns></returns>
        BusinessResult DeleteProductWarnList(List<t_productwarn_detail_tmpDto> productwarnlist);
    }
}
