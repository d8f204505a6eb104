using Models;
using System;

namespace Models.DtoModels
{
    [Serializable]
    public class t_mp_store_typeDto : BaseModel
    {
        /// <summary>
        /// 所属企业
        /// </summary>
        public int spid { get; set; }
        /// <summary>
        /// 店号
        /// </summary>
        public int sid { get; set; }
        /// <summary>
        /// 对应的单据号
        /// </summary>
        public string sbillid { get; set; }
        /// <summary>
        /// 单据设置的选项  1：二维码签到收款
        /// </summary>
        public int setflag { get; set; }
        /// <summary>
        ///启用规则 1  
        /// </summary>
        public string billflag { get; set; }
        /// <summary>
        ///当前选择的类型id
        /// </summary>
        public string typeid { get; set; }
    }
}
