using Models.ClientModels;

namespace ComBusinessLayer.IWebApiBusiness
{
    /// <summary>
    /// 机器管理
    /// </summary>
    public interface IApiMachinelistBusiness
    {
        /// <summary>
        /// 获取机器列表
        /// </summary>
        /// <returns></returns>
        Models.DtoModels.BusinessResult GetMachineList();
    }
}
