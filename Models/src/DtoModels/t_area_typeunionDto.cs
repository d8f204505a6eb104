using System;
using Models.Attributes;

namespace Models.DtoModels
{

    /// <summary>
    /// 2018-08-02 15:55:55
    /// 区域桌台类型关联
    /// </summary>
    [Serializable]
    public class t_area_typeunionDto : BaseModel
    {
        /// <summary>
        /// 区域编号
        /// </summary>
        public string areaid { get; set; }
        /// <summary>
        /// 类型编号
        /// </summary>
        public string typeid { get; set; }
    }
}
