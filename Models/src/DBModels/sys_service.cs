namespace Models.DBModels
{
    /// <summary>
    /// 扩展服务信息表
    /// </summary>
    public class sys_service : BaseModel
    {
        /// <summary>
        /// 服务ID
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public string serviceid { get; set; }

        /// <summary>
        /// 服务名称
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(50)]
        public string servicename { get; set; }

        /// <summary>
        /// 概述
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(200)]
        public string overview { get; set; }

        /// <summary>
        /// 详细
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(400)]
        public string details { get; set; }

        /// <summary>
        /// LinkURL
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(200)]
        public string linkurl { get; set; }

        /// <summary>
        /// 星星级数
        /// </summary>
        public int star { get; set; }

        /// <summary>
        /// 扫描登录 1:需要二维码扫描登录,0:不需要二维码扫描
        /// </summary>
        public int registertype { get; set; }

        /// <summary>
        /// 版本标志
        /// </summary>
        public int vercharge { get; set; }
    }
}
