/*
 * Looks up staff by code or by RFID card, each available as a sys_user DB model or as a
 * sys_userDto. Also returns the full user list, the sales staff in both forms, and a role by id.
 */
using System.Collections.Generic;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using System.Data.SQLite;
using Models.DtoModels;
using Models.DBModels;
namespace ComBusinessLayer.IBaseBusiness
{
    public interface IUserBusiness
    {
        List<sys_user> QueryUserList();
        List<sys_user> QuerySaleUserList();
        List<sys_userDto> QuerySaleUserDtoList();
        sys_role GetRoleInfo(string roleid);
        sys_user QueryUserByCode(string code);
        sys_user QueryUserByRfid(string rfid);
        sys_userDto QueryUserDtoByCode(string code);
        sys_userDto QueryUserDtoByRfid(string rfid);
    }
}
