// Test helper: the login window's offline path as LoginViewModel.2 joins it (LocalLoginBusiness over the
// local database), run inside a ProgramFolderCopy; returns plain values for the test to check.
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using SeviceLayer.DbService;
using System;

namespace DravaTro.Tests.Start
{
    public class StartProbe : MarshalByRefObject
    {
        /// <summary>Program.Main's DB-model check, then a store and one cashier in the local database.</summary>
        public void Seed(string account, string code, string mobile, string pwd)
        {
            new DBModelHelper().CheckModelUpdate();
            DbHelper.DbContext.From<sys_store>().Insert(new sys_store { account = account });
            DbHelper.DbContext.From<sys_user>().Insert(new sys_user { code = code, mobile = mobile, pwd = pwd, stopflag = 0 });
        }

        /// <summary>LoginViewModel.2.OffLineLoginData: the login mode it keeps, the account shown, code and password.</summary>
        public string OffLine(bool byPhone, string account, string code, string pwd)
        {
            var result = new LocalLoginBusiness().OffLineLoginData(byPhone ? Constants.LOGIN_PHONE : Constants.LOGIN_SYSTEM, account, code, pwd);
            if (!result.Success)
            {
                return "refused: " + result.Message;
            }
            var user = (sys_user)result.ArrayData[1];
            return "in: " + ((sys_store)result.ArrayData[0]).account + "/" + user.code;
        }
    }
}
