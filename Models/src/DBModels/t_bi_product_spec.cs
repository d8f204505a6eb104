/*
 * Describes one size variant of a product per spid and sid. It carries its own specid, specname
 * and a set of price columns named like the product's, plus defsizeflag. It derives from BaseModel
 * and has no logic.
 */
using Model.Attributes;
using Models.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    [LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_bi_product_spec : BaseModel
    {
        public int spid { get; set; }
        public int sid { get; set; }
        public string productid { get; set; }

        [MaxLength(20)]
        public string specid { get; set; }

        [MaxLength(30)]
        public string specname { get; set; }
        public decimal inprice { get; set; }
        public decimal sellprice { get; set; }
        public decimal mprice1 { get; set; }
        public decimal mprice2 { get; set; }
        public decimal mprice3 { get; set; }
        public int defsizeflag { get; set; }

        [Index(new string[] { "spid", "productid" })]
        [NotMapped]
        public string Index_bi_product_spec_productid { get; set; }

        /// <summary>
        /// This index puts sid between spid and productid, so it fits lookups that fix both spid
        /// and sid. The index above covers spid and productid only.
        /// </summary>
        [Index(new string[] { "spid", "sid", "productid" })]
        [NotMapped]
        public string Index_bi_product_spec_sid { get; set; }
    }
}
