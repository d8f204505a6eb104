/*
 * Splits an order's detail lines into two batches by print quantity and hands each batch, with the
 * same order master and cloud-printer flag, to SavePrintLogFinal. The public lists of printers,
 * threads, sends and logs are not used here.
 */
using AutoMapper;
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrintService : IPrintService
    {
        public List<Thread> PrintThreadList;
        public List<t_printer_kitchen_setDto> PrinterList;
        public List<t_printer_kitchen_setDto> PrinterALLList;
        public List<print_send_infoDto> SendList;
        public List<t_print_logDto> SuccessLogList;
        /// <summary>
        /// Lines with a null or empty menu_id fall into neither batch, so they never reach
        /// SavePrintLogFinal. An empty batch is skipped rather than passed on.
        /// </summary>
        public void SavePrintLog(tableMasterTmpDto master, List<t_sale_detail_tmpDto> tmpdetaillist, bool bhascloudprn = false)
        {
            try
            {
                List<t_sale_detail_tmpDto> zeromenu = new List<t_sale_detail_tmpDto>();
                List<t_sale_detail_tmpDto> tmp = new List<t_sale_detail_tmpDto>();
                zeromenu = tmpdetaillist.Where(a => !string.IsNullOrEmpty(a.menu_id) && a.qty_print == 0)?.ToList();
                tmp = tmpdetaillist.Where(a => !string.IsNullOrEmpty(a.menu_id) && a.qty_print != 0)?.ToList();

                // The zero-quantity batch is saved first. For example, qty_print values 0, 2, 0
                // give one call with two lines, then one call with one line.
                if (zeromenu != null && zeromenu.Count() > 0)
                {
                    SavePrintLogFinal(master, zeromenu, bhascloudprn);
                }
                if (tmp != null && tmp.Count() > 0)
                {
                    SavePrintLogFinal(master, tmp, bhascloudprn);
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
