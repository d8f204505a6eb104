using System;

namespace Models.DtoModels
{
    [Serializable]
    public class t_order_logDto
    {
        /// <summary>
        /// 企业
        /// </summary>
        public int spid { get; set; }
        /// <summary>
        /// 门店
        /// </summary>
        public int sid { get; set; }
        /// <summary>
        /// 销售编号
        /// </summary>
        public string saleid { get; set; }
        /// <summary>
        /// 单据编号
        /// </summary>
        public string billno { get; set; }
        /// <summary>
        /// 操作说明
        /// </summary>
        public string memo { get; set; }
        /// <summary>
        /// 操作员编号
        /// </summary>
        public string operid { get; set; }
        /// <summary>
        /// 操作员
        /// </summary>
        public string opername { get; set; }
        /// <summary>
        /// 客户端
        /// </summary>
        public string client { get; set; }
        /// <summary>
        /// 机号
        /// </summary>
        public string machno { get; set; }
        /// <summary>
        /// 操作时间
        /// </summary>
        private DateTime _opertime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
        public DateTime opertime { get { return _opertime; } set { _opertime = value; } }
    }
}
