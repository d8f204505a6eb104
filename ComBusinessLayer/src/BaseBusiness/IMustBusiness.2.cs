using Models.DtoModels;
using System.Collections.Generic;

namespace ComBusinessLayer.BaseBusiness
{
    public interface IMustBusiness
    {
        /// <summary>
        /// 获取必点菜
        /// </summary>
        /// <param name="areaid"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        List<t_must_masterDto> GetMustMaster(string areaid, int type);

        /// <summary>
        /// 查询需要提示必点菜的单据数量
        /// </summary>
        /// <param name="areaid">区域ID</param>
        /// <param name="type">1:建单提示  2:起订数提示</param>
        /// <returns>单据数量</returns>
        int GetMustMasterCount(string areaid, int type);
    }
}
