/*
 * Stores secondary screen settings: an isenable string, decimal width and height, an int interval,
 * and rollcountent and imgs strings with length limits.
 */
using System.ComponentModel.DataAnnotations; 

namespace Models.DBModels
{

    public class t_bi_secondaryscreen_parameter : BaseModel
    {
        public int sid { get; set; }

        public int spid { get; set; }

        public string isenable { get; set; }

        public decimal width { get; set; }

        public decimal height { get; set; }

        [MaxLength(200)]
        public string rollcountent { get; set; }

        public int interval { get; set; }

        [MaxLength(500)]
        public string imgs { get; set; }

        public int prderdisplay { get; set; }
    }
}
