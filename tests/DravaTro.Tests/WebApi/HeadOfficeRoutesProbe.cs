// Test helper: the screens' head-office calls as their view models make them (table union, reason settings,
// the authorise dialog's card, the shift-record report's machines, member recharge, member search, order list,
// handover, product statistics, pre-order collection, the take-out tab), run inside a ProgramFolderCopy after
// LoginProbe's online login as the seeded cashier; each returns plain values for the test to check.
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.ClientWebApiBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.ClientModels;
using Models.DtoModels;
using Models.DtoModels.Leave;
using Models.ReportCenterModels;
using Models.ReportCenterModels.ReportQueryModels;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DravaTro.Tests.WebApi
{
    public class HeadOfficeRoutesProbe : MarshalByRefObject
    {
        static void Wait(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>Two tables opened on this host machine (TableOpeFull, sent to the office), a dish ordered on the
        /// first (upSaleMasterTmp, its bill uploaded), then the combine dialog's TableUnion: the union's result, the
        /// first bill's status, store and amount as stored after it, the union group's bills and the two bills opened.</summary>
        public string[] UnionAfterOrder()
        {
            CommBusiness.GetSID();
            CommBusiness.GetSPID();
            var host = new HostTableMasterTmpBusiness();
            var tmp = new SaleMasterTmpBusiness();
            Func<string, tableMasterTmpDto> open = tableid =>
            {
                var t = new tableMasterTmpDto { tableid = tableid, code = tableid, name = "T" + tableid, person = 2, tmp = new t_sale_master_tmpDto() };
                host.TableOpeFull(t, false);
                Wait(() => tmp.GetSaleMasterTmpDtoByTableID(tableid)?.upflag == 1);
                t.tmp = tmp.GetSaleMasterTmpDtoByTableID(tableid);
                return t;
            };
            var main = open("TB01");
            var second = open("TB02");
            var dish = new t_sale_detail_tmpDto { onlyid = Guid.NewGuid().ToString("N"), saleid = main.tmp.saleid, productid = "P0001", productname = "Fried rice", qty = 1, sellprice = 18, sellamt = 18, rramt = 18 };
            host.upSaleMasterTmp(main, new List<t_sale_detail_tmpDto> { dish }, false);
            Wait(() => tmp.GetSaleMasterTmpDtoByTableID("TB01").upflag == 1);

            var r = host.TableUnion("TB01", new List<tableMasterTmpDto> { second }, new List<tableMasterTmpDto>());
            var bill = tmp.GetSaleMasterTmpDtoByTableID("TB01");
            var group = tmp.QueryUnionSaleMasterList("TB01").ConvertAll(m => m.saleid);
            group.Sort();
            var opened = new List<string> { main.tmp.saleid, second.tmp.saleid };
            opened.Sort();
            return new[] { r.Success + " " + r.Message, (int)bill.tablestatus + " " + bill.sid, string.Join(",", group), string.Join(",", opened) };
        }

        /// <summary>The settings screen's reasons (SettingViewModel): the types and the first type's reasons, a reason
        /// added, the list refreshed into the local store (RefreshReasonList), the reason changed, then deleted; the lists
        /// after each step.</summary>
        public string[] Reasons()
        {
            var api = new ApiReasonBusiness();
            var local = new ReasonBusiness();
            Func<string, List<t_bi_reason_infoDto>> list = typeid => (List<t_bi_reason_infoDto>)api.GetReasonList(typeid).Data ?? new List<t_bi_reason_infoDto>();
            Func<List<t_bi_reason_infoDto>, string> values = l => string.Join(",", l.Select(x => x.value));
            var types = (List<t_bi_reason_typeDto>)api.GetReasonTypeList().Data;
            string typeid = types[0].typeid;
            var result = new List<string> { string.Join(",", types.Select(t => t.typeid)), values(list(typeid)) };

            var add = api.AddReasonInfo(new t_bi_reason_infoDto { typeid = typeid, value = "Cold dish" });
            var added = list(typeid);
            local.ReplaceReason(added);
            var reason = added.Single(x => x.value == "Cold dish");
            reason.value = "Cold soup";
            var update = api.UpdateReasonInfo(reason);
            local.ReplaceReason(list(typeid));
            result.AddRange(new[] { add.Success + " " + update.Success, values(list(typeid)), values(local.QueryReasonList(typeid)) });

            var delete = api.DeleteReasonInfo(reason);
            result.AddRange(new[] { delete.Success.ToString(), values(list(typeid)) });
            return result.ToArray();
        }

        /// <summary>The authorise dialog online (AuthOperateViewModel.OK, card tab): the card or code swiped for the
        /// right asked; the result and the authorising user's code, or the message.</summary>
        public string Authorise(string card, string menuid)
        {
            var r = new ApiAuthorityBusiness().AuthorityCheck(card, "", menuid, 0);
            return r.Success + " " + (r.Success ? ((sys_userDto)r.Data).code : r.Message);
        }

        /// <summary>The shift-record report's Init: the store's machines, ordered by code as its device list.</summary>
        public string Machines()
        {
            var r = new ApiMachinelistBusiness().GetMachineList();
            return r.Success + " " + string.Join(",", ((ObservableCollection<MerchantDeviceDto>)r.Data).OrderBy(i => i.code).Select(m => m.code + " " + m.storename));
        }

        /// <summary>The recharge dialog (MemberAddMoneyViewModel) for the member found by card number: the presets it
        /// offers (LoadDefaultAddMoneySet) and the gift of an amount typed in (GetGiveMoneyTask).</summary>
        public string[] Recharge(string vipno, decimal typed)
        {
            var api = new ApiMemberBusiness();
            var found = (ObservableCollection<t_vip_infoDto>)api.GetListByCond(vipno).Data;
            var member = found.Single();
            var presets = (ObservableCollection<VipDefaultAddMoneySetDto>)api.GetDefaultAddMoneySet(member).Data;
            var give = (VipDefaultAddMoneySetDto)api.GetGiveMoney(member, typed).Data;
            return new[] { member.vipid, string.Join(",", presets.Select(p => p.amt.ToString("0") + "+" + p.givemoney.ToString("0"))),
                give == null ? "none" : give.givemoney.ToString("0") + " " + give.givepoint.ToString("0") };
        }

        static string Bill(string dish, decimal qty, decimal price, decimal tendered, string returnbillno = null, int billflag = 0)
        {
            string id = "B" + Guid.NewGuid().ToString("N").Substring(0, 10);
            decimal amt = qty * price;
            object values = new { id, spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID(), amt, qty, price, tendered, change = tendered - amt,
                dish, mach = CommBusiness.GetMachNo(), cashid = CommBusiness.systemParam.SysUserModel.userid, now = DateTime.Now, returnbillno, billflag, payid = Constants.PAY_CASH };
            DbHelper.DbContext.Execute("INSERT INTO t_sale_master(saleid, billno, spid, sid, upflag, status, opertype, billtype, amt, machno, cashid, createtime, billdate, returnbillno, billflag) "
                + "VALUES (@id, @id, @spid, @sid, 0, 1, 1, 1, @amt, @mach, @cashid, @now, @now, @returnbillno, @billflag)", values);
            DbHelper.DbContext.Execute("INSERT INTO t_sale_detail(saleid, onlyid, spid, sid, productid, productname, qty, sellprice, rramt) VALUES (@id, @id, @spid, @sid, 'P0002', @dish, @qty, @price, @amt)", values);
            DbHelper.DbContext.Execute("INSERT INTO t_sale_payway(saleid, spid, sid, payid, payname, payamt, changeamt, rramt) VALUES (@id, @spid, @sid, @payid, 'Cash', @tendered, @change, @amt)", values);
            return id;
        }

        /// <summary>A cash sale (2 x 22, 50 tendered) uploaded, then the order list's full return of it (a return bill
        /// naming it, uploaded as ReverseOrderUpLoadSaleInfo does): the order list searched by its number (pccond) and
        /// its billflag; the handover (HandOverManageViewModel.OnlineQuery) of this cashier: its flow number and the cash
        /// line (handoverflag, amount); the product statistics of the day for the dish.</summary>
        public string[] SaleReturnHandoverStats()
        {
            CommBusiness.systemParam.SysUserModel.userid = "C" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string dish = "Noodle soup " + Guid.NewGuid().ToString("N").Substring(0, 6);
            string sale = Bill(dish, 2, 22, 50);
            UpSaleOrderBusiness.UpLoadSaleInfo(false);
            var query = new QueryOrderParameter { pccond = sale, datetype = "CreateTime", currentpage = 1, pagesize = 10 };
            var before = (ObservableCollection<t_sale_masterDto>)new ApiOrderBusiness().GetOrderList(query).Data;

            var jkd = new HandOverBusiness().InitJKD();
            var handover = new ApiHandOverBusiness().GetHandOverData(jkd, false, false, false, "1", "1", jkd.machno, jkd.operid, false);
            var figures = (t_sale_jkdDto)handover.ArrayData[0];
            var cash = ((List<t_sale_jkd_detailDto>)handover.ArrayData[1]).Single();

            var stats = new ProductSaleStatisticsReportQueryParameter { startdate = DateTime.Today, enddate = DateTime.Today, productname = dish, currentpage = 1, pagesize = 100, bsid = -1 };
            var rows = (ObservableCollection<ProductSaleStatisticsReportDto>)new ApiReportBusiness().GetProductSaleStatisticsReportList(stats).Data;
            var noodles = rows.Single();

            Bill(dish, -2, 22, -44, sale, 2);
            UpSaleOrderBusiness.ReverseOrderUpLoadSaleInfo(false);
            var after = (ObservableCollection<t_sale_masterDto>)new ApiOrderBusiness().GetOrderList(query).Data;
            return new[] { string.Join(",", before.Select(m => m.saleid + " " + m.billflag)), string.Join(",", after.Select(m => m.saleid + " " + m.billflag)),
                figures.flowno, cash.payway + " " + cash.handoverflag + " " + cash.saleamt.ToString("0.##"), noodles.qty.ToString("0.##") + " " + noodles.rramt.ToString("0.##") };
        }

        /// <summary>Goods lent (LeaveAddViewModel, 3), part collected (2), then the collection screen's detail as
        /// LeaveManageViewModel.TakeOutLeave reads it: the quantity it offers (int.Parse of Displayqty).</summary>
        public string LeaveLeft()
        {
            var leaves = new LeaveBusiness();
            var lend = new SaveLeaveParameter();
            lend.leave.billno = (string)leaves.GetLeaveBillNo().Data;
            lend.leave.name = "Li Lei";
            lend.leave.validate = DateTime.Today.AddDays(7).ToString("yyyy-MM-dd");
            lend.leave.prolist = new List<LeaveProductDto> { new LeaveProductDto { productid = "P0003", qty = 3 } };
            leaves.SaveLeave(lend);
            var take = new SaveLeaveParameter { opertype = 2 };
            take.leave.billno = lend.leave.billno;
            take.leave.validate = lend.leave.validate;
            take.leave.prolist = new List<LeaveProductDto> { new LeaveProductDto { productid = "P0003", qty = 2 } };
            leaves.SaveLeave(take);
            var line = ((LeaveDetailInfoDto)leaves.GetLeaveDetailInfo(lend.leave.billno, 2).Data).detailList.list.Single();
            return int.Parse(line.Displayqty) + " of " + line.qty.ToString("0.##");
        }

        /// <summary>The take-out tab (TakeoutOrderManageViewModel): the platform's status, the poll (Syn) and the
        /// orders it lists (GetOrderList); one accepted (ConfirmOrder) and one refused (CancelOrder), polled again.</summary>
        public string[] TakeOut(string url)
        {
            Constants.TakeOutURI = url;
            var takeOut = new TakeOutBusiness();
            BusunessResult status = takeOut.GetTakeOutStatus();
            takeOut.Syn();
            var orders = takeOut.GetOrderList();
            var listed = string.Join(",", orders.Select(o => o.orderview + " " + o.takeout + " " + o.orderstatus + " " + o.detail.Count));
            if (orders.Count < 2)
            {
                return new[] { status.Success + " " + status.iRetValue, listed };
            }
            var accept = takeOut.ConfirmOrder(orders[0]);
            var refuse = takeOut.CancelOrder(orders[1], "Sold out");
            takeOut.Syn();
            return new[] { status.Success + " " + status.iRetValue, listed, accept.Success + " " + refuse.Success,
                string.Join(",", takeOut.GetOrderList().Select(o => o.orderview + " " + o.orderstatus)) };
        }
    }
}
