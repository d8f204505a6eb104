/*
 * Table model for payment details: each row ties a billno to member fields, a payment method, two
 * decimal amounts, an itype, the operator and createtime. Unlike the other models it does not
 * derive from BaseModel. Two NotMapped properties carry composite index definitions only.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Model.Attributes;
using Models.Attributes;

namespace Models.DBModels
{
    //支付详情
    [LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_money_detail_pc
    {
        public int spid { get; set; }

        public int sid { get; set; }


        [MaxLength(30)]
        public string billno { get; set; }


        [MaxLength(20)]
        public string vipid { get; set; }

        [MaxLength(30)]
        public string vipno { get; set; }

        [MaxLength(30)]
        public string vipname { get; set; }


        [MaxLength(20)]
        public string payid { get; set; }

        [MaxLength(20)]
        public string payname { get; set; }


        public decimal rramt { get; set; }

        public decimal givemoney { get; set; }


        public int itype { get; set; }


        [MaxLength(20)]
        public string operid { get; set; }


        [MaxLength(20)]
        public string opername { get; set; }

        public DateTime createtime { get; set; }



        /// <summary>
        /// Ordered spid, sid, operid, createtime, so one operator's payments in a shop can be found
        /// over a createtime range.
        /// </summary>
        [NotMapped]
        [Index("spid", "sid", "operid", "createtime")]
        public string Index_money_detail_pc_operid { get; set; }

        /// <summary>
        /// Starts with spid then payid and leaves out sid, so it covers lookups by payment method
        /// across every sid under one spid.
        /// </summary>
        [Index("spid", "payid")]
        [NotMapped]
        public string Index_money_detail_pc_payid{ get; set; }

    }
}
