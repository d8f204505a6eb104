/*
 * Holds one product spec row that links a productid to a specid and specname. It carries its own
 * decimal inprice, sellprice and mprice1 to mprice3, the same price field names that t_bi_product
 * uses.
 */
using Model.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    [LastUpdateDateTime("2023-11-22 09:10:00")]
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
    }
}
