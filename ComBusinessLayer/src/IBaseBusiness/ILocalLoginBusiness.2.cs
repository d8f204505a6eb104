using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface ILocalLoginBusiness
    {
        /// <summary>
        /// 工号密码登录
        /// </summary>
        /// <param name="code"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        sys_user CodeLogin(string code, string pwd);

        /// <summary>
        /// 手机登录
        /// </summary>
        /// <param name="mobile"></param>
        /// <returns></returns>
        sys_user MobileLogin(string mobile);

        /// <summary>
        /// 离线接口
        /// </summary>
        /// <param name="loginmethod"></param>
        /// <param name="account"></param>
        /// <param name="code"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        BusunessResult OffLineLoginData(string loginmethod, string account, string code, string pwd);

        /// <summary>
        /// 获取主机
        /// </summary>
        /// <returns></returns>
        sys_machineDto GetHostMachine();
        /// <summary>
        /// 获取机器列表
        /// </summary>
        /// <returns></returns>
        List<sys_machineDto> GetMachineList();

        /// <summary>
        /// 根据机器code获取机器相关信息
        /// </summary>
        /// <param name="code">机器code</param>
        /// <returns>机器相关信息</returns>
        sys_machineDto GetMachineByCode(string code);

        /// <summary>
        /// 查询机器数
        /// </summary>
        /// <returns>机器数</returns>
        int GetMachineCount();
    }
}
