// Test helper: UpdateProgram taking the store's queue on the broker, run inside a
// ProgramFolderCopy (its own linelaberConfig.db and statics); each call returns plain values.
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DBModels;
using Models.DtoModels;
using System;
using System.Linq;
using System.Threading;

namespace DravaTro.Tests.Queue
{
    public class QueueProbe : MarshalByRefObject
    {
        string[] printed;

        /// <summary>What the login and the main window do: store the broker's address, then RabbitUpdate(true).</summary>
        public void Start(string brokerHost, string account, string store)
        {
            DravaTro.ViewModelHelper.MapperProfile.InitMapperConfig();
            new DBModelHelper().CheckModelUpdate();
            CommBusiness.systemParam = new SystemParam { IsOnline = false, StoreInfo = new sys_store { id = 1, spid = 1, account = account, code = store } };
            new ParamBusiness().UpdateParameter(new t_bi_parameter(0, 0, Constants.RabbitMQServerIP, brokerHost, ""));
            MsgBusiness.PrintTicketAction = forms => printed = forms == null ? new string[0] : forms.Select(f => f.print.code).ToArray();
            UpdateProgram.Start(1, account, store, "01", 0);
        }

        public void Stop()
        {
            UpdateProgram.Exit();
        }

        static bool WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 300 && !done(); i++)
            {
                Thread.Sleep(100);
            }
            return done();
        }

        /// <summary>The sync-time parameter once it holds the value, or what it holds after 30 s.</summary>
        public string SyncTimeParameter(string expected)
        {
            IParamBusiness paramBusiness = new ParamBusiness();
            WaitFor(() => paramBusiness.GetParameter(0, "RequestSynDataTime", "")?.value == expected);
            return paramBusiness.GetParameter(0, "RequestSynDataTime", "")?.value;
        }

        public string[] PrintedTickets()
        {
            WaitFor(() => printed != null);
            return printed;
        }

        string cleared;

        /// <summary>This register as the store's PC register (the host), or as an extension.</summary>
        public void SetMallOrderFlag(bool pcRegister)
        {
            CommBusiness.MachGetMallOrder = pcRegister ? CommBusiness.MachGetMallOrder_PCCashRegister : "0";
            MsgBusiness.ClearTableTmpAction = obj => cleared = obj["Data"].ToString();
        }

        bool tableRefreshed;

        /// <summary>This register as the store's PC register (the host), online with the head office at url, in the
        /// store sid/spid; the table screen's refresh (MsgBusiness.UpdateTableAction) is watched.</summary>
        public void HostOf(string url, int sid, int spid)
        {
            Constants.SERVER_URL = url;
            CommBusiness.systemParam.IsOnline = true;
            CommBusiness.systemParam.SysUserModel = new sys_user { userid = "u1", name = "cashier" };
            CommBusiness.systemParam.StoreInfo.id = sid;
            CommBusiness.systemParam.StoreInfo.spid = spid;
            DravaTro.Tests.WebApi.HeadOfficeFixture.WarmUp(url);
            CommBusiness.MachGetMallOrder = CommBusiness.MachGetMallOrder_PCCashRegister;
            MsgBusiness.UpdateTableAction = () => tableRefreshed = true;
        }

        /// <summary>Once the table screen was told to refresh (or after 30 s): whether it was, and the sale saved
        /// under saleid as the saved-sale query reads it (QuerySaleMaster): its table and the pay lines kept.</summary>
        public string[] SavedSaleAfterRefresh(string saleid)
        {
            WaitFor(() => tableRefreshed);
            var sale = new SaleMasterBusiness().QuerySaleMaster(saleid);
            return new[] { tableRefreshed.ToString(), sale?.tableno, new PayBusiness().GetSalePaywayList(saleid).Count.ToString() };
        }

        /// <summary>The Data of the clear-table message the table screen received, once it has one (else null).</summary>
        public string ClearedTable(bool wait)
        {
            if (wait)
            {
                WaitFor(() => cleared != null);
            }
            return cleared;
        }
    }
}
