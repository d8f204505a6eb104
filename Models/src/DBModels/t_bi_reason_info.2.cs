/*
 * Carries one reason entry as a code and value pair, with a typeid string named like the field in
 * t_bi_reason_type.
 */
using System.ComponentModel.DataAnnotations; 

namespace Models.DBModels
{

    public class t_bi_reason_info : BaseModel
    {
        public int spid { get; set; }

        public int sid { get; set; }

        [MaxLength(20)]
        public string code { get; set; }

        [MaxLength(30)]
        public string value { get; set; }

        [MaxLength(20)]
        public string typeid { get; set; }
    }
}
