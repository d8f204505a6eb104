using ComBusinessLayer.WebApiBusiness;
using DravaTro.Tests.SeviceLayer;
using Newtonsoft.Json.Linq;
using RabbitMQ.Client;
using System;
using System.Text;
using Xunit;

namespace DravaTro.Tests.Queue
{
    /// <summary>
    /// Head-office messages published to the store's queue on a real broker (127.0.0.1 unless the
    /// setting RABBITMQ_HOST names another), taken by UpdateProgram and handled by ReceiveMethod.
    /// </summary>
    public class UpdateProgramTests
    {
        internal static readonly string Broker = Environment.GetEnvironmentVariable("RABBITMQ_HOST") ?? "127.0.0.1";

        internal static void Publish(string store, string operatorCode, DateTime sendTime, JToken data, JObject extra = null)
        {
            var message = new JObject { ["OperatorCode"] = operatorCode, ["SendTime"] = sendTime.ToString("yyyy-MM-dd HH:mm:ss"), ["VericationCode"] = "", ["Data"] = data };
            if (extra != null) message.Merge(extra);
            using (IConnection connection = new ConnectionFactory { HostName = Broker }.CreateConnection())
            using (IModel channel = connection.CreateModel())
            {
                channel.BasicPublish("", UpdateProgram.QueueName("test", store), null, Encoding.UTF8.GetBytes(message.ToString()));
            }
        }

        [Fact]
        public void Sync_signal_stores_its_data_as_the_sync_time_parameter()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<QueueProbe>();
                probe.Start(Broker, "test", "Q1");
                try
                {
                    string data = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                    Publish("Q1", "123456", DateTime.Now, data);

                    Assert.Equal(data, probe.SyncTimeParameter(data));
                }
                finally
                {
                    probe.Stop();
                }
            }
        }

        [Fact]
        public void Print_message_reaches_PrintTicketAction_with_its_tickets()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<QueueProbe>();
                probe.Start(Broker, "test", "Q2");
                try
                {
                    var tickets = new JArray(new JObject { ["print"] = new JObject { ["code"] = "P1" } }, new JObject { ["print"] = new JObject { ["code"] = "P2" } });
                    Publish("Q2", "ReceiveMQMessage", DateTime.Now, tickets.ToString());

                    Assert.Equal(new[] { "P1", "P2" }, probe.PrintedTickets());
                }
                finally
                {
                    probe.Stop();
                }
            }
        }

        [Fact]
        public void Clear_table_message_reaches_the_table_screen_on_the_PC_register_only()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<QueueProbe>();
                probe.Start(Broker, "test", "Q3");
                try
                {
                    probe.SetMallOrderFlag(false);
                    Publish("Q3", "ClearTable", DateTime.Now, "A01");
                    // sent after it: once it is handled, so is the clear-table message
                    string mark = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                    Publish("Q3", "123456", DateTime.Now, mark);
                    Assert.Equal(mark, probe.SyncTimeParameter(mark));
                    Assert.Null(probe.ClearedTable(false));

                    probe.SetMallOrderFlag(true);
                    Publish("Q3", "ClearTable", DateTime.Now, "A02");
                    Assert.Equal("A02", probe.ClearedTable(true));
                }
                finally
                {
                    probe.Stop();
                }
            }
        }
    }
}
