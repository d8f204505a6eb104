/*
 * Prints a returned-dish ticket after dishes are taken back from a table, as part of the
 * PosManageViewModel partial class. MsgProductRetreated acts only when the store parameter
 * miniverflag is 2 and the table id passes a check. It then filters the detail lines and hands the
 * table record and the filtered list, packed in an object array, to
 * PrintAllTicketInfoFunc.PrintAllTicketInfo.
 */
using DravaTro.View.PosManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using GalaSoft.MvvmLight.Command;
using log4net;
using Models;
using Models.DBModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using System.Media;
using Models.PrintModels;
using StyleCommon.CommControls;
using System.Windows.Automation;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        /// <summary>
        /// 退菜成功后打印
        /// </summary>
        /// <param name="table">餐桌</param>
        /// <param name="detailList">菜品明细</param>
        private void MsgProductRetreated(tableMasterTmpDto table, List<t_sale_detail_tmpDto> detailList)
        {
            //迷你版本直接打印退菜单
            if (CommBusiness.systemParam.StoreInfo.miniverflag == 2)
            {
                // Nothing is printed when the table id is blank or is one of the two TabIndex
                // constants, the ids the reservation screen's ticket rule skips as well.
                if (!string.IsNullOrWhiteSpace(table.tmp.tableid) && table.tmp.tableid != Constants.TabIndexValue && table.tmp.tableid != Constants.TabIndexValueTogo)
                {
                    // DetailOrderCheckedFlag chooses the filter. When it is 1, every line with
                    // isPrint 0 and a positive print total is sent. Otherwise only lines with
                    // isPrint 1, added -1 and a positive print total are sent.
                    if (this.DetailOrderCheckedFlag == 1)
                    {
                        // In this branch the added -1 lines only decide whether anything prints;
                        // they are not the list that is sent.
                        var tempList = detailList.Where(t => t.added == -1);
                        if (tempList != null && tempList.Count() > 0)
                        {
                            if (tempList.Count() > 0)
                            {
                                // Print total is producedprintqty + taskprintqty + packetprintqty
                                // + printqty. A line at 0+0+0+0 is dropped, while one with
                                // printqty 1 and the rest 0 stays.
                                object[] parameters = new object[] { table.tmp, detailList.Where(t => t.isPrint == 0 && (t.producedprintqty + t.taskprintqty + t.packetprintqty + t.printqty > 0)).ToList() };
                                // Element 0 of parameters is the table record and element 1 is the detail
                                // list; the other model arguments are passed as null.
                                this.prnModelBusiness.PrintAllTicketInfo(null, 15, null, null, parameters, 0);
                            }
                        }
                    }
                    else
                    {
                        var tempList = detailList.Where(t => t.added == -1);
                        if (tempList != null && tempList.Count() > 0)
                        {
                            // This filter is evaluated here as a check and again below to build
                            // the list, so no print call is made when no line passes it.
                            if (detailList.Where(t => t.isPrint == 1 && t.added == -1 && (t.producedprintqty + t.taskprintqty + t.packetprintqty + t.printqty > 0)).Count() > 0)
                            {
                                object[] parameters = new object[] { table.tmp, detailList.Where(t => t.isPrint == 1 && t.added == -1 && (t.producedprintqty + t.taskprintqty + t.packetprintqty + t.printqty > 0)).ToList()};
                                this.prnModelBusiness.PrintAllTicketInfo(null, 15, null, null, parameters, 0);
                            }
                        }
                    }
                }
            }
        }

    }
}
