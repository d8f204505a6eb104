/*
 * Holds one payment line of a till transaction: the bill number, the member, the payment method,
 * the received and change amounts, a type code, the cashier and a creation time. Unlike most
 * classes beside it, it derives from no base class; it carries a LastUpdateDateTime attribute.
 * Each property is a direct get/set over a private field with no checks, so string lengths are
 * enforced only where something reads the MaxLength attributes.
 */
using Model.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 电脑收银支付明细
    /// </summary>
    [LastUpdateDateTime("2023-09-23 16:00:00")]
    public class t_money_detail_pc
    {
        /// <summary>
        /// spid and sid are int here, while the meal-order table keeps them as long. Code that
        /// copies values between the two must widen them or check their range.
        /// </summary>
        private int mspid;

        private int msid;

        private string mbillno;

        /// <summary>
        /// The three member fields are independent strings. Nothing keeps vipid, vipno and vipname
        /// consistent with one another, and all three stay null until set.
        /// </summary>
        private string mvipid;

        private string mvipno;

        private string mvipname;

        /// <summary>
        /// payid holds the method code and payname its display text. Both are capped at twenty
        /// characters and are set separately.
        /// </summary>
        private string mpayid;

        private string mpayname;

        /// <summary>
        /// Received and change amounts are stored side by side with no derived relation. If 100 is
        /// received on a 92.5 bill, the caller must set givemoney to 7.5 itself, because nothing
        /// here computes it.
        /// </summary>
        private decimal mrramt;

        private decimal mgivemoney;

        /// <summary>
        /// Stored as a bare int, so any value is accepted, including 0 or one outside the
        /// documented 1 to 4.
        /// </summary>
        private int mitype;

        private string moperid;

        private string mopername;

        /// <summary>
        /// A DateTime struct, so an unset row reads as DateTime.MinValue rather than null.
        /// </summary>
        private DateTime mcreatetime;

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
        /// 交易流水号
        /// </summary>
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

        /// <summary>
        /// 会员编码
        /// </summary>
        [MaxLength(20)]
        public string vipid
        {
            get
            {
                return this.mvipid;
            }
            set
            {
                this.mvipid = value;
            }
        }

        /// <summary>
        /// 会员号
        /// </summary>
        [MaxLength(30)]
        public string vipno
        {
            get
            {
                return this.mvipno;
            }
            set
            {
                this.mvipno = value;
            }
        }

        /// <summary>
        /// 会员名称
        /// </summary>
        [MaxLength(30)]
        public string vipname
        {
            get
            {
                return this.mvipname;
            }
            set
            {
                this.mvipname = value;
            }
        }

        /// <summary>
        /// 付款方式
        /// </summary>
        [MaxLength(20)]
        public string payid
        {
            get
            {
                return this.mpayid;
            }
            set
            {
                this.mpayid = value;
            }
        }

        /// <summary>
        /// 付款方式名称
        /// </summary>
        [MaxLength(20)]
        public string payname
        {
            get
            {
                return this.mpayname;
            }
            set
            {
                this.mpayname = value;
            }
        }

        /// <summary>
        /// 收款金额
        /// </summary>
        public decimal rramt
        {
            get
            {
                return this.mrramt;
            }
            set
            {
                this.mrramt = value;
            }
        }

        /// <summary>
        /// 找零金额
        /// </summary>
        public decimal givemoney
        {
            get
            {
                return this.mgivemoney;
            }
            set
            {
                this.mgivemoney = value;
            }
        }

        /// <summary>
        /// 1、赊账；2、备用金；3、当日消费统计；4、超时统计
        /// </summary>
        public int itype
        {
            get
            {
                return this.mitype;
            }
            set
            {
                this.mitype = value;
            }
        }

        /// <summary>
        /// 收银员工号
        /// </summary>
        [MaxLength(20)]
        public string operid
        {
            get
            {
                return this.moperid;
            }
            set
            {
                this.moperid = value;
            }
        }

        /// <summary>
        /// 收银员姓名
        /// </summary>
        [MaxLength(20)]
        public string opername
        {
            get
            {
                return this.mopername;
            }
            set
            {
                this.mopername = value;
            }
        }

        /// <summary>
        /// 收款日期
        /// </summary>
        public DateTime createtime
        {
            get
            {
                return this.mcreatetime;
            }
            set
            {
                this.mcreatetime = value;
            }
        }
    }
}
