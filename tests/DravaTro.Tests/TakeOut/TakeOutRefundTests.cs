using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using Xunit;

namespace DravaTro.Tests.TakeOut
{
    /// <summary>
    /// The take-out refund bill as TakeOutBusiness builds it from a booked order (TakeOutRefundProbe).
    /// </summary>
    [Collection("HeadOffice")]
    public class TakeOutRefundTests
    {
        private readonly HeadOfficeFixture headOffice;

        public TakeOutRefundTests(HeadOfficeFixture headOffice)
        {
            this.headOffice = headOffice;
        }

        [Fact]
        public void A_take_out_refund_names_the_bill_of_the_order_it_refunds()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var r = folder.Create<TakeOutRefundProbe>().BookAndRefund(headOffice.Url, "V904");

                Assert.Equal("True True", r[0]);
                Assert.False(string.IsNullOrEmpty(r[1]));
                // the refund's returnbillno is the local bill number of the order's sale
                Assert.Equal(r[1], r[2]);
            }
        }
    }
}
