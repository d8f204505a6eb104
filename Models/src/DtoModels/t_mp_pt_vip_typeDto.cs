/*
 * Lists one member type for a promotion template, linked by billid and holding both the type id
 * and its display name. It has no id field of its own, and its setters raise no change notices.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DtoModels
{
    /// <summary>
    ///     会员类型
    /// </summary>
    [Serializable]
    public class t_mp_pt_vip_typeDto : NotificationObject
    {
        int spid_; 	/// <summary>
        /// 集团
        /// </summary>
        public int spid { get => spid_; set => spid_ = value; }

        int sid_; 	/// <summary>
        /// 门店
        /// </summary>
        public int sid { get => sid_; set => sid_ = value; }

        string billid_; 	/// <summary>
        /// 促销模板id
        /// </summary>
        public string billid { get => billid_; set => billid_ = value; }

        /// <summary>
        /// typeid is the value to compare against a member's type; name is stored alongside it only
        /// for display.
        /// </summary>
        string typeid_; 	/// <summary>
        /// 会员类型id
        /// </summary>
        public string typeid { get => typeid_; set => typeid_ = value; }

        string name_; 	/// <summary>
        /// 会员类型名称
        /// </summary>
        public string name { get => name_; set => name_ = value; }
    }
}
