/*
 * Declares a user record that derives from BaseModel and holds only auto-properties, with no
 * behaviour of its own. It carries a LastUpdateDateTime attribute and caps text lengths through
 * MaxLength.
 */
using Model.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    [LastUpdateDateTime("2023-09-27 10:25:00")]
    /// <summary>
    /// 用户
    /// </summary>
    public class sys_user:BaseModel
    {
        public int sid { get; set; }
        public int spid { get; set; }
        [MaxLength(20)]
        public string userid { get; set; }
        [MaxLength(4)]
        public string code { get; set; }
        [MaxLength(30)]
        public string name { get; set; }
        [MaxLength(20)]
        public string roleid { get; set; }
        [MaxLength(15)]
        public string mobile { get; set; }
        [MaxLength(20)]
        public string pwd { get; set; }
        public int stopflag { get; set; }
        [MaxLength(50)]
        public string rfid { get; set; }
        /// <summary>
        /// lastlogin, entrytime and birthtime are nullable, so any of them may be absent.
        /// </summary>
        public DateTime? lastlogin { get; set; }
        [MaxLength(50)]
        public string lastip { get; set; }
        public int logincount { get; set; }
        [MaxLength(200)]
        public string imgurl { get; set; }
        [MaxLength(20)]
        public string jobid { get; set; }
        public int sex { get; set; }
        [MaxLength(18)]
        public string icard { get; set; }
        public DateTime? entrytime { get; set; }
        public DateTime? birthtime { get; set; }
        /// <summary>
        /// viewrepamtrate is decimal, keeping exact fractional values.
        /// </summary>
        public decimal viewrepamtrate { get; set; }
        [MaxLength(20)]
        public string attendancegroupid { get; set; }
        /// <summary>
        /// emall has no MaxLength, unlike every other text field in this class.
        /// </summary>
        public string emall { get; set; }
    }
}
