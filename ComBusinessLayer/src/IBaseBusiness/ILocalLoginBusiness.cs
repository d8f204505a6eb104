using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// 本地登录业务接口
    /// </summary>
    public interface ILocalLoginBusiness
    {
        /// <summary>
        /// 根据账号密码转驱动模式（前端专用）
        /// </summary>
        /// <param name="code"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        sys_user CodeLogin(string code, string pwd);
        /// <summary>
        /// 根据账号转驱动模式（前端专用）
        /// </summary>
        /// <param name="mobile"></param>
        /// <returns></returns>
        sys_user MobileLogin(string mobile);

        /// <summary>
        /// 根据本地数据库登录(型号免费加载规则）
        /// </summary>
        /// <returns></returns>
        BusunessResult OffLineLoginData(string loginmethod,string account,string code,string pwd);

        /// <summary>
        /// 获取主机信息
        /// </summary>
        /// <returns></returns>
        sys_machineDto GetHostMachine();

        /// <summary>
        /// 获取平板信息
        /// </summary>
        /// <returns></returns>
        List<sys_machineDto> GetMachineList();

        /// <summary>
        /// MachineCode获取平板信息
        /// </summary>
        /// <returns></returns>
        sys_machineDto GetMachineByCode(string code);

        /// <summary>
        /// 获取点菜宝数量
        /// </summary>
        /// <returns></returns>
        int GetMachineCount();
    }
}
