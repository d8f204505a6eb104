// Test helper: a register of the head-office stand-in's LAN store (seed lan_store) from a fresh start, inside a
// ProgramFolderCopy: Program.Main's set-up and the online login (LoginProbe), the loading screen's download, then
// MainViewModel.Init's InitMachineStatus and the landing table screen's calls in the view models' order; plain values back.
using BelvaVo;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.ClientWebApiBusiness;
using ComBusinessLayer.HostBusiness;
using DravaTro.Tests.Start;
using DravaTro.ViewModelHelper;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DravaTro.Tests.LanStore
{
    public class LanStoreProbe : MarshalByRefObject
    {
        readonly HostTableMasterTmpBusiness tables = new HostTableMasterTmpBusiness();

        /// <summary>
        /// Program.Main, LoginClick's online login and the loading screen's download of the tables named. A register
        /// that is another PC than the test's sends its own hardware id (read once a run, CommBusiness.GetHWUniqueID),
        /// by which the office knows its registers; null keeps this PC's.
        /// </summary>
        public string LogIn(string url, string hardwareId, string account, string code, string pwd, string[] download)
        {
            if (hardwareId != null)
                CommBusiness.HWUniqueID = hardwareId;
            var login = new LoginProbe();
            login.Start(url);
            string online = login.Online(account, code, pwd);
            if (online.StartsWith("in: "))
                foreach (string table in download)
                    login.Download(table);
            return online;
        }

        /// <summary>
        /// MainViewModel.Init's InitMachineStatus: the machine's record, then for a store of the LAN version either the
        /// host's start (mall-order flag "1": InitHost, InitializeWebApi at the address the login named, the firewall
        /// check) or the extension's host record (parameter "11", else GetHostMachine).
        /// </summary>
        public string InitMachineStatus()
        {
            var local = new LocalLoginBusiness();
            var machine = local.GetMachineByCode(CommBusiness.MachNo);
            if (CommBusiness.systemParam.StoreInfo.miniverflag != 2)
                return "cloud store";
            if (CommBusiness.GetMachGetMallOrderFlag() == "1")
            {
                HostCommBusiness.InitHost();
                BusinessResult started = InitOwinHost.InitializeWebApi(HostCommBusiness.LocalHostServerURL);
                if (!started.Success)
                    return "host not started: " + started.Message;
                if (local.GetMachineCount() > 0)
                    HostOwinSynBusiness.CheckFirewall();
                return "host " + machine?.code + " serves " + HostCommBusiness.LocalHostServerURL;
            }
            var config = new ParamBusiness().GetParameter(CommBusiness.SID, "11", "");
            var host = config == null || string.IsNullOrWhiteSpace(config.value) ? local.GetHostMachine() : local.GetMachineByCode(config.value);
            return "extension " + machine?.code + " of host " + host.code + " at " + host.localhost + ", calls " + HostCommBusiness.LocalHostServerURL;
        }

        IEnumerable<tableMasterTmpDto> Listed()
        {
            BusinessResult result = tables.GetTableInfoList("", "", 35, 1, "99", 1);
            if (!result.Success)
                throw new InvalidOperationException(result.Message);
            return ((MasterTableListDto)result.Data).tableMasterTmpList;
        }

        /// <summary>
        /// The landing table screen (ActionMenuCommand's right btn_Table): its poll of the host's sync time
        /// (TableManageViewModel.8 Bw_DoWork, the host's status) and its table list (GetTableInfoList, all areas and
        /// statuses): whether the host answered, then "code:status:saleid" of each table.
        /// </summary>
        public string[] TableScreen()
        {
            if (!UserAuthManageHelper.CheckUserAuth("btn_Table"))
                return new[] { "no right: btn_Table" };
            var answer = new List<string> { tables.GetSyncDateTime() != null ? "host online" : "host offline" };
            answer.AddRange(Listed().Select(t => t.code + ":" + (int)t.tmp.tablestatus + ":" + t.tmp.saleid));
            return answer.ToArray();
        }

        /// <summary>
        /// A free table clicked: the table screen's right 开台预订 (TableOrderFinal), TableOpenViewModel (Open) on a copy
        /// of the listed table (InitData), its order button
        /// (OpenOrderCommand: right 0101, TableOpeFull); then the order screen's dish (NewSaleDetailTmpDto of the
        /// downloaded dish, DetailCalc) saved by the order button (upSaleMasterTmp). The loading windows are WPF and stay
        /// off (showloading false). Returns the bill's sale id and its lines as the table's details read them back.
        /// </summary>
        public string[] OpenAndOrder(string code, string productid)
        {
            var table = ObjectCopierExtensions.DeepClone(Listed().Single(t => t.code == code));
            if (!UserAuthManageHelper.CheckUserAuth(Models.EnumConst.UserMenu_Button.开台预订.ToString()))
                return new[] { "no right: 开台预订" };
            new SaleMasterTmpBusiness().InitData(table, null);
            if (!UserAuthManageHelper.CheckUserAuth("0101"))
                return new[] { "no right: 0101" };
            BusinessResult opened = tables.TableOpeFull(table, false);
            if (!opened.Success)
                return new[] { "not opened: " + opened.Message };
            var details = new SaleDetailTmpBusiness();
            var line = details.NewSaleDetailTmpDto(new ProductBusiness().QueryProduct(productid));
            line.saleid = table.tmp.saleid;
            details.DetailCalc(line);
            BusinessResult ordered = tables.upSaleMasterTmp(table, new List<t_sale_detail_tmpDto> { line }, false);
            if (!ordered.Success)
                return new[] { table.tmp.saleid, "not ordered: " + ordered.Message };
            BusinessResult read = new HostTableDetailTmpBusiness().GetDetailList(table);
            return new[] { table.tmp.saleid, read.Success ? Lines(((UpSaleMasterTmpParmDto)read.Data).detailList) : read.Message };
        }

        static string Lines(IEnumerable<t_sale_detail_tmpDto> lines)
        {
            return string.Join(",", lines.Select(d => d.productid + " x " + d.qty.ToString("0.##") + " = " + d.rramt.ToString("0.##")));
        }

        /// <summary>The open bill of the table in this register's own database: its sale id and its lines.</summary>
        public string[] Bill(string tableid)
        {
            var bill = new SaleMasterTmpBusiness().GetSaleMasterTmpDtoByTableID(tableid);
            return bill == null ? new[] { "no bill" } : new[] { bill.saleid, Lines(new SaleDetailTmpBusiness().QuerySaleDetailList(bill.saleid)) };
        }
    }
}
