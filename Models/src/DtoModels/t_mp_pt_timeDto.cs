/*
 * Stores one time window for a promotion template, matched to it by billid and carrying no id of
 * its own. starttime and endtime are full DateTime values, so a caller comparing only the time of
 * day has to take the TimeOfDay part itself.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DtoModels
{
    /// <summary>
    ///     时间段
    /// </summary>
    [Serializable]
    public class t_mp_pt_timeDto : NotificationObject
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

        DateTime starttime_; 	/// <summary>
        /// 开始时间
        /// </summary>
        public DateTime starttime { get => starttime_; set => starttime_ = value; }

        DateTime endtime_; 	/// <summary>
        /// 结束时间
        /// </summary>
        public DateTime endtime { get => endtime_; set => endtime_ = value; }
    }
}
