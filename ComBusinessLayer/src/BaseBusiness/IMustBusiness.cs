using Models.DtoModels;
using System.Collections.Generic;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 必点菜业务接口
    /// </summary>
    public interface IMustBusiness
    {
        /// <summary>
        /// 获取必点菜主表
        /// </summary>
        /// <param name="areaid">营业区</param>
        /// <param name="type"></param>
        /// <returns></returns>
        List<t_must_masterDto> GetMustMaster(string areaid, int type);

        /// <summary>
        /// 获取必点菜主表数量
        /// </summary>
        /// <param name="areaid">营业区</param>
        /// <param name="type"></param>
        /// <returns></returns>
        int GetMustMasterCount(string areaid, int type);
    }
}
