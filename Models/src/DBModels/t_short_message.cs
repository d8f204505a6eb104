using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    public class t_short_message : BaseModel
    {
        /// <summary>
        /// 业态
        /// </summary>
        public long sid { get; set; }

        /// <summary>
        /// 机构
        /// </summary>
        public long spid { get; set; }

        /// <summary>
        /// fct_resource中快捷键：大于1000为餐饮条码 小于1000为饮食业条码
        /// </summary>
        public int recno { get; set; }

        /// <summary>
        /// 短信条码
        /// </summary>
        [MaxLength(2)]
        public string messagecode { get; set; }

        /// <summary>
        /// 短信内容
        /// </summary>
        [MaxLength(20)]
        public string messagecontent { get; set; }
    }
}
