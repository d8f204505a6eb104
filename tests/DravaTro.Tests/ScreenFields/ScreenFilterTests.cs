using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.OnlineOrder;
using Models.DtoModels.ScanOrder;
using Models.ReportModels;
using Xunit;

namespace DravaTro.Tests.ScreenFields
{
    /// <summary>The member detail tabs, the reservation list and the scan orders refused or confirmed together, through the calls their
    /// view models make with what their controls set, against the head-office stand-in.</summary>
    [Collection("HeadOffice")]
    public class ScreenFilterTests
    {
        readonly ApiMemberBusiness _members = new ApiMemberBusiness();
        readonly string _url;

        public ScreenFilterTests(HeadOfficeFixture headOffice)
        {
            Constants.SERVER_URL = _url = headOffice.Url;
            if (CommBusiness.systemParam?.SysUserModel == null)
                CommBusiness.systemParam = new SystemParam { StoreInfo = new sys_store(), SysUserModel = new sys_user { userid = "u1", name = "cashier" } };
        }

        static ObservableCollection<T> Rows<T>(BusinessResult result)
        {
            Assert.True(result.Success, result.Message);
            return (ObservableCollection<T>)result.ArrayData[2];
        }

        [Fact]
        public void Member_sale_and_settle_details_list_only_the_chosen_operation_type()
        {
            var vip = _members.GetMemberInfo("V000001");
            string recharge = "R" + Guid.NewGuid().ToString("N"), points = "P" + Guid.NewGuid().ToString("N");
            Assert.True(_members.MemberChangeMoney("01", vip, recharge, "", 30m, 0m).Success);
            Assert.True(_members.MemberChangePoint("add", vip, null, 5m, points, "").Success);

            // MemberManageViewModel: the sale-pay details with 储值充值 (4) chosen, the settle details with 修改会员积分 (2)
            var saleRows = Rows<VipSalePayDetailReportModel>(_members.GetVipSalePayDetailList(new QueryCriteriaModel { OperType = 4 }, 100, 1));
            Assert.Contains(recharge, saleRows.Select(r => r.billno));
            Assert.All(saleRows, r => Assert.Equal("4", r.opertype));
            var settle = Rows<VipBillSettleDetailModel>(_members.GetVipBillSettleDetailList(new QueryCriteriaModel { OperType = 2 }, 100, 1, null)).Select(r => r.billno);
            Assert.Contains(points, settle);
            Assert.DoesNotContain(recharge, settle);
        }

        [Fact]
        public void Reservations_are_found_by_the_typed_text_on_the_picked_day()
        {
            var reserves = new ApiResevreBusiness();
            var day = DateTime.Today.AddDays(9);
            string Book(string name)
            {
                var booking = new ResevreModelDto { rtype = "0", name = name, mobile = "13800000009", person = "2", arrivaltime = day.AddHours(12), remindtime = day.AddHours(11),
                    tablelist = new System.Collections.Generic.List<tableMasterTmpDto> { new tableMasterTmpDto { tableid = "T009", name = "A9" } } };
                return (string)reserves.ReserveSave(booking).Data;
            }
            string qian = Book("Text Qian"), sun = Book("Text Sun");

            // ResevreManageViewModel.QueryResevre: Cond from the search box, the picked day from 00:00:00 to 23:59:59
            string[] Found(string cond, DateTime picked) => ((ObservableCollection<ResevreModelDto>)reserves.GetReserveList(cond, "",
                picked.ToString("yyyy-MM-dd 00:00:00"), picked.AddDays(1).AddSeconds(-1).ToString("yyyy-MM-dd HH:mm:ss"), 1, 20).Data
                ?? new ObservableCollection<ResevreModelDto>()).Select(r => r.billid).ToArray();
            Assert.Equal(new[] { qian }, Found("Text Qian", day));
            Assert.Contains(sun, Found("", day));
            Assert.DoesNotContain(qian, Found("Text Qian", day.AddDays(1)));
        }

        [Fact]
        public void Checked_scan_orders_are_refused_together_and_a_refused_one_not_again()
        {
            var scan = CommBusiness.scanCodeOrderBusiness;
            var store = CommBusiness.systemParam.StoreInfo;
            CommBusiness.systemParam.StoreInfo = new sys_store { id = 1001, spid = 1000 }; // the seeded store, whose customers' orders wait
            try
            {
                // TakeoutOrderManageViewModel.QueryScanOrder on the scan tab, the take-out platform (2) picked: today, first page
                List<app_sale_masterDto> Listed(string status) => ((ScanOrderDto)scan.GetAllScanOrderList(status, DateTime.Today,
                    DateTime.Today.AddDays(1).AddSeconds(-1), 1, 8, "2").Data).ScanOrderList;
                var rows = Listed("");
                Assert.Equal(2, rows.Count);
                rows.ForEach(r => r.IsSelected = true);

                // NotConfirmOrderCommandFun on the scan tab: each checked order's billno, then the list again
                Assert.All(rows.Where(i => i.IsSelected).Select(r => scan.CancelOrder(r.billno)), r => Assert.True(r.Success, r.Message));
                Assert.Empty(Listed("1"));

                var again = scan.CancelOrder(rows[0].billno);
                Assert.False(again.Success);
                Assert.Equal("订单已取消", again.Message);
            }
            finally
            {
                CommBusiness.systemParam.StoreInfo = store;
            }
        }

        [Fact]
        public void Checked_scan_orders_are_confirmed_together()
        {
            using (var folder = new ProgramFolderCopy())
            {
                // the dine-in platform (3): the seeded orders SP1001 and SP1002, paid, saved as sales and no longer pending
                var result = folder.Create<ScanOrderProbe>().ConfirmTicked(_url, "3");
                Assert.Equal(new[] { "SP1001 1 2 True", "SP1002 1 2 True" }, result);
            }
        }
    }
}
