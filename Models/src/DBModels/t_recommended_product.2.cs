/*
 * Holds one recommended product per row, with its number, code and name under the sid and spid
 * keys.
 */
using Model.Attributes;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    public class t_recommended_product : BaseModel
    {
        public long sid { get; set; }

        public long spid { get; set; }

        public int recno { get; set; }

        /// <summary>
        /// The code is limited to two characters.
        /// </summary>
        [MaxLength(2)]
        public string recommproductcode { get; set; }

        [MaxLength(20)]
        public string recommproductname { get; set; }
    }
}
