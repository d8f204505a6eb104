using System;

namespace Models.DtoModels
{
    /// <summary>
    /// 产品单位
    /// </summary>
    [Serializable]
    public class t_bi_unitDto : BaseModel
    {
        /// <summary>
        /// 商户id
        /// </summary>
        public int spid { get; set; }
        /// <summary>
        /// 单位ID
        /// </summary>
        public string unitid { get; set; }
        /// <summary>
        /// 单位名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 排序号
        /// </summary>
        public int isort { get; set; }
    }
}
