using System;

namespace Models.DtoModels.AndroidDto
{
    /// <summary>
    /// 安卓端展示的餐桌状态统计和餐桌数量统计
    /// </summary>
    [Serializable]
    public class AndroidTableStatusCountDto
    {

        /// <summary>
        /// 餐桌状态
        /// </summary>
        public int tablestatus { get; set; }

        /// <summary>
        /// 餐桌数量
        /// </summary>
        public int tablestatustotal { get; set; }

        /// <summary>
        /// 区域ID
        /// </summary>
        public string areaid { get; set; }

        /// <summary>
        /// 门店ID
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// 平台ID
        /// </summary>
        public int spid { get; set; }
    }
}
