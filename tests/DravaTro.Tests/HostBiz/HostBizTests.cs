using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using Xunit;

namespace DravaTro.Tests.HostBiz
{
    public class HostBizTests
    {
        [Fact]
        public void Extension_searching_the_hosts_table_list_by_code_gets_that_table_only()
        {
            using (var folder = new ProgramFolderCopy())
            {
                string url = "http://127.0.0.1:" + HeadOfficeFixture.FreePort() + "/";
                Assert.Equal(new[] { "A02" }, folder.Create<HostBizProbe>().SearchTables(url, "A02"));
            }
        }

        [Fact]
        public void Deleting_one_sold_out_limit_on_the_main_machine_keeps_the_others()
        {
            using (var folder = new ProgramFolderCopy())
            {
                Assert.Equal(new[] { "True True True", "True True", "P1 S1 3" }, folder.Create<HostBizProbe>().DeleteOne());
            }
        }

        [Fact]
        public void A_spec_limit_saved_beside_a_limit_without_spec_is_kept()
        {
            using (var folder = new ProgramFolderCopy())
            {
                Assert.Equal(new[] { "P1  5", "P1 S1 3" }, folder.Create<HostBizProbe>().SaveInTurn(
                    new Models.DtoModels.t_sale_detail_tmpDto { productid = "P1", warnqty = 5 },
                    new Models.DtoModels.t_sale_detail_tmpDto { productid = "P1", specid = "S1", warnqty = 3 }));
            }
        }

        [Fact]
        public void A_limit_without_spec_is_changed_and_deleted()
        {
            using (var folder = new ProgramFolderCopy())
            {
                Assert.Equal(new[] { "P1  3", "deleted" }, folder.Create<HostBizProbe>().SaveInTurnThenDelete(
                    new Models.DtoModels.t_sale_detail_tmpDto { productid = "P1", warnqty = 5 },
                    new Models.DtoModels.t_sale_detail_tmpDto { productid = "P1", warnqty = 3 }));
            }
        }
    }
}
