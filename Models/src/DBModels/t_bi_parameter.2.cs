using Newtonsoft.Json.Linq;
using System;

namespace Models.DBModels
{
	public class t_bi_parameter
	{
		/// <summary>
		/// 店ID
		/// </summary>
		public int sid { get; set; }
		/// <summary>
		/// 系列ID
		/// </summary>
		public int spid { get; set; }

		/// <summary>
		/// 参数代号
		/// </summary>
		public string code { get; set; } = "";
		/// <summary>
		/// 参数值
		/// </summary>
		public string value { get; set; } = "";

		/// <summary>
		/// 创建时间
		/// </summary>
		public DateTime? createtime { get; set; } = DateTime.Now;

		/// <summary>
		/// 修改时间
		/// </summary>
		public DateTime? updatetime { get; set; } = DateTime.Now;

		/// <summary>
		/// 操作员编号
		/// </summary>
		public string operid { get; set; } = "";

		/// <summary>
		/// 操作员名称
		/// </summary>
		public string opername { get; set; } = "";

		/// <summary>
		/// exchange门店换货 restock服务中心返厂流程 delivery配送流程
		/// </summary>
		public string type { get; set; } = "";

		/// <summary>
		/// 备份类型 server服务器备份 return返厂单备份 package包装材料备份
		/// </summary>
		public string baktype { get; set; } = "";

		/// <summary>
		/// 其他备注
		/// </summary>
		public string memo { get; set; } = "";

		public t_bi_parameter() { }
		public t_bi_parameter(int sid, int spid, string code, string value, string type)
		{
			this.sid = sid;
			this.spid = spid;
			this.code = code;
			this.value = value;
			this.type = type;
		}
	}



}
