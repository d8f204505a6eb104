/*
 * Records which stores a coupon applies to, with a setting flag and a billflag code. It links
 * through sbillid rather than billid. Both flags are stored as given with no checks, so the S and
 * C codes named in billflag's comment are not enforced.
 */
using Model.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    [LastUpdateDateTime("2023-08-16 12:00:00")]
    public class t_mp_store : NotificationObject
    {
        private int mspid;

        private int msid;

        /// <summary>
        /// Named sbillid, unlike the billid of the other coupon tables, though it has the same
        /// twenty-character limit.
        /// </summary>
        private string msbillid;

        /// <summary>
        /// A bare int. billflag's comment treats 1 as the case that gives billflag its meaning, but
        /// no code here links the two.
        /// </summary>
        private int msetflag;

        private string mbillflag;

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
        public string sbillid
        {
            get
            {
                return this.msbillid;
            }
            set
            {
                this.msbillid = value;
            }
        }

        public int setflag
        {
            get
            {
                return this.msetflag;
            }
            set
            {
                this.msetflag = value;
            }
        }

        /// <summary>
        /// 设置标志为1，则在设置区域，设置为店铺所有 S 、 设置为区域 C
        /// </summary>
        [MaxLength(10)]
        public string billflag
        {
            get
            {
                return this.mbillflag;
            }
            set
            {
                this.mbillflag = value;
            }
        }
    }
}
