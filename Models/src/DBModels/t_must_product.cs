/*
 * Records one required product for a rule, matched by billid, with its productid, specid and their
 * names.
 */
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    public class t_must_product : BaseModel
    {
        public string specid { set; get; }
        public string productid { set; get; }
        public string billid { set; get; }
        public string specname { set; get; }
        /// <summary>
        /// Only productname is capped, at 100 characters; specname has no MaxLength.
        /// </summary>
        [MaxLength(100)]
        public string productname { set; get; }
        public int id { set; get; }
        public int spid { set; get; }
        public int sid { set; get; }
    }
}
