namespace Models.ClientModels
{
    /// <summary>
    /// mq配置
    /// </summary>
    public class RabbitConfigModel
    {
        /// <summary>
        /// 域名
        /// </summary>
        public string HostName { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }
        
        /// <summary>
        /// 访问端口
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// 队列名
        /// </summary>
        public string QueueName { get; set; }

        /// <summary>
        /// 交互器名
        /// </summary>
        public string ExchangeName { get; set; }

        /// <summary>
        /// 队列绑定路由key1
        /// </summary>
        public string QueueBindName1 { get; set; }

        /// <summary>
        /// 队列绑定路由key2
        /// </summary>
        public string QueueBindName2 { get; set; }

        /// <summary>
        /// 队列绑定路由key3
        /// </summary>
        public string QueueBindName3 { get; set; }

        /// <summary>
        /// 队列绑定路由key4
        /// </summary>
        public string QueueBindName4 { get; set; }

        /// <summary>
        /// 队列2名
        /// </summary>
        public string Queue2Name { get; set; }


        /// <summary>
        /// 队列绑定路由key1
        /// </summary>
        public string Queue2BindName1 { get; set; }
    }
}
