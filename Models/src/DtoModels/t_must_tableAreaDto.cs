using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Models.DtoModels
{
    /// <summary>
    /// 餐桌位置类
    /// </summary>
    public class t_must_tableareaDto : BaseModel
    {
        /// <summary>
        /// 区域类型
        /// </summary>
        public string areaid { get; set; }
        /// <summary>
        /// 区域名称
        /// </summary>
        [MaxLength(200)]
        public string tableareaname { get; set; }
        /// <summary>
        /// 识别号
        /// </summary>
        public string billid { get; set; }
        /// <summary>
        /// 本票号
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 父编号
        /// </summary>
        public int spid { get; set; }
        /// <summary>
        /// 门店ID
        /// </summary>
        public int sid { get; set; }
    }
}
