using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using System.Linq;
using Xunit;

namespace DravaTro.Tests.Numbers
{
    /// <summary>Bill numbers after an online first start on the shipped seed: each counter sale takes the next number,
    /// and so does each table opened.</summary>
    [Collection("HeadOffice")]
    public class BillNumbersTests
    {
        readonly HeadOfficeFixture _headOffice;

        public BillNumbersTests(HeadOfficeFixture headOffice)
        {
            _headOffice = headOffice;
        }

        [Fact]
        public void Six_counter_sales_in_a_row_carry_six_numbers_locally_and_at_the_office()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var r = folder.Create<BillNumbersProbe>().CounterSales(_headOffice.Url, 6);
                Assert.Equal(6, r[0].Where(n => !string.IsNullOrEmpty(n)).Distinct().Count());
                Assert.Equal(r[0], r[1]);
            }
        }

        [Fact]
        public void Three_tables_opened_on_one_day_get_three_numbers()
        {
            using (var folder = new ProgramFolderCopy())
            {
                // machine 01, then the day's open number
                Assert.Equal(new[] { "011", "012", "013" }, folder.Create<BillNumbersProbe>().TablesOpened(_headOffice.Url, "01", "02", "03"));
            }
        }
    }
}
