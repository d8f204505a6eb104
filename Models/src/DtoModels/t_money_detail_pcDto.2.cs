/*
 * Holds one record's fields as plain settable properties with no validation or logic, so any
 * value, including null strings or default zeros, stays exactly as assigned.
 */
using System;

namespace Models.DtoModels
{
    public class t_money_detail_pcDto
    {
        public int spid { get; set; }
        public int sid { get; set; }
        public string billno { get; set; }
        public string vipid { get; set; }
        public string vipno { get; set; }
        public string vipname { get; set; }
        public string payid { get; set; }
        public string payname { get; set; }
        /// <summary>
        /// Amounts are decimal, so a value such as 0.10 is stored exactly, without the binary
        /// rounding of double.
        /// </summary>
        public decimal rramt { get; set; }
        public decimal givemoney { get; set; }
        public int itype { get; set; }
        public string operid { get; set; }
        public string opername { get; set; }
        public System.DateTime createtime { get; set; }
    }
}
