// Test helper: the jobs that end at the head office, run inside a ProgramFolderCopy after Program.Main's set-up and the
// online login of the shipped seed's cashier 0001 with the loading screen's download (StoreDownload): the table screen's
// pay, move, combine and lock, the handover and the shift-record report, the member screen's favourables tab, the order list's
// part return and the take-out tab's refusal, each making its view models' business calls in their order; plain values back.
using ComBusinessLayer;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using Models.ReportCenterModels;
using Models.ReportCenterModels.ReportQueryModels;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DravaTro.Tests.Office
{
    public class OfficeProbe : MarshalByRefObject
    {
        readonly HostTableMasterTmpBusiness _host = new HostTableMasterTmpBusiness();
        readonly SaleMasterTmpBusiness _saleTmp = new SaleMasterTmpBusiness();

        public OfficeProbe()
        {
            DravaTro.ViewModelHelper.MapperProfile.InitMapperConfig();
            new DBModelHelper().CheckModelUpdate();
        }

        static void Wait(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>The table as the table screen lists it (GetTableInfoList), with the bill standing on it.</summary>
        tableMasterTmpDto Listed(string tableid)
        {
            var table = ((MasterTableListDto)_host.GetTableInfoList("", "", 35, 1, "99", 1).Data).tableMasterTmpList.First(t => t.tableid == tableid);
            table.tmp = _saleTmp.GetSaleMasterTmpDtoByTableID(tableid) ?? new t_sale_master_tmpDto();
            return table;
        }

        /// <summary>TableOpenViewModel's open (TableOpeFull on this host machine), awaited until the office has answered it.</summary>
        tableMasterTmpDto Open(string tableid)
        {
            var table = Listed(tableid);
            table.tmp.personnum = 2;
            _host.TableOpeFull(table, false);
            Wait(() => _saleTmp.GetSaleMasterTmpDtoByTableID(tableid)?.upflag == 1);
            return Listed(tableid);
        }

        /// <summary>The pay dialog's save of the table's bill, paid in cash (qty portions of fried rice at 18), then the
        /// table screen's clearDesk: the table cleared and the sale uploaded. The sale's id back.</summary>
        string PayAndClear(tableMasterTmpDto table, decimal qty)
        {
            var pay = new PayBusiness();
            var dish = new t_sale_detail_tmpDto { spid = table.tmp.spid, sid = table.tmp.sid, onlyid = CommBusiness.GetPrimaryID(), saleid = table.tmp.saleid, productid = "P0001", productname = "Fried rice",
                qty = qty, sellprice = 18, rrprice = 18, rramt = 18 * qty };
            table.tmp.amt = table.tmp.retailamt = dish.rramt;
            var lines = pay.InsertSalePaywayDto(table.tmp.saleid, new t_bi_paywayDto { payid = Constants.PAY_CASH, name = "现金", rate = 1, changeflag = 1 }, dish.rramt, 0,
                new ObservableCollection<t_sale_paywayDto>());
            pay.SavePayInfo(table.tmp, new ObservableCollection<t_sale_detail_tmpDto> { dish }, lines);
            _host.TableClear(table, false);
            UpSaleOrderBusiness.UpLoadSaleInfo(false);
            return table.tmp.saleid;
        }

        /// <summary>
        /// Tables 01 and 02 opened; 01 paid and cleared; 02's bill moved to the free table 03 (TableChangeViewModel); then the
        /// combine dialog's TableUnion on 03 with 01, with 02, and with 02 opened anew: each union's result and message and
        /// the bill the joined table holds after it ("free" for none), and whether 03's group holds the moved and the new bill.
        /// </summary>
        public string[] PayMoveAndUnion(string url)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "t_table_area", "t_table_info");
            var paid = Open("TB01");
            var moved = Open("TB02");
            PayAndClear(paid, 1);
            _host.TableChange(moved, Listed("TB03"));
            Wait(() => _saleTmp.GetSaleMasterTmpDto(moved.tmp.saleid).upflag == 1);

            Func<string, string> union = tableid =>
            {
                var r = _host.TableUnion("TB03", new List<tableMasterTmpDto> { Listed(tableid) }, new List<tableMasterTmpDto>());
                return r.Success + " " + r.Message + " " + (_saleTmp.GetSaleMasterTmpDtoByTableID(tableid)?.saleid ?? "free");
            };
            var result = new List<string> { union("TB01"), union("TB02") };
            var reopened = Open("TB02");
            result.Add(union("TB02"));
            var group = _saleTmp.QueryUnionSaleMasterList("TB03").ConvertAll(m => m.saleid);
            result.Add((group.Count == 2 && group.Contains(moved.tmp.saleid) && group.Contains(reopened.tmp.saleid)).ToString());
            return result.ToArray();
        }

        /// <summary>
        /// An open table's lock button pressed twice (ActionTableLock on the listed table: TableLock 1, then 0 as it shows
        /// locked): each result and the lock the office then holds for the bill (GetLockStatus), awaited, as the host sends
        /// it in the background.
        /// </summary>
        public string[] LockAndUnlock(string url)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "t_table_area", "t_table_info");
            Open("TB01");
            var api = new ApiSaleMasterTmpBusiness();
            Func<string> press = () =>
            {
                var table = Listed("TB01");
                int flag = table.tmp.lockflag == 1 ? 0 : 1;
                var r = _host.TableLock(table, flag, false);
                Wait(() => api.GetLockStatus(table, false).iRetValue == flag);
                return r.Success + " " + api.GetLockStatus(table, false).iRetValue;
            };
            return new[] { press(), press() };
        }

        /// <summary>
        /// A table's sale paid and uploaded, then HandOverManageViewModel online: InitJKD, the office's figures
        /// (GetHandOverData), SaveHandOver with the flow rows stamped as the screen stamps them, the upload
        /// (UpLoadHandOver); then ShiftRecordReportViewModel's first query (today, this store, operator and machine):
        /// the save, the handover's upload flag, the report's result and whether it lists the handover's number.
        /// </summary>
        public string[] HandoverAndShiftRecords(string url)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "t_table_area", "t_table_info");
            PayAndClear(Open("TB01"), 1);

            var handOver = new HandOverBusiness();
            t_sale_jkdDto jkd = handOver.InitJKD();
            var figures = new ApiHandOverBusiness().GetHandOverData(jkd, false, false, false, "1", "1", jkd.machno, jkd.operid, false);
            if (!figures.Success)
            {
                return new[] { "figures: " + figures.Message };
            }
            var data = figures.ArrayData;
            jkd.billnum = ((t_sale_jkdDto)data[0]).billnum;
            jkd.amt = ((t_sale_jkdDto)data[0]).amt;
            var flows = (List<t_sale_jkd_detailDto>)data[1];
            jkd.createtime = CommBusiness.GetNow();
            foreach (var item in flows)
            {
                item.spid = jkd.spid;
                item.sid = jkd.sid;
                item.flowid = jkd.flowid;
                item.flowno = jkd.flowno;
                item.payflag = item.handoverflag;
            }
            var saved = handOver.SaveHandOver(jkd, flows, false);
            UpSaleOrderBusiness.UpLoadHandOver("0");
            int upflag = DbHelper.DbContext.From<t_sale_jkd>().Where(j => j.flowid == jkd.flowid).Select().First().upflag;

            var query = new ShiftRecordReportQueryParameter { startdate = DateTime.Today, enddate = DateTime.Today, bsid = CommBusiness.systemParam.StoreInfo.id,
                operid = CommBusiness.systemParam.SysUserModel.userid, machno = CommBusiness.MachNo, currentpage = 1, pagesize = 10 };
            var report = new ApiReportBusiness().GetShiftRecordReportList(query);
            var rows = report.Data as ObservableCollection<ShiftRecordReportDto> ?? new ObservableCollection<ShiftRecordReportDto>();
            return new[] { saved.Success + " " + saved.Message, upflag.ToString(), report.Success + " " + report.Message,
                rows.Any(r => r.flowno == jkd.flowno && r.flowid == jkd.flowid).ToString() };
        }

        /// <summary>The member screen: the member found by card number (GetListByCond), then its favourables tab's first page
        /// (GetVipFavList): the result, the page count and the favourables' numbers and names.</summary>
        public string[] MemberFavourables(string url, string vipno)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url);
            var api = new ApiMemberBusiness();
            var member = ((ObservableCollection<t_vip_infoDto>)api.GetListByCond(vipno).Data).First();
            var r = api.GetVipFavList(member.vipid, 10, 1);
            var page = r.ArrayData;
            var favs = (ObservableCollection<VipFavourableDto>)page[2] ?? new ObservableCollection<VipFavourableDto>();
            return new[] { r.Success + " " + r.Message, page[0].ToString() }.Concat(favs.Select(f => f.fno + " " + f.name + " " + f.validend.Year)).ToArray();
        }

        /// <summary>
        /// A table's sale of 3 portions paid and uploaded; the order list's network query (OrderListViewModel with
        /// NetworkQueryFlag: GetOrderList, GetOrderDetail of the row); OrderPartReturn of 1 portion as the part-return
        /// dialog hands it back (its refund, SaveReturnSalesInfo's return bill saved and uploaded); the list queried again:
        /// the return's result, the row's bill flag and returned counts, and whether OrderAllReturn refuses the whole refund.
        /// </summary>
        public string[] PartReturnThenWholeRefund(string url)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "t_table_area", "t_table_info");
            string saleid = PayAndClear(Open("TB02"), 3);

            var orders = new ApiOrderBusiness();
            var query = new QueryOrderParameter { datetype = "CreateTime", startdate = DateTime.Today, enddate = DateTime.Today, pccond = "", currentpage = 1, pagesize = 1000 };
            Func<t_sale_masterDto> row = () => ((ObservableCollection<t_sale_masterDto>)orders.GetOrderList(query).Data).First(m => m.saleid == saleid);
            var order = row();
            var detail = (OrderDetailDto)orders.GetOrderDetail(order.saleid).Data;

            // the dialog (OrderPartReturnViewModel): the lines still returnable, one portion typed in, its amount back in cash
            var line = detail.prolist.DeepClone().First();
            line.rbqty = line.qty - line.subqty;
            line.Displaysubqty = "1";
            var paylist = detail.paylist.DeepClone();
            paylist[0].returnrramt = line.ramt;
            var returnPaylist = paylist.Where(c => c.payid == Constants.PAY_REMOVE || c.returnrramt > 0).ToList();
            line.subqty += int.Parse(line.Displaysubqty);
            line.rbqty = line.qty - line.subqty;
            line.qty = line.lssubqty;
            line.sellamt = line.sellprice * line.lssubqty;
            line.rramt = line.rrprice * line.lssubqty;
            detail.prolist.First(i => i.onlyid == line.onlyid).subqty += line.lssubqty;
            string returnBillNo = CommBusiness.GetCurrentBillNo();
            var refund = new ApiReturnBusiness().ReturnMoney(returnPaylist, returnBillNo, true, order.billno);
            if (!(bool)refund[0])
            {
                return new[] { "refund: " + refund[1] };
            }

            // SaveReturnSalesInfo: the return bill of the bill returned, its line returning the bill's line
            var user = CommBusiness.systemParam.SysUserModel;
            var back = new t_sale_master_tmpDto { retailamt = -line.sellamt, amt = -line.rramt, dscamt = -(line.sellamt - line.rramt), billdate = CommBusiness.GetDateTimeNow(),
                billno = returnBillNo, saleid = CommBusiness.GetVarcharPrimaryID(), billtype = (int)EnumBillType.Normal, cashid = user.userid, cashname = user.name,
                createid = user.userid, createtime = DateTime.Now, createname = user.name, machno = CommBusiness.MachNo, opertype = (int)EnumBillOperType.Goback,
                payment = -returnPaylist.Sum(c => c.returnrramt), returnbillno = order.billno, sid = CommBusiness.SID, spid = CommBusiness.SPID, tableid = order.tableid,
                billflag = (int)EnumBillFlag.PartReturn, operid = user.userid, opername = user.name };
            var payBack = returnPaylist.Select(p => { var c = p.DeepClone(); c.payamt = c.rramt = -p.returnrramt; c.rate = -p.rate; c.saleid = back.saleid; c.machno = CommBusiness.MachNo; return c; });
            var lineBack = line.DeepClone();
            lineBack.saleid = back.saleid;
            lineBack.rrprice = -line.rrprice;
            lineBack.rramt = -line.rramt;
            lineBack.qty = -line.qty;
            lineBack.billno = back.billno;
            lineBack.presentflag = (int)EnumProPresent.Present;
            lineBack.opertype = 2;
            lineBack.retonlyid = line.onlyid;
            lineBack.onlyid = CommBusiness.GetPrimaryID();
            bool saved = new PayBusiness().SavePayInfo(back, new ObservableCollection<t_sale_detail_tmpDto> { lineBack }, new ObservableCollection<t_sale_paywayDto>(payBack))
                && UpSaleOrderBusiness.ReverseOrderUpLoadSaleInfo(false);
            CommBusiness.GenBillNo();

            // QueryOrderList again, the bill's row selected: OrderAllReturn's check of a bill no longer normal
            order = row();
            detail = (OrderDetailDto)orders.GetOrderDetail(order.saleid).Data;
            bool refused = order.billflag != (int)EnumBillFlag.Normal && detail.prolist.Any(f => f.subqty > 0);
            return new[] { saved.ToString(), order.billflag + " " + string.Join(",", detail.prolist.Select(d => d.qty.ToString("0.##") + "-" + d.subqty.ToString("0.##"))),
                refused ? "whole refund refused" : "whole refund offered" };
        }

        /// <summary>The take-out tab (TakeOutBusiness at the platforms' service): the orders polled, one refused, then refused
        /// again from the same list (a second screen's refusal of the order it still lists as new), then accepted: each result
        /// and message, and the order's status polled after.</summary>
        public string[] RefuseTwice(string url, string orderview)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url);
            Constants.TakeOutURI = url;
            var takeOut = new TakeOutBusiness();
            takeOut.Syn();
            var order = takeOut.GetOrderList().First(o => o.orderview == orderview);
            var first = takeOut.CancelOrder(order, "Sold out");
            var second = takeOut.CancelOrder(order, "Sold out");
            var accept = takeOut.ConfirmOrder(order);
            takeOut.Syn();
            return new[] { first.Success + " " + first.Message, second.Success + " " + second.Message, accept.Success + " " + accept.Message,
                takeOut.GetOrderList().First(o => o.orderview == orderview).orderstatus.ToString() };
        }
    }
}
