using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using System;
using Xunit;

namespace DravaTro.Tests.Queue
{
    /// <summary>The head office's scan-to-table message on the store's queue: the host fetches the table orders paid by
    /// scanning the table's code (ScanCodeOrderBusiness.SaveSanCodePaySaleMaster) and refreshes the table screen.</summary>
    [Collection("HeadOffice")]
    public class ScanToTableTests
    {
        readonly HeadOfficeFixture _headOffice;

        public ScanToTableTests(HeadOfficeFixture headOffice)
        {
            _headOffice = headOffice;
        }

        [Fact]
        public void Scan_to_table_message_saves_the_stores_scan_paid_order_and_refreshes_the_tables()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<QueueProbe>();
                probe.Start(UpdateProgramTests.Broker, "test", "Q4");
                try
                {
                    probe.HostOf(_headOffice.Url, 1001, 1000); // the seeded store, whose order SC0001 was paid at table 03
                    UpdateProgramTests.Publish("Q4", "ScanToBeginTable", DateTime.Now, "");

                    Assert.Equal(new[] { "True", "03", "1" }, probe.SavedSaleAfterRefresh("SC0001"));
                }
                finally
                {
                    probe.Stop();
                }
            }
        }
    }
}
