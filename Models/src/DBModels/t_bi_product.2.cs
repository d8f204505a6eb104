/*
 * Describes one product row as a settable data class deriving from BaseModel. It holds identifying
 * strings (productid, barcode, code, name, typeid, helpcode), five decimal prices and many int
 * flag fields. No logic runs here: values are only carried, and the meaning of each flag value is
 * set by the code that reads them.
 */
using Model.Attributes;
using System.ComponentModel.DataAnnotations; 

namespace Models.DBModels
{

    [LastUpdateDateTime("2023-10-08 15:10:00")]
    public class t_bi_product : BaseModel
    {
        public int spid { get; set; }

        /// <summary>
        /// MaxLength(20) is a DataAnnotations limit of 20 characters that validators and schema
        /// tools can read. Strings without it, such as unit, declare no limit.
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

        /// <summary>
        /// All five prices are decimal, so amounts keep exact base-10 fractions instead of binary
        /// floating-point rounding.
        /// </summary>
        public decimal sellprice { get; set; }

        public decimal mprice1 { get; set; }

        public decimal mprice2 { get; set; }

        public decimal mprice3 { get; set; }

        public decimal inprice { get; set; }

        public int isort { get; set; }

        /// <summary>
        /// The flags are plain ints, so nothing in this class limits the values they can hold.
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
    }
}
