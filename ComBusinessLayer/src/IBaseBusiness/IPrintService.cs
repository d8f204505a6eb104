using ComBusinessLayer.BaseBusiness;
using Models.ClientModels;
using Models.DtoModels;
using Models.PrintModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// 点菜宝端
    /// </summary>
    public interface IPrintService
    {
        /// <summary>
        /// 保存打印日志
        /// </summary>
        /// <param name="master"></param>
        /// <param name="tmpdetaillist"></param>
        /// <param name="bhascloudprn">包含了云单和桌牌机打印的数据</param>
        void SavePrintLog(tableMasterTmpDto master, List<t_sale_detail_tmpDto> tmpdetaillist, bool bhascloudprn = false);

        /// <summary>
        /// 构造打印机打印格式
        /// </summary>
        /// <param name="printloglist"></param>
        /// <param name="ipagewidth">一行字符个数</param>
        /// <param name="printer">打印机参数设置</param>
        /// <param name="tmpPrinterParam">付款确认补充参数</param>
        /// <param name="reprintflag">未打印是否重新强制补打</param>
        List<PrnTicketInfo> MakeCDDTicket(List<t_print_logDto> printloglist, int ipagewidth, t_printer_kitchen_setDto printer, PrinterParam tmpPrinterParam = null, bool reprintflag = false);


        /// <summary>
        /// 打印机打印方法
        /// </summary>
        /// <param name="prninfolist">打印集合</param>
        /// <param name="printerinfo">打印机</param>
        /// <param name="prnrepflag">1-补打：2-催单打印:3------重打印：其它-------正常</param>
        /// <param name="printnums">单据类型-默认1份</param>
        /// <param name="prndishflag">打印沽清打印机</param>
        /// <param name="prnretdishflag">1---退单不打印菜品标识:2---退菜打印菜品</param>
        /// <param name="prnaddflag">新增单独打印标识</param>
        /// <param name="reprintflag">未打印是否重新强制补打</param>
        EnumPrinterStatus PrintHandle(List<PrnTicketInfo> prninfolist, t_printer_kitchen_setDto printerinfo, int prnrepflag, int printnums = 1, int prndishflag = 0, int prnretdishflag = 1, bool prnaddflag = false, bool reprintflag = false);

        /// <summary>
        /// 打印线程初始化
        /// </summary>
        void InitThreadByPrinter();
    }
}
