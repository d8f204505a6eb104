namespace Models.DBModels
{
    /// <summary>
    /// 终端信息表
    /// </summary>
    public class sys_machine
    {
        /// <summary>
        /// 终端类型
        /// </summary>
        public int clienttype { get; set; }
        /// <summary>
        /// 取外卖单标志
        /// </summary>
        public string gettakeoutorder { get; set; }
        /// <summary>
        /// 注册码
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 会员支付限额
        /// </summary>
        public string vipmoney { get; set; }
        /// <summary>
        /// 取商城订单标志
        /// </summary>
        public string getmallorder { get; set; }
        /// <summary>
        /// 连锁id
        /// </summary>
        public int spid { get; set; }
        /// <summary>
        /// 通知设置
        /// </summary>
        public string notify { get; set; }
        /// <summary>
        /// 序列号
        /// </summary>
        public string vcode { get; set; }
        /// <summary>
        /// 门店id
        /// </summary>
        public int sid { get; set; }
        /// <summary>
        /// 终端序列号
        /// </summary>
        public string serialno { get; set; }
        /// <summary>
        /// 停用标志
        /// </summary>
        public int stopflag { get; set; }
        /// <summary>
        /// 更新服务器标志
        /// </summary>
        public string updbflag { get; set; }
        /// <summary>
        /// 终端id
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 乐刷终端号
        /// </summary>
        public string terminalsn_leshua { get; set; }
        /// <summary>
        /// 终端号
        /// </summary>
        public string serialnonew { get; set; }
        /// <summary>
        /// 本地ip地址
        /// </summary>
        public string localhost { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public string createtime { get; set; }
        /// <summary>
        /// 最后IP地址
        /// </summary>
        public string lastip { get; set; }
        /// <summary>
        /// 会员充值限额
        /// </summary>
        public string vipcharge { get; set; }
        /// <summary>
        /// 操作员ID
        /// </summary>
        public string operid { get; set; }
        /// <summary>
        /// 版本
        /// </summary>
        public string version { get; set; }
        /// <summary>
        /// 令牌
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 最后时间
        /// </summary>
        public string lasttime { get; set; }
        /// <summary>
        /// 最后用户id(维护)
        /// </summary>
        public string lastuserid { get; set; }
        /// <summary>
        /// 最后用户(维护)
        /// </summary>
        public string lastuser { get; set; }
        /// <summary>
        /// 主控制台标志
        /// </summary>
        public int masterflag { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string opername { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public string updatetime { get; set; }
        /// <summary>
        /// 客户端版本
        /// </summary>
        public string lastver { get; set; }
    }
}
