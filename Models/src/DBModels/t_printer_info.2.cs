using Model.Attributes;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace Models.DBModels
{
    /// <summary>
    /// Tagged with LastUpdateDateTime through a fixed timestamp string, the same attribute
    /// t_print_info carries but with a different value.
    /// </summary>
    [LastUpdateDateTime("2023-09-30 10:00:00")]
    public class t_printer_info : BaseModel
    {
        public int spid { get; set; }
        public int sid { get; set; }
        [MaxLength(30)]
        public string code { get; set; }
        [MaxLength(50)]
        public string name { get; set; }
        [MaxLength(50)]
        public string pono { get; set; }
        [MaxLength(30)]
        public string chkno { get; set; }
        [MaxLength(100)]
        public string remark { get; set; }
        [MaxLength(30)]
        public string pagetype { get; set; }
        [MaxLength(10)]
        public string opertype { get; set; }
        [MaxLength(10)]
        public string ponotype { get; set; }
        /// <summary>
        /// width and height are strings, not numbers, limited to 10 characters, so any numeric use
        /// means parsing them first.
        /// </summary>
        [MaxLength(10)]
        public string width { get; set; }
        [MaxLength(10)]
        public string height { get; set; }
        [MaxLength(10)]
        public string printtype { get; set; }
        [MaxLength(50)]
        public string dishnames { get; set; }
        [MaxLength(10)]
        public string stopflag { get; set; }
        [MaxLength(10)]
        public string lptno { get; set; }
        [MaxLength(10)]
        public string port { get; set; }
        [MaxLength(10)]
        public string comno { get; set; }
        /// <summary>
        /// ip is capped at 20 characters, which fits a dotted IPv4 address (at most 15) but not a
        /// full-length IPv6 one (up to 39).
        /// </summary>
        [MaxLength(20)]
        public string ip { get; set; }
        [MaxLength(10)]
        public string printflag { get; set; }
        [MaxLength(30)]
        public string divername { get; set; }
        [MaxLength(10)]
        public string baudname { get; set; }
        /// <summary>
        /// printsigntype and printway, like spid and sid, are ints and read 0 when unset, whereas
        /// every string property here reads null.
        /// </summary>
        public int printsigntype { get; set; }
        public int printway { get; set; }
    }
}
