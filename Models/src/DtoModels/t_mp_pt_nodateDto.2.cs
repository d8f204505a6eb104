/*
 * Holds one excluded date range for a promotion template, kept with its own auto-increment id and
 * pointing at the template through billid. It derives from NotificationObject, but none of its
 * setters calls RaisePropertyChanged, so a bound view is not told about edits.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DtoModels
{
    /// <summary>
    ///     不满足日期的模板促销不可用
    /// </summary>
    [Serializable]
    public class t_mp_pt_nodateDto : NotificationObject
    {
        int id_; 	/// <summary>
        /// 自增
        /// </summary>
        [Required]
        public int id { get => id_; set => id_ = value; }

        int spid_; 	/// <summary>
        /// 集团
        /// </summary>
        [Required]
        public int spid { get => spid_; set => spid_ = value; }

        int sid_; 	/// <summary>
        /// 门店
        /// </summary>
        [Required]
        public int sid { get => sid_; set => sid_ = value; }

        string billid_; 	/// <summary>
        /// 促销模板id
        /// </summary>
        [Required]
        public string billid { get => billid_; set => billid_ = value; }

        /// <summary>
        /// Both bounds are full DateTime values with time parts, so whether a boundary day counts
        /// depends on how the caller compares them.
        /// </summary>
        DateTime startdate_; 	/// <summary>
        /// 开始日期
        /// </summary>
        [Required]
        public DateTime startdate { get => startdate_; set => startdate_ = value; }

        DateTime enddate_; 	/// <summary>
        /// 结束日期
        /// </summary>
        [Required]
        public DateTime enddate { get => enddate_; set => enddate_ = value; }
    }
}
