using System;
using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using Xunit;

namespace DravaTro.Tests.Print
{
    [Collection("HeadOffice")]
    public class PrintScreenTests
    {
        readonly HeadOfficeFixture headOffice;

        public PrintScreenTests(HeadOfficeFixture headOffice)
        {
            this.headOffice = headOffice;
        }

        [Fact]
        public void Printers_added_with_save_and_continue_get_their_own_codes_and_appear_locally_after_the_sync()
        {
            string first = "K-" + Guid.NewGuid().ToString("N").Substring(0, 6), second = first + "-2";
            using (var folder = new ProgramFolderCopy())
            {
                var r = folder.Create<PrintScreenProbe>().PrintersAddedThenSynced(headOffice.Url, first, second);

                Assert.NotEqual(r[0], r[1]);
                Assert.Contains(r[0] + " " + first, r);
                Assert.Contains(r[1] + " " + second, r);
            }
        }

        [Fact]
        public void Print_parameters_are_saved_and_read_back()
        {
            using (var folder = new ProgramFolderCopy())
            {
                Assert.Equal(new[] { "80", "2" }, folder.Create<PrintScreenProbe>().SaveParams("80", "2"));
            }
        }
    }
}
