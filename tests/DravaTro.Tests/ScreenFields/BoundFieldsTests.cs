using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using Models.DBModels;
using Models.DtoModels;
using Models.ReportModels;
using Xunit;

namespace DravaTro.Tests.ScreenFields
{
    /// <summary>The fields and tabs the reservation, settings, new-printer and member screens now bind, through the calls their
    /// view models make with what those controls set, against the head-office stand-in.</summary>
    [Collection("HeadOffice")]
    public class BoundFieldsTests
    {
        readonly HeadOfficeFixture headOffice;

        public BoundFieldsTests(HeadOfficeFixture headOffice)
        {
            this.headOffice = headOffice;
            Constants.SERVER_URL = headOffice.Url;
            if (CommBusiness.systemParam?.SysUserModel == null)
                CommBusiness.systemParam = new SystemParam { StoreInfo = new sys_store(), SysUserModel = new sys_user { userid = "u1", name = "cashier" } };
        }

        [Fact]
        public void A_booking_is_saved_for_the_arrival_typed_and_clashes_only_at_that_time()
        {
            var reserves = new ApiResevreBusiness();
            var tables = new List<tableMasterTmpDto> { new tableMasterTmpDto { tableid = "T012", name = "A12" } };
            // UpdateResevreViewModel.Init's default arrival (the dialog opened plus a day), then the arrival box's text as its
            // binding (StringFormat yyyy-MM-dd HH:mm) converts it into arrivaltime, whose setter puts the reminder an hour before
            DateTime opened = DateTime.Now.AddDays(1);
            string typed = opened.AddHours(3).ToString("yyyy-MM-dd HH:mm");
            var arrival = (DateTime)TypeDescriptor.GetConverter(typeof(DateTime)).ConvertFrom(null, CultureInfo.GetCultureInfo("en-US"), typed);

            // OkCommand: the clash check at arrivaltime, then the save with arrivaltime and remindtime
            Assert.Empty((List<ResevreModelDto>)reserves.ToTableAboutTime(arrival, tables).Data);
            var booking = new ResevreModelDto { saleid = "u1", arrivalmin = "60", arrivaltype = "wechatmini", payid = "CA", sex = "1", rtype = "0",
                name = "Typed Zhou", mobile = "13800000012", person = "2", tablelist = tables, arrivaltime = arrival, remindtime = arrival.AddHours(-1) };
            var saved = reserves.ReserveSave(booking);
            Assert.True(saved.Success, saved.Message);

            var info = (ResevreModelDto)reserves.GetReserveInfo((string)saved.Data).Data;
            Assert.Equal(new[] { typed, arrival.AddHours(-1).ToString("yyyy-MM-dd HH:mm") },
                new[] { info.arrivaltime.ToString("yyyy-MM-dd HH:mm"), info.remindtime.ToString("yyyy-MM-dd HH:mm") });
            Assert.Equal((string)saved.Data, Assert.Single((List<ResevreModelDto>)reserves.ToTableAboutTime(arrival.AddMinutes(20), tables).Data).billid);
            Assert.Empty((List<ResevreModelDto>)reserves.ToTableAboutTime(opened, tables).Data);
        }

        [Fact]
        public void A_setting_saved_on_the_settings_screen_is_read_back_at_the_next_start()
        {
            using (var folder = new ProgramFolderCopy())
            {
                Assert.Equal(new[] { "1", "1", "5", "6", "1", "en", "2", "0" }, folder.Create<BoundFieldsProbe>().SettingsSavedThenStarted());
            }
        }

        [Fact]
        public void A_new_printer_keeps_the_type_and_width_picked_and_comes_back_by_the_sync()
        {
            string name = "N-" + Guid.NewGuid().ToString("N").Substring(0, 6);
            using (var folder = new ProgramFolderCopy())
            {
                Assert.Equal(name + " 7 50", folder.Create<BoundFieldsProbe>().PrinterAddedThenSynced(headOffice.Url, name));
            }
        }

        [Fact]
        public void The_member_detail_tabs_list_their_rows_with_the_criteria_their_opening_sets()
        {
            var members = new ApiMemberBusiness();
            string recharge = "R" + Guid.NewGuid().ToString("N");
            Assert.True(members.MemberChangeMoney("01", members.GetMemberInfo("V000001"), recharge, "", 20m, 0m).Success);

            // MemberManageViewModel.TabSelectedIndex 1 and 2: VipSalePayDetailMoreInit / VipSettleDetailInit (new criteria and
            // footer), then each Query's pages
            int pageSize = new PageFooterModel().PageSize;
            IEnumerable<string> Billnos<T>(Func<int, BusinessResult> page, Func<T, string> billno)
            {
                var first = page(1);
                Assert.True(first.Success, first.Message);
                int pages = Convert.ToInt32(first.ArrayData[0]);
                return Enumerable.Range(1, Math.Max(pages, 1)).SelectMany(n => ((IEnumerable)page(n).ArrayData[2] ?? new object[0]).Cast<T>().Select(billno)).ToList();
            }
            Assert.Contains(recharge, Billnos<VipSalePayDetailReportModel>(n => members.GetVipSalePayDetailList(new QueryCriteriaModel(), pageSize, n), r => r.billno));
            Assert.Contains(recharge, Billnos<VipBillSettleDetailModel>(n => members.GetVipBillSettleDetailList(new QueryCriteriaModel(), pageSize, n, null), r => r.billno));
        }
    }
}
