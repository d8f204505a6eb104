// Test helper: a store's first start on the head-office stand-in's shipped seed, inside a probe's ProgramFolderCopy:
// Program.Main's set-up and the online login of cashier 0001 (LoginProbe.Start, Online), then the loading screen's full
// download of the tables named (LoginProbe.Download). The probe's later calls read what the store downloaded.
using ComBusinessLayer.BaseBusiness;

namespace DravaTro.Tests.Start
{
    public static class StoreDownload
    {
        public static void Seed(string url, params string[] tables)
        {
            var login = new LoginProbe();
            login.Start(url);
            login.Online("demo", "0001", "1234");
            foreach (string table in tables)
                login.Download(table);
            // the store's ids as the business calls read them after login
            CommBusiness.GetSPID();
            CommBusiness.GetSID();
        }
    }
}
