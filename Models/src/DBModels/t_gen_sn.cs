/*
 * Stores an integer value under spid, sid, a date and a type string of at most 20 characters.
 */
using System;

namespace Models.DBModels
{
    [Model.Attributes.LastUpdateDateTime("2024-08-22 10:00:00")]
    public class t_gen_sn
    {
        /// <summary>
        /// GenSNBusiness.GetSN takes the day's newest row by "id desc".
        /// </summary>
        [Model.Attributes.Identity]
        public int id { get; set; }
        public int spid { get; set; }
        public int sid { get; set; }
        public DateTime sndate { get; set; }
        public int value { get; set; }
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public string type { get; set; }
        /// <summary>
        /// New instances start with status 1 unless the caller assigns another value.
        /// </summary>
        public int status { set; get; } = 1;
    }
}
