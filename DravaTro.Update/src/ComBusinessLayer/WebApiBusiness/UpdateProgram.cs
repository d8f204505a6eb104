/*
 * Takes the head office's messages for this store from RabbitMQ and hands each one to
 * ReceiveMethod.ReceiveData. Start connects to the broker whose address the login stored as the
 * parameter Constants.RabbitMQServerIP ("host", "host:port" or an amqp:// URI) and consumes the
 * store's queue; Exit closes the connection. Written from its
 * callers (CommViewModel.RabbitUpdate, ReceiveMethod). It sits in this assembly, beside
 * ReceiveMethod, because ComBusinessLayer cannot reference DravaTro.Update without a cycle.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using DravaTro.Update;
using Models.DBModels;
using Newtonsoft.Json.Linq;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using SeviceLayer;
using System;
using System.Text;

namespace ComBusinessLayer.WebApiBusiness
{
    public static class UpdateProgram
    {
        public static string Account = "";
        public static string StoreCode = "";
        public static string MachNo = "";

        private static IConnection connection;
        private static IModel channel;
        private static readonly object lockObj = new object();

        /// <summary>
        /// 门店的队列名
        /// </summary>
        public static string QueueName(string account, string storeCode)
        {
            return account + "_" + storeCode;
        }

        /// <summary>
        /// 连接RabbitMQ，接收门店队列的消息
        /// </summary>
        public static void Start(int vertype, string account, string storeCode, string machNo, int version)
        {
            lock (lockObj)
            {
                Exit();
                Account = account;
                StoreCode = storeCode;
                MachNo = machNo;

                IParamBusiness paramBusiness = new ParamBusiness();
                t_bi_parameter param = paramBusiness.GetParameter(0, ComBusinessLayer.BaseBusiness.Constants.RabbitMQServerIP, "");
                string server = param?.value;
                if (string.IsNullOrWhiteSpace(server))
                {
                    throw new Exception("未获取到RabbitMQ服务器地址");
                }
                ConnectionFactory factory = new ConnectionFactory();
                if (server.StartsWith("amqp", StringComparison.OrdinalIgnoreCase))
                {
                    factory.Uri = new Uri(server);
                }
                else
                {
                    string[] hostPort = server.Split(':');
                    factory.HostName = hostPort[0];
                    if (hostPort.Length > 1)
                    {
                        factory.Port = int.Parse(hostPort[1]);
                    }
                }
                factory.AutomaticRecoveryEnabled = true;
                connection = factory.CreateConnection();
                channel = connection.CreateModel();
                string queue = QueueName(account, storeCode);
                channel.QueueDeclare(queue, true, false, false, null);
                EventingBasicConsumer consumer = new EventingBasicConsumer(channel);
                consumer.Received += (sender, ea) =>
                {
                    try
                    {
                        JObject obj = JObject.Parse(Encoding.UTF8.GetString(ea.Body.ToArray()));
                        ReceiveMethod.ReceiveData(vertype, obj, ea.RoutingKey);
                    }
                    catch (Exception ex)
                    {
                        Log4NetService.NotesToFile("处理MQ消息异常：" + ex.Message);
                    }
                };
                channel.BasicConsume(queue, true, consumer);
                Log4NetService.NotesToFile("RabbitMQ已连接，队列：" + queue);
            }
        }

        /// <summary>
        /// 关闭RabbitMQ连接
        /// </summary>
        public static void Exit()
        {
            lock (lockObj)
            {
                try
                {
                    channel?.Close();
                    connection?.Close();
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("关闭RabbitMQ连接异常：" + ex.Message);
                }
                channel = null;
                connection = null;
            }
        }
    }
}
