namespace Models.DtoModels.KDSModels
{
    /// <summary>
    /// t_bi_kds_detail_timeoutsetting的dto类
    /// </summary>
    public class t_bi_kds_detail_timeoutsettingDto : BaseModel
    {
        /// <summary>
        /// 门店id
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// 门店平台id
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 产品id
        /// </summary>
        public string productid { get; set; }

        /// <summary>
        /// 预警时间
        /// </summary>
        public int forewarningtime { get; set; }

        /// <summary>
        /// 超时时间
        /// </summary>
        public int overtime { get; set; }
    }
}
