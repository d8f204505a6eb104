/*
 * Logs in from the local database when the head office cannot be reached, and reads the store's
 * terminals (sys_machine). A user logs in with code and password, or by mobile number, and the
 * password must equal the stored one, as the lock screen and the authorisation dialogs compare it.
 * OffLineLoginData answers the store (found by its account) and the user in ArrayData, as
 * LoginViewModel reads them. The host machine is the terminal with masterflag 1; the other
 * terminals are the tablets and handhelds that use its LAN API.
 */
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer.DbService;

namespace ComBusinessLayer.BaseBusiness
{
    public class LocalLoginBusiness : ILocalLoginBusiness
    {
        public sys_user CodeLogin(string code, string pwd)
        {
            return DbHelper.DbContext.From<sys_user>().Where(u => u.code == code && u.pwd == pwd && u.stopflag == 0).Select().FirstOrDefault();
        }

        public sys_user MobileLogin(string mobile)
        {
            return DbHelper.DbContext.From<sys_user>().Where(u => u.mobile == mobile && u.stopflag == 0).Select().FirstOrDefault();
        }

        public BusunessResult OffLineLoginData(string loginmethod, string account, string code, string pwd)
        {
            var store = DbHelper.DbContext.From<sys_store>().Where(s => s.account == account).Select().FirstOrDefault();
            if (store == null)
            {
                return new BusunessResult(false, "本地没有门店" + account + "的数据，不能离线登录");
            }
            sys_user user = loginmethod == Constants.LOGIN_SYSTEM ? CodeLogin(code, pwd) : MobileLogin(code);
            if (user == null || user.pwd != pwd)
            {
                return new BusunessResult(false, "账号或密码错误");
            }
            return new BusunessResult(true, "", new object[] { store, user });
        }

        public sys_machineDto GetHostMachine()
        {
            var machine = DbHelper.DbContext.From<sys_machine>().Where(m => m.spid == CommBusiness.GetSPID() && m.sid == CommBusiness.GetSID() && m.masterflag == 1).Select().FirstOrDefault();
            return machine == null ? new sys_machineDto() : DtoMapper.Convert<sys_machine, sys_machineDto>(machine);
        }

        public List<sys_machineDto> GetMachineList()
        {
            var list = DbHelper.DbContext.From<sys_machine>().Where(m => m.spid == CommBusiness.SPID && m.sid == CommBusiness.SID && m.masterflag != 1).Select().ToList();
            return DtoMapper.Convert<sys_machine, sys_machineDto>(list);
        }

        public sys_machineDto GetMachineByCode(string code)
        {
            var machine = DbHelper.DbContext.From<sys_machine>().Where(m => m.spid == CommBusiness.SPID && m.sid == CommBusiness.SID && m.code == code).Select().FirstOrDefault();
            return machine == null ? null : DtoMapper.Convert<sys_machine, sys_machineDto>(machine);
        }

        public int GetMachineCount()
        {
            return DbHelper.DbContext.From<sys_machine>().Where(m => m.spid == CommBusiness.SPID && m.sid == CommBusiness.SID && m.masterflag != 1).Count();
        }
    }
}
