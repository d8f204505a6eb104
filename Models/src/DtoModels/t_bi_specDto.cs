using System;

namespace Models.DtoModels
{
    /// <summary>
    /// 产品规格
    /// </summary>
    [Serializable]
    public class t_bi_specDto : BaseModel
    {
        /// <summary>
        /// 商户id
        /// </summary>
        public int spid { get; set; }
        /// <summary>
        /// 产品规格ID
        /// </summary>
        public string specid { get; set; }
        /// <summary>
        /// 产品规格名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 排序号
        /// </summary>
        public int isort { get; set; }
    }
}
