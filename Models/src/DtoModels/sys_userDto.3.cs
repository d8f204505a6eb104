/*
 * Carries a user's account, contact, login and staff fields as plain properties, plus a read-only
 * displaysex that turns the numeric sex code into display text. None of these setters raise change
 * notification, unlike the setting models in the same namespace.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Models.Attributes;

namespace Models.DtoModels
{
    public class sys_userDto:BaseModel
    {
        public int sid { get; set; }
        public int spid { get; set; }
        public string userid { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public string roleid { get; set; }
        public string mobile { get; set; }
        public string pwd { get; set; }
        public int stopflag { get; set; }
        public string rfid { get; set; }
        /// <summary>
        /// lastlogin, entrytime and birthtime are nullable, so callers must check for null before
        /// using them as dates.
        /// </summary>
        public DateTime? lastlogin { get; set; }
        public string lastip { get; set; }
        public int logincount { get; set; }
        public string imgurl { get; set; }
        public string jobid { get; set; }
        public int sex { get; set; }
        /// <summary>
        /// 身份证
        /// </summary>
        public string icard { get; set; }
        /// <summary>
        /// 入职时间
        /// </summary>
        public DateTime? entrytime { get; set; }
        /// <summary>
        /// 生日
        /// </summary>
        public DateTime? birthtime { get; set; }
        /// <summary>
        /// 毛利比例
        /// </summary>
        public decimal viewrepamtrate { get; set; }
        /// <summary>
        /// 考勤组
        /// </summary>
        public string attendancegroupid { get; set; }
        /// <summary>
        /// Computed on each read from sex and never stored, so a new sex value shows up on the next
        /// read. For example, sex 0 gives "男", 1 gives "女", and any other value, such as 2 or -1,
        /// falls through to "未知".
        /// </summary>
        public string displaysex
        {
            get
            {
                if (sex == 0)
                {
                    return "男";
                }
                else if (sex == 1)
                {
                    return "女";
                }
                else
                {
                    return "未知";
                }
            }
        }

        public string emall { get; set; }
    }
}
