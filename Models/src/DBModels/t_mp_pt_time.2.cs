/*
 * Holds a time window for a coupon template, matched by billid, on a NotificationObject base. It
 * has no id of its own, so two rows with the same billid and times cannot be told apart from these
 * fields alone. Nothing keeps starttime before endtime.
 */
using Model.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    [LastUpdateDateTime("2023-08-16 10:00:00")]
    public class t_mp_pt_time : NotificationObject
    {
        private int mspid;

        private int msid;

        private string mbillid;

        /// <summary>
        /// Full DateTime values are stored. Nothing here drops the date part or compares the two
        /// ends.
        /// </summary>
        private DateTime mstarttime;

        private DateTime mendtime;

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

        public DateTime starttime
        {
            get
            {
                return this.mstarttime;
            }
            set
            {
                this.mstarttime = value;
            }
        }

        public DateTime endtime
        {
            get
            {
                return this.mendtime;
            }
            set
            {
                this.mendtime = value;
            }
        }
    }
}
