// Test helper: jobs whose parts meet only through a shared name (a map, a list, a parameter, a switch),
// run inside a ProgramFolderCopy set up as Program.Main does (AutoMapper, DB-model check); the business
// calls are made in the order the view models make them; each returns plain values.
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.OnlineOrder;
using Models.DtoModels.ScanOrder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SeviceLayer.DbService;

namespace DravaTro.Tests.Links
{
    public class LinkProbe : MarshalByRefObject
    {
        readonly log4net.Appender.MemoryAppender log = new log4net.Appender.MemoryAppender();

        public LinkProbe()
        {
            DravaTro.ViewModelHelper.MapperProfile.InitMapperConfig();
            new DBModelHelper().CheckModelUpdate();
            log4net.Config.BasicConfigurator.Configure(log);
            CommBusiness.systemParam = new SystemParam { IsOnline = true, StoreInfo = new sys_store { id = 1001, spid = 1000, miniverflag = 1 },
                SysUserModel = new sys_user { userid = "U0001", name = "Cashier One" } };
        }

        /// <summary>The lines logged so far with their exceptions.</summary>
        public string[] Logged()
        {
            return log.GetEvents().Select(e => e.RenderedMessage + " " + e.ExceptionObject).ToArray();
        }

        /// <summary>PosManageViewModel.RegisterBillAndFastCook: RegisterBill (RegisterOrder) of a counter bill with a line that carries a cooking
        /// request, the held bills (GetRegisterMasterList), then TakeBill into a new bill and the lines read back
        /// (GetSaleDetailList, GetSaleDetailCookList): "held|line:qty|cook".</summary>
        public string HoldAndRecall()
        {
            string saleid = "H" + Guid.NewGuid().ToString("N"), onlyid = "L" + Guid.NewGuid().ToString("N");
            int spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID();
            var master = new t_sale_master_tmpDto { spid = spid, sid = sid, saleid = saleid, billno = saleid, amt = 18, billtype = 1 };
            var line = new t_sale_detail_tmpDto { spid = spid, sid = sid, saleid = saleid, onlyid = onlyid, productid = "P0001", productname = "Fried rice", qty = 1, rramt = 18,
                cooklist = new List<t_sale_cook_tmpDto> { new t_sale_cook_tmpDto { spid = spid, sid = sid, saleid = saleid, onlyid = onlyid, code = "K1", name = "less salt", qty = 1 } } };
            var result = new SaleMasterBusiness().RegisterOrder(master, new List<t_sale_detail_tmpDto> { line });
            if (!result.Success)
                return "not held: " + result.Message;
            var held = new SaleMasterBusiness().GetRegisterMasterList().Single(m => m.saleid == saleid);
            string recalled = "R" + Guid.NewGuid().ToString("N");
            new SaleMasterBusiness().TakeBill(recalled, held.saleid);
            var details = new SaleDetailBusiness();
            return held.status + "|" + string.Join(",", details.GetSaleDetailList(recalled).Select(d => d.productid + ":" + d.qty.ToString("0")))
                + "|" + string.Join(",", details.GetSaleDetailCookList(recalled).Select(c => c.name));
        }

        /// <summary>MemberIssueViewModel's OK: MemberAdd at the head office, then the local copy (LocateVipUpdate); then the
        /// member found at the head office and the local copy found as the table screens find it (QueryVIP, the store's
        /// members): "vipno|found name|local name".</summary>
        public string IssueMember(string url)
        {
            Constants.SERVER_URL = url;
            DravaTro.Tests.WebApi.HeadOfficeFixture.WarmUp(url);
            var vip = new t_vip_infoDto { vipno = "N" + Guid.NewGuid().ToString("N").Substring(0, 8), vipname = "Issued Member", typeid = "V1", mobile = "13900000019" };
            var result = new ApiMemberBusiness().MemberAdd(vip, null, new sys_user { userid = "", name = "" }, new MemberBusinss().GetMemberBillNo(), 0m);
            if (!result.Success)
                return "not issued: " + result.Message;
            var issued = (t_vip_infoDto)result.Data;
            new MemberBusinss().LocateVipUpdate(issued);
            return issued.vipno + "|" + new ApiMemberBusiness().GetMemberInfo(issued.vipid)?.vipname + "|"
                + new MemberBusinss().QueryVIP(issued.vipid).vipname;
        }

        /// <summary>TakeoutOrderManageViewModel, scan tab, on a register with a receipt printer and the store's downloaded
        /// templates: the store's phone orders listed (QueryScanOrder, all meal types), the order billno picked and confirmed
        /// (CheckCanTakeMasterTableState, ConfirmScanOrder), the list again and its reprint (ScanOrderRePrintCommandFun, whose
        /// receipt prints only for an order saved here): "billno status saved", then what the reprint logged as not printed.</summary>
        public string[] ConfirmAndPrintScanOrder(string url, string billno)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "t_print_model", "t_print_detail");
            DbHelper.DbContext.Execute("insert into t_printer_kitchen_set(spid, sid, machno, status, code, name, width, printflag) values(@spid, @sid, @machno, 0, 'P1', 'front', 0, 3)",
                new { spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID(), machno = CommBusiness.GetMachNo() });
            var scan = CommBusiness.scanCodeOrderBusiness;
            Func<app_sale_masterDto> picked = () => ((ScanOrderDto)scan.GetAllScanOrderList("", DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 1, 8, "").Data)
                .ScanOrderList.Single(o => o.billno == billno);
            var order = picked();
            if (new SaleMasterTmpBusiness().GetSaleMasterTmpDtoByTableID(order.tableid)?.tablestatus == EnumTableStatus.Free)
                return new[] { "table taken: " + order.tableid };
            var confirmed = scan.ConfirmScanOrder(order);
            if (!confirmed.Success)
                return new[] { "not confirmed: " + confirmed.Message };
            order = picked();
            scan.ReprintPrintScanOrder(order);
            return new[] { order.billno + " " + order.orderstatus + " " + new SaleMasterBusiness().IsExistRCOrder(order.billno) }
                .Concat(Logged().Where(l => l.StartsWith("PrintTicket"))).ToArray();
        }

        /// <summary>The take-out screen after LogIn (the platform account handed out then): Syn from the platform (TakeOutURI),
        /// then the list it shows (GetOrderList) and the tab counts of take-out orders by status (GetStatusNums 0, 1, 10):
        /// the orderids, then per status "counted listed".</summary>
        public string[] SyncTakeOut(string takeOutUri)
        {
            Constants.TakeOutURI = takeOutUri;
            var takeOut = new TakeOutBusiness();
            takeOut.Syn();
            var listed = takeOut.GetOrderList();
            return new[] { string.Join(",", listed.Select(o => o.orderid).OrderBy(o => o)) }
                .Concat(new[] { 0, 1, 10 }.Select(st => takeOut.GetStatusNums(st, 1) + " " + listed.Count(o => o.orderstatus == st && o.takeout > 0))).ToArray();
        }

        /// <summary>LoginViewModel.2's login: the parameters the reply changes (modifyParams) and the machine's (systemParam)
        /// stored as it stores them; the machine's recharge flag sent.</summary>
        public string LogIn(string url)
        {
            Constants.SERVER_URL = url;
            DravaTro.Tests.WebApi.HeadOfficeFixture.WarmUp(url);
            JObject json = (JObject)JsonConvert.DeserializeObject(new LoginBusiness().LoginSystem("demo", "0001", "1234", ""));
            if (!ClientSynBusiness.isSuccess(json))
                return "refused: " + json["message"];
            int sid = int.Parse(json["sid"].ToString()), spid = int.Parse(json["spid"].ToString());
            CommBusiness.stoken = json["data"]["stoken"].ToString();
            CommBusiness.systemParam.StoreInfo = new sys_store { id = sid, spid = spid };
            var param = new ParamBusiness();
            param.UpdateSetParameter(JsonConvert.DeserializeObject<List<t_bi_parameter>>(json["data"]["modifyParams"].ToString()));
            JToken machine = json["data"]["systemParam"];
            string vipMoney = machine["M_MACH_VIP_Money"]?.ToString();
            param.UpdateParameter(new List<t_bi_parameter>
            {
                new t_bi_parameter(sid, spid, Constants.MACH_NO, machine["MACH_NO"].ToString(), ""),
                new t_bi_parameter(sid, spid, Constants.MACH_VIP_Money, vipMoney, "M_SYS_BMIX"),
                new t_bi_parameter(sid, spid, Constants.MACH_AddMoneyFlag, vipMoney, "M_SYS_BMIX"),
                new t_bi_parameter(sid, spid, Constants.MACH_VIP_Charge, machine["M_MACH_VIP_Charge"]?.ToString(), "M_SYS_BMIX"),
            });
            return vipMoney;
        }

        /// <summary>After LogIn, MemberAddMoneyViewModel on a member just issued: the amount boxes' flag (GetMachAddmoneyFlag)
        /// and the recharge (MemberAddMoney) of amt with gift: "flag read|balance before|balance after".</summary>
        public string Recharge(decimal amt, decimal gift)
        {
            string flag = ParameterManager.GetMachAddmoneyFlag();

            var members = new ApiMemberBusiness();
            var vip = (t_vip_infoDto)members.MemberAdd(new t_vip_infoDto { vipno = "N" + Guid.NewGuid().ToString("N").Substring(0, 8), vipname = "Recharged", typeid = "V1" },
                null, new sys_user { userid = "", name = "" }, new MemberBusinss().GetMemberBillNo(), 0m).Data;
            var cash = new t_bi_paywayDto { payid = Constants.PAY_CASH, name = "Cash" };
            var result = members.MemberAddMoney(vip, cash, new sys_user { userid = "", name = "" }, "R" + Guid.NewGuid().ToString("N"), amt, gift, 0m);
            if (!result.Success)
                return "not recharged: " + result.Message;
            return flag + "|" + vip.nowmoney.ToString("0.##") + "|" + members.GetMemberInfo(vip.vipid).nowmoney.ToString("0.##");
        }

        /// <summary>A fast-food bill paid with the pickup call switched on for dine-in (the voice-call settings): SavePayInfo gives
        /// it its pickup code; the upload after the pay (UpLoadSaleTake); then VoiceCallManageViewModel: the waiting list by
        /// that code (GetSaleTakeList 1), the call (UpdateSaleTakeStatus 2) and the called list (GetSaleTakeList 2):
        /// "code|waiting|called".</summary>
        public string PayAndCall(string url)
        {
            Constants.SERVER_URL = url;
            DravaTro.Tests.WebApi.HeadOfficeFixture.WarmUp(url);
            CommBusiness.voiceCallParamDto.PickupCallSwitch = "1";
            CommBusiness.voiceCallParamDto.SupportOrderTypes = "1";
            string saleid = "S" + Guid.NewGuid().ToString("N");
            int spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID();
            var master = new t_sale_master_tmpDto { spid = spid, sid = sid, saleid = saleid, billno = saleid, amt = 18, rate = 1, billtype = 1 };
            var details = new ObservableCollection<t_sale_detail_tmpDto> { new t_sale_detail_tmpDto { spid = spid, sid = sid, saleid = saleid, onlyid = "D1", productid = "P0001", rramt = 18, qty = 1 } };
            var pay = new PayBusiness();
            var lines = pay.InsertSalePaywayDto(saleid, new t_bi_paywayDto { payid = Constants.PAY_CASH, name = "Cash", rate = 1, changeflag = 1 }, 18, 0, new ObservableCollection<t_sale_paywayDto>());
            if (!pay.SavePayInfo(master, details, lines))
                return "not paid";
            UpSaleOrderBusiness.UpLoadSaleTake();

            var takes = new ApiSaleTakeBusiness();
            var waiting = (ObservableCollection<t_sale_takeDto>)takes.GetSaleTakeList(1, master.takecode, 10, 1).ArrayData?[2] ?? new ObservableCollection<t_sale_takeDto>();
            var take = waiting.FirstOrDefault(t => t.saleid == saleid);
            if (take == null || !takes.UpdateSaleTakeStatus(take, 2).Success)
                return master.takecode + "|not listed|";
            var called = (ObservableCollection<t_sale_takeDto>)takes.GetSaleTakeList(2, master.takecode, 10, 1).ArrayData[2];
            return master.takecode + "|" + take.flowno + "|" + string.Join(",", called.Where(t => t.saleid == saleid).Select(t => t.flowno));
        }

        /// <summary>The login window's update check (CommBusiness.CheckUpdate with the version's digits): the newer version or
        /// "none", and what it logged.</summary>
        public string[] CheckUpdate(string url, string version)
        {
            Constants.SERVER_URL = url;
            DravaTro.Tests.WebApi.HeadOfficeFixture.WarmUp(url);
            var info = CommBusiness.CheckUpdate(version);
            return new[] { info == null ? "none" : info.vcode.ToString() }.Concat(Logged().Where(l => l.StartsWith("CheckVersion"))).ToArray();
        }

        /// <summary>The seed's set meal as the store downloads it (the dish, its groups t_bi_comb and their items t_bi_comb_set):
        /// ProductCommand opens the dialog for a set meal picked on the dialog (combflag 1, combtype 0), PosCombSelectViewModel
        /// shows its groups, every item but the first is ticked, OK hands back the ticked items, and AddCombDetail adds each as
        /// a line (NewSaleDetailTmpDto, qty from inputqty): "groups|item:qty,...".</summary>
        public string PickSetMeal(string url, string productid)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "t_bi_product", "t_bi_comb", "t_bi_comb_set");
            var dish = new ProductBusiness().QueryProduct(productid);
            if (dish.combflag != 1 || dish.combtype != 0)
                return "no dialog: " + dish.combflag + "/" + dish.combtype;
            var groups = new ProductBusiness().QueryProductCombGroupWithDtailList(productid);
            var first = groups.SelectMany(g => g.CombDetailList).First();
            foreach (var item in groups.SelectMany(g => g.CombDetailList))
                item.IsSelected = item != first;
            var ticked = groups.SelectMany(g => g.CombDetailList).Where(c => c.IsSelected).ToList();
            ticked.ForEach(c => c.inputqty = c.qty);
            return string.Join(",", groups.Select(g => g.groupname)) + "|" + string.Join(",", ticked.Select(c =>
            {
                var line = new SaleDetailTmpBusiness().NewSaleDetailTmpDto(c);
                line.qty = c.inputqty;
                return line.productid + ":" + line.qty.ToString("0");
            }));
        }
    }
}
