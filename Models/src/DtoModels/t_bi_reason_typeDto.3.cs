/*
 * Holds a reason type's id and name, alongside sid and spid values.
 */
namespace Models.DtoModels
{
    public class t_bi_reason_typeDto : BaseModel
    {
        public int sid { get; set; }
        public int spid { get; set; }
        public string typeid { get; set; }

        public string typename { get; set; }
    }
}
