/*
 * A serializable record that ties a store's printer id to a product id and product detail id, plus
 * an integer itype.
 */
using System;

namespace Models.DtoModels
{
    [Serializable]
    public class t_print_productDto : BaseModel
    {
        public int sid { get; set; }
        public int printerid { get; set; }
        public int itype { get; set; }
        public string productid { get; set; }
        public string productdetailid { get; set; }
    }
}
