/*
 * Reads the store's users (sys_user) and roles (sys_role) from the local database for the current
 * SPID and SID. QueryUserList returns every user, the sale-user lists only the users not stopped
 * (stopflag 0), which the screens offer as salespeople; the single-user lookups find a user by code
 * or by card (rfid).
 */
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer.DbService;

namespace ComBusinessLayer.BaseBusiness
{
    public class UserBusiness : IUserBusiness
    {
        public List<sys_user> QueryUserList()
        {
            return DbHelper.DbContext.From<sys_user>().Where(u => u.spid == CommBusiness.SPID && u.sid == CommBusiness.SID).Select().ToList();
        }

        public List<sys_user> QuerySaleUserList()
        {
            return DbHelper.DbContext.From<sys_user>().Where(u => u.spid == CommBusiness.SPID && u.sid == CommBusiness.SID && u.stopflag == 0).Select().ToList();
        }

        public List<sys_userDto> QuerySaleUserDtoList()
        {
            return DtoMapper.Convert<sys_user, sys_userDto>(QuerySaleUserList());
        }

        public sys_role GetRoleInfo(string roleid)
        {
            return DbHelper.DbContext.From<sys_role>().Where(r => r.spid == CommBusiness.SPID && r.sid == CommBusiness.SID && r.roleid == roleid).Select().FirstOrDefault();
        }

        public sys_user QueryUserByCode(string code)
        {
            return DbHelper.DbContext.From<sys_user>().Where(u => u.spid == CommBusiness.SPID && u.sid == CommBusiness.SID && u.code == code).Select().FirstOrDefault();
        }

        public sys_user QueryUserByRfid(string rfid)
        {
            return DbHelper.DbContext.From<sys_user>().Where(u => u.spid == CommBusiness.SPID && u.sid == CommBusiness.SID && u.rfid == rfid).Select().FirstOrDefault();
        }

        public sys_userDto QueryUserDtoByCode(string code)
        {
            var user = QueryUserByCode(code);
            return user == null ? null : DtoMapper.Convert<sys_user, sys_userDto>(user);
        }

        public sys_userDto QueryUserDtoByRfid(string rfid)
        {
            var user = QueryUserByRfid(rfid);
            return user == null ? null : DtoMapper.Convert<sys_user, sys_userDto>(user);
        }
    }
}
