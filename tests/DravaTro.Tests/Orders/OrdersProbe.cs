// Test helper: the local menu-right lookup that UserAuthManageHelper.CheckUserAuth makes before the
// report, order and print screens act (SysAuthBusiness, CommBusiness.IsSuperSA), run inside a
// ProgramFolderCopy (its own linelaberConfig.db); returns plain values for the test to check.
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using System;

namespace DravaTro.Tests.Orders
{
    public class OrdersProbe : MarshalByRefObject
    {
        public OrdersProbe()
        {
            DravaTro.ViewModelHelper.MapperProfile.InitMapperConfig();
            new DBModelHelper().CheckModelUpdate();
        }

        /// <summary>The roles' rights as the store downloads them from the head office (sys_auth of the shipped seed).</summary>
        public void Seed(string url)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "sys_auth");
        }

        /// <summary>CheckUserAuth's answer for a user of the role and code given.</summary>
        public bool Allowed(string menuid, string roleid, string code)
        {
            var user = new sys_userDto { roleid = roleid, code = code };
            return CommBusiness.IsSuperSA(user) || new SysAuthBusiness().GetSysAuth(menuid, roleid) != null;
        }
    }
}
