using Base.Enums;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 类型交接打印机表
    /// </summary>
    [Model.Attributes.LastUpdateDateTime("2023-09-23 10:00:00")]
    public class t_type_handover_prn
    {
        /// <summary>
        /// 国家ID
        /// </summary>
        public int spid { set; get; }
        /// <summary>
        /// 网点ID
        /// </summary>
        public int sid { set; get; }
        /// <summary>
        /// 类型ID
        /// </summary>
        [MaxLength(20)]
        public string typeid { set; get; }
        /// <summary>
        /// 机械号
        /// </summary>
        [MaxLength(3)]
        public string machno { set; get; }
        /// <summary>
        /// 类型标志
        /// </summary>
        public int typeflag { set; get; }
        /// <summary>
        /// 状态(1有效，2删除)
        /// </summary>
        public int status { set; get; } = 1;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createtime { set; get; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime updatetime { set; get; }
        /// <summary>
        /// 操作员ID
        /// </summary>
        [MaxLength(20)]
        public string operid { set; get; }
        /// <summary>
        /// 操作员名字
        /// </summary>
        [MaxLength(30)]
        public string opername { set; get; }
    }
}
