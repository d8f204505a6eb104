/*
 * Lists a spec by specid and name, with an int isort, the same field that t_bi_product has.
 */
using System.ComponentModel.DataAnnotations; 

namespace Models.DBModels
{
    public class t_bi_spec : BaseModel
    {
        public int spid { get; set; }

        [MaxLength(20)]
        public string specid { get; set; }

        [MaxLength(30)]
        public string name { get; set; }

        public int isort { get; set; }
    }
}
