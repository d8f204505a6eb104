/*
 * Holds one validity date range for a coupon template, linked by billid, as a NotificationObject
 * with an int id of its own. Its properties only read and write private fields. Several rows may
 * share a billid, and nothing here checks that a range is ordered or that ranges do not overlap.
 */
using Model.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 优惠券有效期明细
    /// </summary>
    [LastUpdateDateTime("2023-08-16 10:00:00")]
    public class t_mp_pt_nodate : NotificationObject
    {
        /// <summary>
        /// Row id. Unlike the template class, this table has its own integer key besides billid.
        /// </summary>
        private int mid;

        private int mspid;

        private int msid;

        private string mbillid;

        /// <summary>
        /// Both dates default to DateTime.MinValue. A range whose enddate falls before its
        /// startdate is stored as given.
        /// </summary>
        private DateTime mstartdate;

        private DateTime menddate;

        public int id
        {
            get
            {
                return this.mid;
            }
            set
            {
                this.mid = value;
            }
        }

        public int spid
        {
            get
            {
                return this.mspid;
            }
            set
            {
                this.mspid = value;
            }
        }

        public int sid
        {
            get
            {
                return this.msid;
            }
            set
            {
                this.msid = value;
            }
        }

        /// <summary>
        /// 券模板ID
        /// </summary>
        [MaxLength(20)]
        public string billid
        {
            get
            {
                return this.mbillid;
            }
            set
            {
                this.mbillid = value;
            }
        }

        public DateTime startdate
        {
            get
            {
                return this.mstartdate;
            }
            set
            {
                this.mstartdate = value;
            }
        }

        public DateTime enddate
        {
            get
            {
                return this.menddate;
            }
            set
            {
                this.menddate = value;
            }
        }
    }
}
