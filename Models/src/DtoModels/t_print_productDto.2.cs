/*
 * Serializable record assigning a printer id to a product or product detail, with an sid and an
 * integer itype code.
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
        public t_print_productDto()
        {
        }
    }
}
