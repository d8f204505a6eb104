/*
 * Stores one system parameter as a code and value string pair, scoped by sid and spid. It also
 * records who changed the parameter and when, plus its type, a restock field and a memo. It
 * derives from no base class and carries no index or date attributes; code is unique, so saving
 * a parameter again ("replace into") overwrites its row.
 */
using System;

namespace Models.DBModels
{
    public class t_bi_parameter
    {
        /// <summary>
        /// 设置码
        /// </summary>
        public int sid { get; set; }
        /// <summary>
        /// 商家编码
        /// </summary>
        public int spid { get; set; }
        /// <summary>
        /// 代码
        /// </summary>
        [Models.Attributes.Unique]
        public string code { get; set; } = "";
        /// <summary>
        /// 值
        /// </summary>
        public string value { get; set; } = "";
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? createtime { get; set; } = System.DateTime.Now;
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime? updatetime { get; set; } = System.DateTime.Now;
        /// <summary>
        /// 操作人id
        /// </summary>
        public string operid { get; set; } = "";
        /// <summary>
        /// //操作人name
        /// </summary>
        public string opername { get; set; } = "";
        /// <summary>
        /// 类型 1 管理类 2 经营类 3 外设类 4 保存类
        /// </summary>
        public string type { get; set; } = "";
        /// <summary>
        /// 补货参数
        /// </summary>
        public string baktype { get; set; } = "";
        /// <summary>
        ///  备注
        /// </summary>
        public string memo { get; set; } = "";
        /// <summary>
        /// Every string starts empty, so an object from this constructor has no null text fields.
        /// createtime and updatetime each take the clock time at the moment the object is built.
        /// </summary>
        public t_bi_parameter() { }

        /// <summary>
        /// Initializers run before this body. So new t_bi_parameter(1, 2, "A", "B", "3") yields
        /// code "A", value "B" and type "3", while operid, memo and baktype stay empty and both
        /// times hold the construction moment.
        /// </summary>
        public t_bi_parameter(int sid, int spid, string code, string value, string type = "")
        {
            this.sid = sid;
            this.spid = spid;
            this.code = code;
            this.value = value;
            this.type = type;
        }
    }
}
