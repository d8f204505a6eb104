/*
 * Describes one reason code with its text value and a typeid that has the same length limit as
 * t_bi_reason_type.typeid, per spid and sid. It derives from BaseModel and has no logic.
 */
using Model.Attributes;
using Models.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    [LastUpdateDateTime("2024-04-20 16:30:00")]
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

        /// <summary>
        /// Both indexes begin with spid and sid, then code or typeid, so either lookup is scoped to
        /// one spid and sid pair.
        /// </summary>
        [NotMapped]
        [Index(new string[] { "spid", "sid", "code" })]
        public string Index_bi_reason_info_code { get; set; }

        [Index(new string[] { "spid", "sid", "typeid" })]
        [NotMapped]
        public string Index_bi_reason_info_typeid { get; set; }
    }
}
