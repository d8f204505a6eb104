/*
 * Describes one reason category, a typeid with its typename, per spid and sid. It derives from
 * BaseModel and has no logic.
 */
using Model.Attributes;
using Models.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    [LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_bi_reason_type : BaseModel
    {
        public int sid { get; set; }
        public int spid { get; set; }

        [MaxLength(20)]
        public string typeid { get; set; }

        [MaxLength(50)]
        public string typename { get; set; }

        /// <summary>
        /// The key lists spid before sid, the reverse of their declaration order above, which
        /// matches the order used by t_bi_reason_info's indexes.
        /// </summary>
        [NotMapped]
        [Index(new string[] { "spid", "sid", "typeid" })]
        public string Index_bi_reason_type_typeid { get; set; }
    }
}
