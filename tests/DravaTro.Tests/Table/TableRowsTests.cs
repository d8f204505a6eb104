using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using Models.DtoModels;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace DravaTro.Tests.Table
{
    /// <summary>Table jobs that lost a row or a bill: releasing one of the tables combined into another, seating a
    /// reservation, paying a table after a temporary pay.</summary>
    [Collection("HeadOffice")]
    public class TableRowsTests
    {
        readonly HeadOfficeFixture _headOffice;

        public TableRowsTests(HeadOfficeFixture headOffice)
        {
            _headOffice = headOffice;
        }

        [Fact]
        public void Tables_combined_into_a_third_are_listed_ticked_and_one_is_released()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<TableRowsProbe>();
                probe.Area("k", "K1", "K2", "K3");
                probe.Online(_headOffice.Url);
                var main = probe.OpenedOnline("tK1", "K1");
                var r = probe.CombineAndRelease(main, probe.OpenedOnline("tK2", "K2"), probe.OpenedOnline("tK3", "K3"));
                Assert.Equal(new[] { "True ", "K2,K3", "True ", "K3", "", "tK1" }, r);
            }
        }

        [Fact]
        public void A_seated_reservations_table_shows_open_with_its_bill_at_the_next_refresh()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var r = folder.Create<TableRowsProbe>().SeatBooking(_headOffice.Url, "02");
                Assert.Equal(new[] { "True ", "True", "2", "numbered", "True", "18", "True " }, r); // 2: EnumTableStatus.ToBePay; P0001 at 18
            }
        }

        [Fact]
        public void A_table_with_a_temporary_pay_is_paid_in_full_and_cleared()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var r = folder.Create<TableRowsProbe>().PayAfterTempPay(_headOffice.Url, "03");
                Assert.StartsWith("True", r[0]);
                Assert.Equal(new[] { "40", "22", "40", "True", "False" }, r.Skip(1)); // P0001 18 paid first, P0002 22
            }
        }
    }
}
