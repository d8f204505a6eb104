using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.Tests.WebApi;
using Models.DBModels;
using Models.DtoModels;
using Xunit;

namespace DravaTro.Tests.Table
{
    /// <summary>The reservation screens (UpdateResevreViewModel, ResevreManageViewModel) and the table deposit
    /// dialog (TableDepositViewModel) against the head-office stand-in.</summary>
    [Collection("HeadOffice")]
    public class ReserveAndDepositTests
    {
        readonly IApiResevreBusiness _reserves = new ApiResevreBusiness();

        public ReserveAndDepositTests(HeadOfficeFixture headOffice)
        {
            Constants.SERVER_URL = headOffice.Url;
            if (CommBusiness.systemParam?.SysUserModel == null)
                CommBusiness.systemParam = new SystemParam { StoreInfo = new sys_store(), SysUserModel = new sys_user { userid = "u1", name = "cashier" } };
        }

        static ResevreModelDto Booking(string name, DateTime arrival)
        {
            return new ResevreModelDto
            {
                rtype = "0", name = name, sex = "1", mobile = "13800000000", person = "4", arrivaltime = arrival, remindtime = arrival.AddHours(-1),
                tablelist = new List<tableMasterTmpDto> { new tableMasterTmpDto { tableid = "T001", name = "A1" } }
            };
        }

        string Book(string name, DateTime arrival)
        {
            BusinessResult saved = _reserves.ReserveSave(Booking(name, arrival));
            Assert.True(saved.Success, saved.Message);
            return (string)saved.Data;
        }

        [Fact]
        public void Booking_a_reservation_lists_it_on_its_day_with_its_table()
        {
            var day = DateTime.Today.AddDays(3);
            string billid = Book("Book Wang", day.AddHours(18));

            // ResevreManageViewModel.QueryResevre: the day's list, then the detail of the row
            BusinessResult list = _reserves.GetReserveList("Book Wang", "", day.ToString("yyyy-MM-dd"), day.ToString("yyyy-MM-dd"), 1, 10);
            Assert.True(list.Success, list.Message);
            Assert.Equal(billid, Assert.Single((ObservableCollection<ResevreModelDto>)list.Data).billid);
            var info = (ResevreModelDto)_reserves.GetReserveInfo(billid).Data;
            Assert.Equal(0, info.status);
            Assert.Equal("T001", Assert.Single(info.reservetable).tableid);
        }

        [Fact]
        public void Updating_a_reservation_changes_it_under_its_bill_id()
        {
            var arrival = DateTime.Today.AddDays(4).AddHours(12);
            string billid = Book("Update Li", arrival);
            var changed = (ResevreModelDto)_reserves.GetReserveInfo(billid).Data;
            changed.person = "6";
            changed.tablelist = changed.reservetable;

            BusinessResult saved = _reserves.ReserveSave(changed);
            Assert.True(saved.Success, saved.Message);
            Assert.Equal(billid, saved.Data);
            Assert.Equal("6", ((ResevreModelDto)_reserves.GetReserveInfo(billid).Data).person);
        }

        [Fact]
        public void Cancelling_a_reservation_marks_it_cancelled_and_it_cannot_be_cancelled_again()
        {
            string billid = Book("Cancel Zhao", DateTime.Today.AddDays(5).AddHours(19));
            var booking = (ResevreModelDto)_reserves.GetReserveInfo(billid).Data;

            BusinessResult cancelled = _reserves.CancelReserve(booking);
            Assert.True(cancelled.Success, cancelled.Message);
            Assert.Equal(2, ((ResevreModelDto)_reserves.GetReserveInfo(billid).Data).status);
            BusinessResult again = _reserves.CancelReserve(booking);
            Assert.False(again.Success);
            Assert.Equal("订单已取消", again.Message);
        }

        [Fact]
        public void A_new_booking_from_the_screens_fields_is_saved_and_a_later_one_for_its_table_and_hour_clashes()
        {
            // UpdateResevreViewModel: Init's new booking, the boxes bound to name, mobile, guests and down payment,
            // then OkCommand's amount check (no deposit typed), clash check (ToTableAboutTime) and save
            var arrival = DateTime.Today.AddDays(6).AddHours(18);
            var booking = new ResevreModelDto { saleid = "u1", arrivalmin = "60", arrivaltype = "wechatmini", payid = "CA",
                name = "Screen Sun", mobile = "13800000009", person = "3",
                tablelist = new List<tableMasterTmpDto> { new tableMasterTmpDto { tableid = "T005", name = "A5" } } };
            Assert.True(decimal.TryParse(booking.downpayment, out _));
            BusinessResult clashes = _reserves.ToTableAboutTime(arrival, booking.tablelist);
            Assert.True(clashes.Success, clashes.Message);
            Assert.Empty((List<ResevreModelDto>)clashes.Data);
            booking.sex = "1";
            booking.rtype = "0";
            booking.arrivaltime = arrival;
            BusinessResult saved = _reserves.ReserveSave(booking);
            Assert.True(saved.Success, saved.Message);

            var later = (List<ResevreModelDto>)_reserves.ToTableAboutTime(arrival.AddMinutes(30), booking.tablelist).Data;
            Assert.Equal((string)saved.Data, Assert.Single(later).billid);
            Assert.Empty((List<ResevreModelDto>)_reserves.ToTableAboutTime(arrival.AddHours(2), booking.tablelist).Data);
        }

        [Fact]
        public void Seating_a_reservation_marks_it_seated_and_it_cannot_be_seated_again()
        {
            // ResevreManageViewModel.OpenTableCommand: once its tables are opened, OpenTable with the booking's bill id
            string billid = Book("Seat Qian", DateTime.Today.AddDays(7).AddHours(12));
            BusinessResult seated = _reserves.OpenTable(billid);
            Assert.True(seated.Success, seated.Message);
            Assert.Equal(1, ((ResevreModelDto)_reserves.GetReserveInfo(billid).Data).status);
            Assert.Equal("预订已就位", _reserves.OpenTable(billid).Message);
        }

        [Fact]
        public void A_table_deposit_is_added_and_found_standing_under_the_tables_bill()
        {
            IApiDepositBusiness deposits = new ApiDepositBusiness();
            var table = new tableMasterTmpDto { tableid = "T002", name = "A2", tmp = new t_sale_master_tmpDto { saleid = Guid.NewGuid().ToString("N") } };
            // TableDepositViewModel: the slip of the table, its pay way and amount, then Add
            var slip = deposits.NewDeposit(table);
            slip.payid = "01";
            slip.payname = "cash";
            slip.payamt = 100;
            slip.rate = 1;
            slip.rramt = 100;

            BusinessResult added = deposits.Add(slip, false, "");
            Assert.True(added.Success, added.Message);
            BusinessResult standing = deposits.GetDepositListBySaleID(table.tmp.saleid);
            Assert.True(standing.Success, standing.Message);
            var found = (t_deposit_flowDto)standing.Data;
            Assert.Equal(slip.billno, found.billno);
            Assert.Equal(100m, found.rramt);
        }
    }
}
