using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using Models.DtoModels;
using System;
using System.Collections.Generic;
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

        [Fact]
        public void Copying_a_newer_order_notifies_the_shown_time_after_the_times_are_copied()
        {
            var shown = new t_takeout_order_master_ModelDto { orderstatus = 1, orderconfirmtime = new DateTime(2024, 5, 1, 12, 0, 0) };
            var seen = new List<DateTime>();
            shown.PropertyChanged += (sender, e) => { if (e.PropertyName == "sendTimeText") seen.Add(shown.sendTimeText); };

            // the newer order was hurried: status 4 shows its hurry time
            shown.CopyValue(new t_takeout_order_master_ModelDto { orderstatus = 4, orderconfirmtime = new DateTime(2024, 5, 1, 12, 0, 0), orderhurrytime = new DateTime(2024, 5, 1, 12, 30, 0) });

            Assert.Equal(new DateTime(2024, 5, 1, 12, 30, 0), seen[seen.Count - 1]);
        }
    }
}
