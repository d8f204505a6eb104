using Model.Attributes;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace Models.DBModels
{
    /// <summary>
    /// The class-level LastUpdateDateTime attribute takes its timestamp as a string literal and
    /// tags the whole type, not any single property.
    /// </summary>
    [LastUpdateDateTime("2023-08-01 10:00:00")]
    public class t_print_info : BaseModel
    {
        public int spid { get; set; }
        public int sid { get; set; }
        [MaxLength(50)]
        public string name { get; set; }
        [MaxLength(30)]
        public string dishid { get; set; }
        [MaxLength(30)]
        public string printstyle { get; set; }
        /// <summary>
        /// printdish and the four order properties that follow all share the same 10-character
        /// limit.
        /// </summary>
        [MaxLength(10)]
        public string printdish { get; set; }
        [MaxLength(10)]
        public string cporder { get; set; }
        [MaxLength(10)]
        public string tcorder { get; set; }
        [MaxLength(10)]
        public string ccorder { get; set; }
        [MaxLength(10)]
        public string qcorder { get; set; }
        [MaxLength(50)]
        public string areaname { get; set; }
        /// <summary>
        /// areaids and productids are single strings rather than collections, each limited to 50
        /// characters.
        /// </summary>
        [MaxLength(50)]
        public string areaids { get; set; }
        [MaxLength(50)]
        public string productids { get; set; }
    }
}
