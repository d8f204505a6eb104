using Base.Enums;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 桌台类型表
    /// </summary>
    [Model.Attributes.LastUpdateDateTime("2023-07-31 10:00:00")]
    public class t_table_type : BaseModel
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
        public string tabletypeid { set; get; }
        /// <summary>
        /// 类型代码
        /// </summary>
        [MaxLength(20)]
        public string code { set; get; }
        /// <summary>
        /// 类型名称
        /// </summary>
        [MaxLength(30)]
        public string name { set; get; }
        /// <summary>
        /// 低消类型
        /// </summary>
        public int lowtype { set; get; }
        /// <summary>
        /// 最低消费金额
        /// </summary>
        public decimal lowamt { set; get; }
        /// <summary>
        /// 开台计时标识
        /// </summary>
        public int trueflag { set; get; }
        /// <summary>
        /// 预订标识
        /// </summary>
        public int reservationflag { set; get; }
        /// <summary>
        /// 服务津贴类型 不使用-1 按次0 按时1
        /// </summary>
        public int servicetype { set; get; }
        /// <summary>
        /// 服务费金额
        /// </summary>
        public decimal serviceamt { set; get; }
        public decimal excesstime { set; get; }
        /// <summary>
        /// 最低消费额起算方式
        /// </summary>
        public int minsalesamtflag { set; get; }
        /// <summary>
        /// 停用
        /// </summary>
        public int stopflag { set; get; }
        public int isort { set; get; }
    }
}
