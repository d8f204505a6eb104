using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    public class t_table_area : BaseModel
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
        /// 区域代码
        /// </summary>
        [MaxLength(20)]
        public string areaid { get; set; }

        /// <summary>
        /// 区域名称
        /// </summary>
        [MaxLength(30)]
        public string name { get; set; }

        /// <summary>
        /// 停用标志
        /// </summary>
        public int stopflag { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int isort { get; set; }
    }
}
