/*
 * The printers of the store as the local print path reads them: PrnModelBusiness.GetPrinterPayList
 * (this machine's printers), GetPrinterKitchenList and GetPrinteLabelList (printertype 2) select
 * the rows with status 0 by spid, sid and machno into t_printer_kitchen_setDto. Written from those
 * queries and that Dto; the table had no model.
 */
using Model.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    [LastUpdateDateTime("2024-08-20 10:00:00")]
    public class t_printer_kitchen_set : BaseModel
    {
        public int spid { get; set; }

        public int sid { get; set; }

        /// <summary>
        /// 机器号（the queries compare it unquoted, as a number: machno 01 is the machine "01")
        /// </summary>
        public int machno { get; set; }

        /// <summary>
        /// 打印机类别：2 标签打印机
        /// </summary>
        public int printertype { get; set; }

        /// <summary>
        /// 打印组别编码
        /// </summary>
        [MaxLength(30)]
        public string code { get; set; }

        /// <summary>
        /// 打印组别名称
        /// </summary>
        [MaxLength(50)]
        public string name { get; set; }

        /// <summary>
        /// 打印机名称
        /// </summary>
        [MaxLength(50)]
        public string printername { get; set; }

        /// <summary>
        /// 厨打联数
        /// </summary>
        [MaxLength(50)]
        public string pono { get; set; }

        /// <summary>
        /// 账单联数
        /// </summary>
        [MaxLength(30)]
        public string chkno { get; set; }

        [MaxLength(100)]
        public string remark { get; set; }

        [MaxLength(30)]
        public string pagetype { get; set; }

        /// <summary>
        /// 打印宽度：0 58mm, 1 76mm, 2 80mm
        /// </summary>
        public int width { get; set; }

        public int height { get; set; }

        public int printtype { get; set; }

        public int stopflag { get; set; }

        /// <summary>
        /// 系统打印机端口
        /// </summary>
        [MaxLength(30)]
        public string comno { get; set; }

        /// <summary>
        /// 网络打印机地址
        /// </summary>
        [MaxLength(20)]
        public string ip { get; set; }

        /// <summary>
        /// 打印方式：1 USB 2 串口 3 系统打印 6 共享打印 7 网络打印
        /// </summary>
        public int printflag { get; set; }

        public int pcprintflag { get; set; }

        /// <summary>
        /// 驱动名称
        /// </summary>
        [MaxLength(30)]
        public string divername { get; set; }

        /// <summary>
        /// 波特率
        /// </summary>
        [MaxLength(10)]
        public string baudname { get; set; }

        public int defflag { get; set; }

        public int opertype { get; set; }

        public int printstyle { get; set; }

        /// <summary>
        /// 是否打印菜品 1是，0否
        /// </summary>
        public int printdish { get; set; }

        [MaxLength(20)]
        public string dishid { get; set; }

        public int printsigntype { get; set; }

        public string billflag { get; set; }

        public int printway { get; set; }

        /// <summary>
        /// 线上厨打区域
        /// </summary>
        public string areatype { get; set; }

        /// <summary>
        /// 菜品类别限制
        /// </summary>
        public string typeid { get; set; }

        public int yjorder { get; set; }

        public int jzorder { get; set; }

        public int ydaorder { get; set; }

        public int cporder { get; set; }

        public int tcorder { get; set; }

        public int ccorder { get; set; }

        public int qcorder { get; set; }

        public int czorder { get; set; }

        public int jborder { get; set; }

        public int ydorder { get; set; }

        public int jcorder { get; set; }

        public int kdorder { get; set; }

        public int gqorder { get; set; }

        public int yajorder { get; set; }

        public int btorder { get; set; }

        public int gzorder { get; set; }

        public int qhorder { get; set; }

        public int zcorder { get; set; }

        public int ztorder { get; set; }

        public int printtypeorder { get; set; }

        public int fmflag { get; set; }

        public int fmcount { get; set; }

        public int fmtime { get; set; }
    }
}
