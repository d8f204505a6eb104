// Test helper: a store's first start on the head-office stand-in's shipped seed, inside a probe's ProgramFolderCopy whose
// probe has made Program.Main's set-up (AutoMapper, the DB-model check): the TestURL setting, the online login of cashier
// 0001 (LoginProbe.Online), then the loading screen's full download of the tables named (LoginProbe.Download). The
// probe's later calls read what the store downloaded.
using ComBusinessLayer.BaseBusiness;

namespace DravaTro.Tests.Start
{
    public static class StoreDownload
    {
        public static void Seed(string url, params string[] tables)
        {
            Constants.SERVER_URL = url;
            // the login window opens with no one logged in (a probe's own offline cashier would keep the requests offline)
            CommBusiness.systemParam = null;
            DravaTro.Tests.WebApi.HeadOfficeFixture.WarmUp(url);
            var login = new LoginProbe();
            string online = login.Online("demo", "0001", "1234");
            if (!online.StartsWith("in: "))
                throw new System.InvalidOperationException("login: " + online);
            foreach (string table in tables)
                login.Download(table);
            // the store's ids as the business calls read them after login
            CommBusiness.GetSPID();
            CommBusiness.GetSID();
        }
    }
}
