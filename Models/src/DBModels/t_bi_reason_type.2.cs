/*
 * Names a reason type: a typeid paired with a typename of up to 50 characters, plus sid and spid
 * ints.
 */
using System.ComponentModel.DataAnnotations;
 
namespace Models.DBModels
{

    public class t_bi_reason_type : BaseModel
    {
        public int sid { get; set; }

        public int spid { get; set; }

        [MaxLength(20)]
        public string typeid { get; set; }

        [MaxLength(50)]
        public string typename { get; set; }
    }
}
