// Test helper: the local menu-right lookup that UserAuthManageHelper.CheckUserAuth makes before the
// report, order and print screens act (SysAuthBusiness, CommBusiness.IsSuperSA), run inside a
// ProgramFolderCopy (its own linelaberConfig.db); returns plain values for the test to check.
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer.DbService;
using System;

namespace DravaTro.Tests.Orders
{
    public class OrdersProbe : MarshalByRefObject
    {
        public OrdersProbe()
        {
            new DBModelHelper().CheckModelUpdate();
        }

        /// <summary>A right given to one role in the local sys_auth table, as the data download writes it.</summary>
        public void Grant(string menuid, string roleid)
        {
            DbHelper.DbContext.From<sys_auth>().Insert(new sys_auth { spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID(), menuid = menuid, roleid = roleid });
        }

        /// <summary>CheckUserAuth's answer for a user of the role and code given.</summary>
        public bool Allowed(string menuid, string roleid, string code)
        {
            var user = new sys_userDto { roleid = roleid, code = code };
            return CommBusiness.IsSuperSA(user) || new SysAuthBusiness().GetSysAuth(menuid, roleid) != null;
        }
    }
}
