using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.Tests.SeviceLayer;
using Models.DtoModels;
using Xunit;

namespace DravaTro.Tests.Pay
{
    public class PayTests
    {
        // The paid bill goes where the upload and the order list read it: t_sale_master, t_sale_detail
        // (SavePayInfo returns false when the stored lines do not count up) and t_sale_payway.
        [Fact]
        public void Settled_bill_is_stored_with_its_pay_ways_and_rounding()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PayProbe>();
                // 82.50 due for two lines (80 + 2.50): 100 cash (18 change, 82 kept) and 0.50 written off as rounding
                var saved = probe.Save(82.5m, new[] { "Cash", "REMOVE" }, new[] { 82m, 0.5m }, 18m);

                Assert.True(saved[0] == "0.5", string.Join("\n", saved));
                Assert.Equal(new[] { "0.5", "Cash 82 18", "REMOVE 0.5 0", "upload 1 P1:80,P2:2.5 2" }, saved);
            }
        }

        [Fact]
        public void Cash_over_the_bill_gives_change_and_keeps_the_bill_amount()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var r = folder.Create<PayProbe>().Tender(82m, new[] { "Cash" }, new[] { 1 }, new[] { 100m });

                Assert.Equal(new[] { 18m, 82m, 18m }, r);
            }
        }

        [Fact]
        public void Mixed_pay_ways_give_change_only_on_the_way_that_gives_change()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PayProbe>();
                // card 50 (no change), then cash 40 on the 32 left: 8 change
                Assert.Equal(new[] { 8m, 50m, 0m, 32m, 8m }, probe.Tender(82m, new[] { "Card", "Cash" }, new[] { 0, 1 }, new[] { 50m, 40m }));
                // a way without change keeps all it takes
                Assert.Equal(new[] { 0m, 100m, 0m }, probe.Tender(82m, new[] { "Card" }, new[] { 0 }, new[] { 100m }));
            }
        }

        [Fact]
        public void Removed_small_change_comes_off_what_is_due_before_the_cash()
        {
            using (var folder = new ProgramFolderCopy())
            {
                // 82.50 due, 0.50 taken off: 82 due, 100 cash gives 18 change
                Assert.Equal(new[] { 82m, 18m, 0.5m }, folder.Create<PayProbe>().RemoveZero(82.5m, 0.5m, 100m));
            }
        }

        // PayOnlineViewModel: the scanned code picks the pay way and PaymentBusiness.OnlinePay charges it; only a
        // paid result books a line (PayManageViewModel.ActionOnlinePay), and no pay channel here ever pays.
        [Fact]
        public void Online_pay_code_is_not_paid_so_the_bill_stays_unpaid()
        {
            var payment = new PaymentBusiness();
            CommBusiness.ResetPaymentPlat();
            string payid = payment.CheckPayWay("134567890123456789");

            var result = payment.OnlinePay(new t_bi_paywayDto { payid = payid }, "134567890123456789", 82m, "B1");

            Assert.Equal(Constants.PAY_WECHAT, payid);
            Assert.False(result.Success);
        }
    }
}
