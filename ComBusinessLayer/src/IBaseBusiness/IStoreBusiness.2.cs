using Models.DBModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// 门店业务接口
    /// </summary>
    public interface IStoreBusiness
    {
        /// <summary>
        /// 根据门店编号获取门店信息
        /// </summary>
        /// <param name="sid">门店编号</param>
        /// <returns></returns>
        sys_store GetStoreById(string sid);

        /// <summary>
        /// 查询门店列表
        /// </summary>
        /// <returns></returns>
        List<sys_store> QueryStoreList();
    }
}
