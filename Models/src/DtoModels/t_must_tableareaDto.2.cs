using System.ComponentModel.DataAnnotations;

namespace Models.DtoModels
{
    public class t_must_tableareaDto : BaseModel
    {
        /// <summary>
        /// 区域ID
        /// </summary>
        public string areaid { get; set; }
        [MaxLength(200)]
        /// <summary>
        /// 区域名称
        /// </summary>
        public string tableareaname { get; set; }
        /// <summary>
        /// 单据ID
        /// </summary>
        public string billid { get; set; }
        /// <summary>
        /// 自增ID
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 企业ID
        /// </summary>
        public int spid { get; set; }
        /// <summary>
        /// 分店ID
        /// </summary>
        public int sid { get; set; }
    }
}
