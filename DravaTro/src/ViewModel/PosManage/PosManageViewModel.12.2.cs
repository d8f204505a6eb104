/*
 * Settles a whole order by starting a background task that sends up to three print jobs. A
 * pre-payment ticket is sent when the USE_UNION_MINI_FLAG parameter is "2". An order ticket is
 * sent for real tables when the store's miniverflag is 2 and a line is a YssGood. Labels are sent
 * for lines whose islabel is "1". The three checks are independent, run in that order, and the
 * caller returns before any of them finishes.
 */
using AutoMapper;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using GalaSoft.MvvmLight.Command;
using Models;
using Models.DtoModels;
using SeviceLayer;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        /// <summary>
        /// 保存整单
        /// </summary>
        /// <param name="Master"></param>
        /// <param name="DetailList"></param>
        /// <param name="PaywayList"></param>
        private void SaveWholeTable(t_sale_master_tmpDto Master, List<t_sale_detail_tmpDto> DetailList, ObservableCollection<t_sale_paywayDto> PaywayList)
        {
            // Runs on a worker thread, so SaveWholeTable returns at once and the caller gets no
            // result or failure back from the printing.
            Task.Factory.StartNew(() =>//第三方任务（工作线程）
            {
                //联联开单- 收银员开单   // 1-联联开单（服务员）2-联联开单（收银员）3-联联点单
                if (CommBusiness.GetParameterValue("USE_UNION_MINI_FLAG", "") == "2")
                {
                    object[] ticketPrintParam = { Master, DetailList, PaywayList == null ? null : PaywayList.ToList() };
                    // Only a failed pre-payment print is logged, with its message; the later print
                    // jobs still run either way.
                    var result = Am9DsGeZP1.PrintAllTicketInfo(null, (int)NewSendModelAction.PrintBeforePayTicket, null, null, ticketPrintParam);
                    if (!result.Success)
                    {
                        Log4NetService.NotesToFile("结单"+result.Message);
                    }
                }
                //无点单屏（0-关闭，1-开启点单先下单支付，2-开启点单先支付再下单）
                if (CommBusiness.systemParam.StoreInfo.miniverflag == 2 && !string.IsNullOrWhiteSpace(Master.tableid) && Master.tableid != "8888" && Master.tableid != "9999")
                {
                    //正式点
                    if (DetailList.Where(c => c.primekind == ((int)UI_Type.YssGood).ToString()) != null)
                    {
                        if (DetailList.Where(c => c.primekind == ((int)UI_Type.YssGood).ToString()).Count() > 0)
                        {
                            // The order ticket is sent when at least one line is a YssGood, but it
                            // carries every line whose primekind is not "6", not only the YssGood
                            // lines.
                            object[] ticketPrintParam2 = { Master, DetailList.Where(c => c.primekind != "6").ToList() };
                            Am9DsGeZP1.PrintAllTicketInfo(null, (int)NewSendModelAction.PrintOrderTicket, null, null, ticketPrintParam2);
                        }
                    }
                }
                //标签打印机
                if (DetailList.Where(c => c.islabel == "1") != null)
                {
                    if (DetailList.Where(c => c.islabel == "1").Count() > 0)
                    {
                        Am9DsGeZP1.PrintLabelInfo(Master, DetailList.Where(c => c.islabel == "1").ToList());
                    }
                    
                }
            });
        }
    }
}
