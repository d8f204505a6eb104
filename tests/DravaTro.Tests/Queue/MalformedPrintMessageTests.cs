using DravaTro.Tests.SeviceLayer;
using System;
using Xunit;

namespace DravaTro.Tests.Queue
{
    public class MalformedPrintMessageTests
    {
        [Fact]
        public void Print_message_whose_data_does_not_parse_does_not_reach_PrintTicketAction()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<QueueProbe>();
                probe.Start(UpdateProgramTests.Broker, "test", "QBadPrint");
                try
                {
                    UpdateProgramTests.Publish("QBadPrint", "ReceiveMQMessage", DateTime.Now, "not a ticket list");
                    // sent after it: once it is handled, so is the malformed print message
                    string mark = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                    UpdateProgramTests.Publish("QBadPrint", "123456", DateTime.Now, mark);
                    Assert.Equal(mark, probe.SyncTimeParameter(mark));

                    UpdateProgramTests.Publish("QBadPrint", "ReceiveMQMessage", DateTime.Now, "[{\"print\":{\"code\":\"P3\"}}]");
                    Assert.Equal(new[] { "P3" }, probe.PrintedTickets());
                }
                finally
                {
                    probe.Stop();
                }
            }
        }
    }
}
