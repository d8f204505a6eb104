using System.ComponentModel.DataAnnotations;
using Model.Attributes;

namespace Models.DBModels
{
    [LastUpdateDateTime("2023-11-04 15:34:00")]
    public class t_table_info : BaseModel
    {
        /// <summary>
        /// 机构ID
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 业态ID
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// 桌台代码
        /// </summary>
        [MaxLength(20)]
        public string tableid { get; set; }

        /// <summary>
        /// 桌台编码
        /// </summary>
        [MaxLength(20)]
        public string code { get; set; }

        /// <summary>
        /// 桌台名称
        /// </summary>
        [MaxLength(30)]
        public string name { get; set; }

        /// <summary>
        /// 区域代码
        /// </summary>
        [MaxLength(20)]
        public string areaid { get; set; }

        /// <summary>
        /// 桌台区域名称
        /// </summary>
        [MaxLength(30)]
        public string areaname { get; set; }

        /// <summary>
        /// 桌台类型代码
        /// </summary>
        [MaxLength(20)]
        public string tabletypeid { get; set; }

        /// <summary>
        /// 桌台类型名称
        /// </summary>
        [MaxLength(30)]
        public string tabletypename { get; set; }

        /// <summary>
        /// 标准人数
        /// </summary>
        public int person { get; set; }

        /// <summary>
        /// 停用标志1为停用
        /// </summary>
        public int stopflag { get; set; }

        public int isort { get; set; }

        /// <summary>
        /// 允许预定
        /// </summary>
        public int reservationflag { get; set; }
    }
}
