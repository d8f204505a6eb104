/*
 * Declares kitchen printing: logging a table's order lines, building ticket content from print
 * logs for a page width, sending tickets to one printer and starting printer threads.
 */
using Models.DtoModels;
using Models.PrintModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface IPrintService
    {
        void SavePrintLog(tableMasterTmpDto master, List<t_sale_detail_tmpDto> detaillist);

        //生成后厨票信息
        List<PrnTicketInfo> MakeCDDTicket(List<t_print_logDto> printloglist, int ipagewidth);
        BaseBusiness.EnumPrinterStatus PrintHandle(List<Models.PrintModels.PrnTicketInfo> prninfolist, t_printer_kitchen_setDto printerinfo, int prnrepflag);
        void InitThreadByPrinter();
    }
}
