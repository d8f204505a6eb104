/*
 * Ties one table area to a rule through a shared billid, storing its areaid and a name of up to
 * 200 characters.
 */
namespace Models.DBModels
{
    public class t_must_tablearea : BaseModel
    {
        public string areaid { set; get; }

        [System.ComponentModel.DataAnnotations.MaxLength(200)]
        public string tableareaname { set; get; }

        public string billid { set; get; }

        public int id { set; get; }
        public int spid { set; get; }
        public int sid { set; get; }
    }
}
