/*
 * Request model that extends BaseModel with two string properties, pcode and type.
 */
using System.ComponentModel.DataAnnotations;

namespace Models.PrintModels
{
    public class getPrintDefListDto : BaseModel
    {
        public string pcode { get; set; }
        public string type { get; set; }
    }
}
