using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using Models.DtoModels;
using Models.DtoModels.Leave;
using Xunit;

namespace DravaTro.Tests.Orders
{
    /// <summary>
    /// The order list's filters, refund message and return upload, the shift handover, the shift-record
    /// report and the goods collection, each in its own program folder against the head-office stand-in.
    /// </summary>
    [Collection("HeadOffice")]
    public class ShiftAndReturnTests
    {
        readonly HeadOfficeFixture headOffice;

        public ShiftAndReturnTests(HeadOfficeFixture headOffice)
        {
            this.headOffice = headOffice;
        }

        ShiftAndReturnProbe Probe(ProgramFolderCopy folder)
        {
            var probe = folder.Create<ShiftAndReturnProbe>();
            probe.HeadOffice(headOffice.Url);
            return probe;
        }

        [Fact]
        public void Order_list_finds_a_paid_bill_by_creation_time_and_by_business_date()
        {
            using (var folder = new ProgramFolderCopy())
            {
                // made today, on yesterday's business date: found under each date type on its own day only
                Assert.Equal(new[] { 1, 1, 0 }, folder.Create<ShiftAndReturnProbe>().OrderList());
            }
        }

        [Fact]
        public void Refund_of_an_electronic_payment_of_nothing_fails_with_a_readable_message()
        {
            using (var folder = new ProgramFolderCopy())
            {
                Assert.Equal("False 微信收款金额小于1分钱不可退款", folder.Create<ShiftAndReturnProbe>().RefundMessage());
            }
        }

        [Fact]
        public void Return_bill_is_uploaded_and_marked_uploaded()
        {
            using (var folder = new ProgramFolderCopy())
            {
                Assert.Equal(new[] { "True", "1" }, Probe(folder).ReturnUpload());
            }
        }

        [Fact]
        public void Handover_takes_the_uploaded_sales_saves_them_and_prints_its_slip_line_by_line_without_a_template()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var r = Probe(folder).Handover();

                Assert.True(r[0] == "True True ", string.Join("\n", r));
                Assert.Equal("2 42.5", r[1]);
                Assert.Equal("现金 2 42.5", r[2]);
                // the cash section's heading and count lines stand each on its own line, as the header's do
                var slip = r.Skip(4).ToList();
                Assert.Contains("现金笔数和金额", slip);
                Assert.Contains("小计单数:合计:42.50", slip);
                Assert.Contains("合计单数:2合计:42.50", slip);
                Assert.DoesNotContain(slip, l => l.Contains("\t"));
            }
        }

        [Fact]
        public void Second_handover_of_the_day_takes_the_next_flow_number()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var r = folder.Create<ShiftAndReturnProbe>().HandoverFlowNumbers();

                Assert.EndsWith("0001", r[0]);
                Assert.Equal(r[0].Substring(0, r[0].Length - 4) + "0002", r[1]);
            }
        }

        [Fact]
        public void Shift_record_report_answers()
        {
            using (var folder = new ProgramFolderCopy())
            {
                Assert.Equal("True ", Probe(folder).ShiftRecords());
            }
        }

        [Fact]
        public void Leave_collection_takes_the_goods_away_from_those_lent()
        {
            Constants.SERVER_URL = headOffice.Url;
            ILeaveBusiness leaves = new LeaveBusiness();
            // LeaveAddViewModel lends 3; LeaveManageViewModel.TakeOutLeave collects 2 with opertype 2
            var lend = new SaveLeaveParameter();
            lend.leave.billno = (string)leaves.GetLeaveBillNo().Data;
            lend.leave.name = "Han Meimei";
            lend.leave.validate = System.DateTime.Today.AddDays(7).ToString("yyyy-MM-dd");
            lend.leave.prolist = new List<LeaveProductDto> { new LeaveProductDto { productid = "P0003", qty = 3 } };
            Assert.True(leaves.SaveLeave(lend).Success);

            var take = new SaveLeaveParameter { opertype = 2 };
            take.leave.billno = lend.leave.billno;
            take.leave.validate = lend.leave.validate;
            take.leave.prolist = new List<LeaveProductDto> { new LeaveProductDto { productid = "P0003", qty = 2 } };
            BusinessResult taken = leaves.SaveLeave(take);
            Assert.True(taken.Success, taken.Message);
            // the collection slip reads what was lent and what is taken away
            var line = Assert.Single((List<LeaveProductDto>)taken.Data);
            Assert.Equal(new[] { 3m, 2m }, new[] { line.orderqty, line.decqty });

            // the bill's detail offers the one left
            var detail = Assert.Single(((LeaveDetailInfoDto)leaves.GetLeaveDetailInfo(lend.leave.billno, 2).Data).detailList.list);
            Assert.Equal(new[] { 3m, 2m }, new[] { detail.qty, detail.decqty });
        }
    }
}
