using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using Models.DtoModels;
using System.Collections.Generic;
using Xunit;

namespace DravaTro.Tests.Table
{
    /// <summary>Merging tables (TableManageViewModel.8 ActionTableCombine, then TableCombineViewModel's confirm): the
    /// union goes to the head office even on the store's main machine, and its reply carries the merged bills.</summary>
    [Collection("HeadOffice")]
    public class TableUnionTests
    {
        readonly HeadOfficeFixture _headOffice;

        public TableUnionTests(HeadOfficeFixture headOffice)
        {
            _headOffice = headOffice;
        }

        [Fact]
        public void Combining_tables_puts_their_bills_in_the_main_tables_group_and_releasing_them_takes_them_out()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<TableProbe>();
                probe.Online(_headOffice.Url);
                var main = probe.OpenedOnline("u1", "11");
                var second = probe.OpenedOnline("u2", "12");
                var third = probe.OpenedOnline("u3", "13");
                var ids = new[] { "u1", "u2", "u3" };
                var none = new List<tableMasterTmpDto>();
                var both = new List<tableMasterTmpDto> { second, third };
                var saleids = new List<string> { main.tmp.saleid, second.tmp.saleid, third.tmp.saleid };
                saleids.Sort();

                var joined = probe.Union(main, both, none, ids);
                Assert.True(joined[0] == "True", joined[1]);
                Assert.Equal("u1,u1,u1", joined[2]);
                Assert.Equal(string.Join(",", saleids), joined[3]); // each table keeps its own bill

                var released = probe.Union(main, none, both, ids);
                Assert.True(released[0] == "True", released[1]);
                Assert.Equal(",,", released[2]);
                Assert.Equal("", released[3]);
            }
        }
    }
}
