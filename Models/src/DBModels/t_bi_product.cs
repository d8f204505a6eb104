/*
 * Describes one product row per spid. It holds text keys and names with declared length limits,
 * several decimal price columns, a run of integer flag columns, sale quantities and show flags. It
 * derives from BaseModel and contains no logic. Four extra string properties exist only to carry
 * Index attributes, and each names a column pair that starts with spid.
 */
using Model.Attributes;
using Models.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    [LastUpdateDateTime("2024-07-30 10:20:00")]
    public class t_bi_product : BaseModel
    {
        public int spid { get; set; }

        /// <summary>
        /// MaxLength(20) is shared by productid, barcode and typeid, which are the three text
        /// columns that each form an index with spid below.
        /// </summary>
        [MaxLength(20)]
        public string productid { get; set; }

        [MaxLength(20)]
        public string barcode { get; set; }

        [MaxLength(30)]
        public string code { get; set; }

        [MaxLength(100)]
        public string name { get; set; }

        [MaxLength(20)]
        public string typeid { get; set; }

        [MaxLength(20)]
        public string helpcode { get; set; }
        public string unit { get; set; }
        public decimal sellprice { get; set; }
        public decimal mprice1 { get; set; }
        public decimal mprice2 { get; set; }
        public decimal mprice3 { get; set; }
        public decimal inprice { get; set; }
        public int isort { get; set; }
        /// <summary>
        /// The flag columns are plain int with no initializer, so a new instance has every flag at
        /// 0 until it is set.
        /// </summary>
        public int dscflag { get; set; }
        public int printflag { get; set; }
        public int labelflag { get; set; }
        public int pointflag { get; set; }
        public int minsaleflag { get; set; }
        public int presentflag { get; set; }
        public int curflag { get; set; }
        public int stockflag { get; set; }
        public int eatinstoreflag { get; set; }
        public int bagflag { get; set; }
        public int recommendflag { get; set; }

        /// <summary>
        /// Both quantities start at 1 through the initializer instead of the decimal default of 0.
        /// So new t_bi_product() yields startsellqty 1 and addsellqty 1, while sellprice, inprice
        /// and the mprice columns are all 0.
        /// </summary>
        public decimal startsellqty { get; set; } = 1;
        public decimal addsellqty { get; set; } = 1;

        [MaxLength(10)]
        public string mealordercode { get; set; }

        [MaxLength(200)]
        public string imageurl { get; set; }
        public int pcshowflag { get; set; }
        public int scanshowflag { get; set; }
        public int padshowflag { get; set; }
        public int mobileshowflag { get; set; }
        public int saledateflag { get; set; }
        public int combflag { get; set; }
        public int stopflag { get; set; }
        public int cookflag { get; set; }
        public int specflag { get; set; }
        public int weighflag { get; set; }
        public int combtype { get; set; }
        public int combsource { get; set; }
        public int rawflag { get; set; }

        [MaxLength(2)]
        public string needconfirm { get; set; }
        public int typeproisort { get; set; }
        public int directsaleflag { get; set; }

        // The columns the POS product lists filter and sort on (ProductBusiness.GetBindProductList,
        // GetBindProductWarnList): on-sale and dish flags, first and second level category, dish
        // order, sort weight and the AI-learned flag.
        public int saleflag { get; set; }
        public int dishesflag { get; set; }
        [MaxLength(20)]
        public string typeid1 { get; set; }
        [MaxLength(20)]
        public string typeid2 { get; set; }
        public int disheid { get; set; }
        public int qzsort { get; set; }
        public int aistudyflag { get; set; }

        /// <summary>
        /// Each Index attribute lists its columns in order with spid first, so every lookup key is
        /// scoped by spid. The string property under it carries no product data, and its name is
        /// Index_ followed by the table and key.
        /// </summary>
        [Index(new string[] { "spid", "productid" })]
        [NotMapped]
        public string Index_bi_product_productid { get; set; }

        [Index(new string[] { "spid", "barcode" })]
        [NotMapped]
        public string Index_bi_product_barcode { get; set; }

        [Index(new string[] { "spid", "typeid" })]
        [NotMapped]
        public string Index_bi_product_typeid { get; set; }

        [NotMapped]
        [Index(new string[] { "spid", "name" })]
        public string Index_bi_product_name { get; set; }
    }
}
