/*
 * Extends the product DTO with one specification's id, price and name, and can be serialized.
 */
using System;

namespace Models.DtoModels
{
       [Serializable]
    public class t_bi_productwarnDto : t_bi_productDto
    {
        public string specid { get; set; }
        public decimal specprice { get; set; }
        public string specname { get; set; }
    }
}
