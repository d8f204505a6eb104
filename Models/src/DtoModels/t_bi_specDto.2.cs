/*
 * Names one dish specification by specid, with a display name and an isort value. No property
 * raises a change notification.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// 菜品规格
    /// </summary>
    [Serializable]
    public class t_bi_specDto : BaseModel
    {
        public int spid { get; set; }
        public string specid { get; set; }
        public string name { get; set; }
        public int isort { get; set; }
    }
}
