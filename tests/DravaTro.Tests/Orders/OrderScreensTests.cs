using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using Xunit;

namespace DravaTro.Tests.Orders
{
    /// <summary>Partial return, take-out accept/refuse, handover history and business summary, each in its own program folder.</summary>
    [Collection("HeadOffice")]
    public class OrderScreensTests
    {
        readonly HeadOfficeFixture headOffice;

        public OrderScreensTests(HeadOfficeFixture headOffice)
        {
            this.headOffice = headOffice;
        }

        [Fact]
        public void Partial_return_refunds_the_part_with_its_rounding_and_marks_the_bill_and_line()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var r = folder.Create<OrderScreensProbe>().PartReturn(headOffice.Url);

                Assert.True(r[0] == "True ", string.Join("\n", r));
                // the cash refund and the rounding line taken from the pay-way catalogue
                Assert.Equal("2 lines", r[1]);
                // 19.50 of the 50 cash returned: the line is part returned (1), the bill too, one D1 back
                Assert.Equal(new[] { "19.5 1", "1", "1" }, new[] { r[2], r[3], r[4] });
            }
        }

        [Fact]
        public void Take_out_accepts_an_order_and_refuses_another_with_its_reason_which_cannot_then_be_accepted()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<OrderScreensProbe>();
                probe.HeadOffice(headOffice.Url);
                var r = probe.TakeOut("顾客要求取消");

                Assert.Equal("True ", r[0]);
                Assert.Equal("True 10", r[1]);
                Assert.Equal("顾客要求取消", r[2]);
                Assert.Equal("False 订单已取消", r[3]);
            }
        }

        [Fact]
        public void Handover_history_lists_the_saved_handover_with_its_pay_lines()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var r = folder.Create<OrderScreensProbe>().HandoverHistory();

                Assert.Equal(new[] { "True True", "1 130", "card 1 30", "cash 2 100" }, r);
            }
        }

        [Fact]
        public void Business_summary_totals_the_uploaded_bills_of_the_machine_and_operator()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<OrderScreensProbe>();
                probe.HeadOffice(headOffice.Url);
                var r = probe.BusinessSummary();

                Assert.Equal(new[] { "2 42.5", "现金 2 42.5" }, r);
            }
        }
    }
}
