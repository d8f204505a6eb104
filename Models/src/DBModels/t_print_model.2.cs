using Model.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 打印模板
    /// </summary>
    public class t_print_model : BaseModel
    {
        /// <summary>
        /// 分店ID
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 公司ID
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// 模板编码
        /// </summary>
        [MaxLength(20)]
        public string code { get; set; }

        /// <summary>
        /// 模板名称
        /// </summary>
        [MaxLength(30)]
        public string name { get; set; }

        /// <summary>
        /// 类型  pc-后厨模板  siton-堂食模板  boh2-小票模板
        /// </summary>
        public int type { get; set; }

        /// <summary>
        /// 是否可用
        /// </summary>
        public int useflag { get; set; }
    }
}
