/*
 * Describes a coupon template as one BaseModel row keyed by billid, with its number, name,
 * validity window, type, several integer switches and the last editor. The validity, product, rule
 * and time classes beside it carry a billid string of the same twenty-character shape, so their
 * rows can be matched to a template by that value. Properties are plain field wrappers. None of
 * them validates, derives or cross-checks values, including the date range and the flags.
 */
using Model.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 优惠券模板表
    /// </summary>
    [LastUpdateDateTime("2023-08-16 10:00:00")]
    public class t_mp_pt_master : BaseModel
    {
        private int mspid;

        private int msid;

        private string mbillid;

        private string mbillno;

        private string mname;

        /// <summary>
        /// Its comment gives meaning only to 0 and 1, but the int accepts any value. Nothing here
        /// ties it to whether startdate and enddate are filled.
        /// </summary>
        private int mdateflag;

        /// <summary>
        /// Both dates default to DateTime.MinValue, and no check keeps startdate on or before
        /// enddate.
        /// </summary>
        private DateTime mstartdate;

        private DateTime menddate;

        /// <summary>
        /// The field is spelled mbillType while its property is billtype, so a search by name must
        /// ignore case to find both.
        /// </summary>
        private int mbillType;

        /// <summary>
        /// effectday is kept as free text of up to forty characters, not as a date, so any parsing
        /// is left to whoever reads it.
        /// </summary>
        private string meffectday;

        /// <summary>
        /// posflag, scanflag, takeoutflag, applytype and stopflag are bare ints with no documented
        /// values here. Each defaults to 0 and takes any int.
        /// </summary>
        private int mposflag;

        private int mscanflag;

        private int mtakeoutflag;

        private int mapplytype;

        private int mstopflag;

        /// <summary>
        /// Its comment gives meaning only to 1; any other value is stored as is.
        /// </summary>
        private int mappflag;

        /// <summary>
        /// updateid and updatename carry no MaxLength attribute. Unlike the other strings in this
        /// class, nothing limits their length at validation.
        /// </summary>
        private string mupdateid;

        private string mupdatename;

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

        [MaxLength(30)]
        public string billno
        {
            get
            {
                return this.mbillno;
            }
            set
            {
                this.mbillno = value;
            }
        }

        [MaxLength(50)]
        public string name
        {
            get
            {
                return this.mname;
            }
            set
            {
                this.mname = value;
            }
        }

        /// <summary>
        /// 0:固定天数，1：不限天数
        /// </summary>
        public int dateflag
        {
            get
            {
                return this.mdateflag;
            }
            set
            {
                this.mdateflag = value;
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

        public int billtype
        {
            get
            {
                return this.mbillType;
            }
            set
            {
                this.mbillType = value;
            }
        }

        /// <summary>
        /// 生效日期
        /// </summary>
        [MaxLength(40)]
        public string effectday
        {
            get
            {
                return this.meffectday;
            }
            set
            {
                this.meffectday = value;
            }
        }

        public int posflag
        {
            get
            {
                return this.mposflag;
            }
            set
            {
                this.mposflag = value;
            }
        }

        public int scanflag
        {
            get
            {
                return this.mscanflag;
            }
            set
            {
                this.mscanflag = value;
            }
        }

        public int takeoutflag
        {
            get
            {
                return this.mtakeoutflag;
            }
            set
            {
                this.mtakeoutflag = value;
            }
        }

        public int applytype
        {
            get
            {
                return this.mapplytype;
            }
            set
            {
                this.mapplytype = value;
            }
        }

        public int stopflag
        {
            get
            {
                return this.mstopflag;
            }
            set
            {
                this.mstopflag = value;
            }
        }

        /// <summary>
        /// 关联单据审核标志 1：审核
        /// </summary>
        public int appflag
        {
            get
            {
                return this.mappflag;
            }
            set
            {
                this.mappflag = value;
            }
        }

        public string updateid
        {
            get
            {
                return this.mupdateid;
            }
            set
            {
                this.mupdateid = value;
            }
        }

        public string updatename
        {
            get
            {
                return this.mupdatename;
            }
            set
            {
                this.mupdatename = value;
            }
        }
    }
}
