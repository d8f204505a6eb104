// Test helper: what a store's screens find right after its first start on the head-office stand-in's shipped seed
// (StoreDownload: login of 0001, the loading screen's download), run inside a ProgramFolderCopy; the business calls the
// pay screen, deposit dialog, take-out acceptance, member pay and reservation screens make, in their order; plain values back.
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DravaTro.Tests.Start
{
    public class FreshStartProbe : MarshalByRefObject
    {
        public FreshStartProbe()
        {
            DravaTro.ViewModelHelper.MapperProfile.InitMapperConfig();
            new DBModelHelper().CheckModelUpdate();
        }

        public void Seed(string url, params string[] tables)
        {
            StoreDownload.Seed(url, tables);
        }

        static string Ids(IEnumerable<t_bi_paywayDto> ways)
        {
            return string.Join(",", ways.Select(w => w.payid));
        }

        /// <summary>The pay ways the pay screen (PayManageViewModel.InitPaywayList, without the platforms' ways), the deposit
        /// dialog (TableDepositViewModel) and the member recharge (MemberAddMoneyViewModel) list, then the platform pay way
        /// take-out acceptance books an order of Ele.me (1), Meituan (2) and JD (5) under (TakeOutBusiness.GetSalePaywayList).</summary>
        public string[] PayWays()
        {
            var pay = new PayBusiness();
            var screen = pay.QueryPaywayList().Where(w => w.payid != Constants.PAY_METUAN && w.payid != Constants.PAY_KOUBEI && w.payid != Constants.PAY_TAKEOUT_ELM);
            var takeOut = new TakeOutBusiness();
            var platforms = new[] { 1, 2, 5 }.Select(t => takeOut.GetSalePaywayList(new t_takeout_order_master_ModelDto { takeout = t, paytype = 0 }, 10, "S" + t).Single().payid);
            return new[] { Ids(screen), Ids(pay.QueryDepositPaywayList()), Ids(pay.QueryMemberAddMoneyPaywayList()), string.Join(",", platforms) };
        }

        /// <summary>The pay screen's member pay (PayManageViewModel's member button): the member found, the card's status as
        /// MemberManageHelper.CheckMemberOkStatus reads it, the machine's member-pay switch from the login (GetMachVipMoney),
        /// the member pay way (QueryPayway of PAY_VIP), MemberPayCall's sale limit and capital split (CheckMemberSaleLimit,
        /// CheckCapitalMoneyEnough), then MemberPrepaidPay's MemberPay of the amount with its capital part:
        /// "cardstatus|switch|payway|paid|balance|the capital part off the capital, the rest off the gift".</summary>
        public string MemberPays(string vipid, decimal amt)
        {
            var members = new ApiMemberBusiness();
            var vip = members.GetMemberInfo(vipid);
            var way = new PayBusiness().QueryPayway(Constants.PAY_VIP);
            var limit = new MemberBusinss().CheckMemberSaleLimit(vip, amt, amt);
            // CheckCapitalMoneyEnough's shares (MemberManageHelper does not load under Mono): by the balances' ratio with
            // salerateflag 1, else by the member's rates; with both shares 0 it refuses the pay
            decimal capital = vip.salerateflag == 1 ? Math.Round(amt * vip.equalcapitalrate / 100, 2) : vip.capitalrate > 0 && vip.capitalrate <= 100 ? Math.Round(amt * vip.capitalrate / 100, 2) : 0;
            decimal gift = vip.salerateflag == 1 ? Math.Round(amt * vip.equalgiverate / 100, 2) : vip.giverate > 0 && vip.giverate <= 100 ? Math.Round(amt * vip.giverate / 100, 2) : 0;
            if (!limit.Success || capital == 0 && gift == 0)
                return "refused: " + limit.Message;
            var paid = members.MemberPay("S" + Guid.NewGuid().ToString("N"), vip.vipid, vip.vipno, way.payid, way.name, amt, "", capital);
            var after = members.GetMemberInfo(vipid);
            return string.Join("|", vip.cardstatus, ParameterManager.GetMachVipMoney(), way.payid, paid.Success + " " + paid.Message,
                (vip.nowmoney - after.nowmoney).ToString("0.##"), Math.Round(vip.capitalmoney - after.capitalmoney, 2) == capital && Math.Round(vip.givemoney - after.givemoney, 2) == amt - capital);
        }

        /// <summary>
        /// UpdateResevreViewModel: the table list (GetTableInfoList) and the first table a booking may pick (reservationflag 1,
        /// as UpdateResevreView's selection allows), Init's new booking (down payment pay way "CA") with a down payment, saved
        /// (ReserveSave, which books the down payment to the shift). Then ResevreManageViewModel.OpenTableCommand: the booked
        /// table opened (TableOpeFullOrderDishes), the down payment moved to the table as a deposit under the booking's pay way
        /// (QueryPayway, SaveDepositInfo), the shift's down payment deleted by the booking's billno (DeleteFlow) and the booking
        /// seated (OpenTable).
        /// Returns the table picked, the shift's down-payment row, the table's standing deposit, the booking's status, the
        /// down-payment rows left on the shift.
        /// </summary>
        public string[] BookAndSeat(decimal downpayment)
        {
            var host = new HostTableMasterTmpBusiness();
            var tables = ((MasterTableListDto)host.GetTableInfoList("", "", 35, 1, "99", 1).Data).tableMasterTmpList;
            var table = tables.First(t => t.reservationflag == 1);

            var reserves = new ApiResevreBusiness();
            DateTime arrival = DateTime.Today.AddDays(8).AddHours(18);
            var booking = new ResevreModelDto { saleid = CommBusiness.systemParam.SysUserModel.userid, arrivalmin = "60", arrivaltype = "wechatmini", payid = "CA",
                name = "Fresh Zhou", sex = "0", rtype = "1", mobile = "13800000011", person = "2", arrivaltime = arrival, remindtime = arrival.AddHours(-1),
                downpayment = downpayment.ToString("0.00"), tablelist = new List<tableMasterTmpDto> { table } };
            var saved = reserves.ReserveSave(booking);
            if (!saved.Success)
                return new[] { table.tableid, "not saved: " + saved.Message };
            string billid = (string)saved.Data;
            Func<string> flow = () => string.Join(",", DbHelper.ExecuteList<t_money_detail_pc>("SELECT * FROM t_money_detail_pc WHERE billno = @billid", new { billid })
                .Select(m => m.payid + " " + m.rramt.ToString("0.##") + " " + m.itype));
            string booked = flow();

            var detail = (ResevreModelDto)reserves.GetReserveInfo(billid).Data;
            var item = detail.reservetable.First();
            item.tmp.personnum = int.Parse(detail.person);
            item.tmp.saleid = CommBusiness.GetVarcharPrimaryID();
            item.tmp.tablecode = item.code;
            item.tmp.machno = CommBusiness.MachNo;
            var opened = host.TableOpeFullOrderDishes(item, null, EnumTableStatus.ToBePay, true);
            if (!opened.Success)
                return new[] { table.tableid, booked, "not opened: " + opened.Message };
            var way = new PayBusiness().QueryPayway(detail.payid);
            decimal dec;
            decimal.TryParse(detail.downpayment, out dec);
            var deposits = new ApiDepositBusiness();
            var dto = deposits.NewDeposit(item);
            dto.payid = way.payid;
            dto.payname = way.name;
            dto.payamt = dec;
            dto.rate = way.rate;
            dto.rramt = dec * way.rate;
            var added = deposits.Add(dto, false);
            var standing = added.Success ? (t_deposit_flowDto)deposits.GetDepositListBySaleID(item.tmp.saleid).Data : null;
            if (added.Success)
                new PCMoneyDetailBusiness().DeleteFlow(detail.billno);
            var seated = reserves.OpenTable(billid);
            return new[] { table.tableid, booked, standing == null ? "no deposit: " + added.Message : standing.payid + " " + standing.rramt.ToString("0.##"),
                seated.Success + " " + ((ResevreModelDto)reserves.GetReserveInfo(billid).Data).status, flow() };
        }
    }
}
