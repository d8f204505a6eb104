/*
 * Stores one kitchen printer's settings per site row: its identity, paper size, connection details
 * for Bluetooth or network mode, and flags for stopping, standalone printing and default choice.
 */
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    public class t_cloudprinter_set : Model.BaseModel
    {
        public int spid { get; set; }   //站点ID
        public int sid { get; set; }   //ID
        [MaxLength(30)]
        public string code { get; set; }   //打印机编码
        [MaxLength(50)]
        public string name { get; set; }   //打印机名称
        [MaxLength(50)]
        public string pono { get; set; }   //物理编号
        [MaxLength(30)]
        public string chkno { get; set; }   //验证码
        [MaxLength(100)]
        public string remark { get; set; }   //备注
        [MaxLength(30)]
        public string pagetype { get; set; }   //纸张大小
        /// <summary>
        /// Width and height are strings of up to 10 characters, not numbers, so any numeric use
        /// needs parsing.
        /// </summary>
        [MaxLength(10)]
        public string width { get; set; }   //打印宽
        [MaxLength(10)]
        public string height { get; set; }   //打印高
        /// <summary>
        /// By their labels, comno belongs to mode 1 and ip to mode 2.
        /// </summary>
        public int printtype { get; set; }   //打印模式 1.蓝牙 2.无线
        public int stopflag { get; set; }   //停用标志
        [MaxLength(10)]
        public string comno { get; set; }   //蓝牙
        [MaxLength(20)]
        public string ip { get; set; }   //Ip
        public int printflag { get; set; }   //是否开启独立打印
        [MaxLength(30)]
        public string divername { get; set; }   //驱动名称
        [MaxLength(10)]
        public string baudname { get; set; }   //波特率
        public int defflag { get; set; }   //是否默认后厨打印机 0.否 1.是
    }
}
