/*
 * One option group of a combo product: ProductBusiness.QueryProductCombGroupWithDtailList reads
 * it by productid (spid, sid, status 1) into combGroupDto, whose items then come from
 * t_bi_comb_set by groupid. Written from that query and combGroupDto; the table had no model.
 */
using Model.Attributes;
using Models.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    [LastUpdateDateTime("2024-05-25 10:43:00")]
    public class t_bi_comb : BaseModel
    {
        public int spid { get; set; }

        public int sid { get; set; }

        /// <summary>
        /// 组合商品代码
        /// </summary>
        [MaxLength(20)]
        public string productid { get; set; }

        [MaxLength(20)]
        public string groupid { get; set; }

        [MaxLength(50)]
        public string groupname { get; set; }

        /// <summary>
        /// 选中数量
        /// </summary>
        public decimal selectqty { get; set; }

        /// <summary>
        /// 是否可以重复选择 1是 0 否
        /// </summary>
        public int repeatflag { get; set; }

        [NotMapped]
        [Index("spid", "sid", "productid")]
        public string Index_bi_comb_productid { get; set; }
    }
}
