/*
 * Extends the product model with a spec id, price and name, so one object carries a product plus
 * one of its specs. Binary serialization also needs t_bi_productDto to be serializable.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Models.DtoModels
{
    [Serializable()]
    public class t_bi_productwarnDto : t_bi_productDto
    {
        /// <summary>
        /// 规格Id
        /// </summary>
        public string specid { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public decimal specprice { get; set; }

        /// <summary>
        /// 规格名称
        /// </summary>
        public string specname { get; set; }
    }
}
