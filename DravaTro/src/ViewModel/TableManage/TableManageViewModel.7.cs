/*
 * Prints the checkout bill on a background task, and handles two sync messages whose database work
 * also runs off the calling thread. Checkout printing reads a stored parameter on each call and
 * prints only when that value matches the one expected for the current ENV.CALBERIXConfig. The master
 * record, detail list and payment list go to the printer as one three-element object array. The
 * replace and table-clear handlers pass their payload to a new SaleMasterTmpBusiness and call
 * HostCommBusiness.UpdateSyncTime only on success, so a failed replace or clear leaves the last
 * sync time unchanged.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using SeviceLayer;
using DravaTro.YGXiLAN.PrintTicketFormat;
using DravaTro.YGXiLAN.PrintTicketHelper;
using DravaTro.YGXiLAN.YGXiLANSDK;
using DravaTro.YGXiLAN.YGiXiLANDKT;
using ComBusinessLayer.HostBusiness;
using StyleCommon.CommonWindow;
using Lierda.WPFHelper;
using System.Threading.Tasks;
using System.Timers;
using DravaTro.Views.TableView.TableDetailViews;
using DravaTro.ViewModel.TableManage;
using DravaTro.YGXiLAN.SQLLiteDB;
using DravaTro.YGXiLAN.YGXiLANEntity;
using Models.DBModels;
using Models.DtoModels;
using Models.MQ;
using Models.ParamModels;
using Models.PrintModels;
using Newtonsoft.Json.Linq;
using static BelvaVo.Models.Message;
using BelvaVo.Process.Business;
using Newtonsoft.Json;
using Peanut.Logger;
using DravaTro.Views.TableView.IndependentWindow.WindowJoinTable;
using DravaTro.Views.MessageView;
using TopResource.Helpers;
using Microsoft.Owin.Hosting;
using DravaTro.ViewModel.HostViewModel;
using AutoMapper;
using DravaTro.Base;
using YuTooAiFoodPb.Base;
using DravaTro.YGXiLAN.MergePrintTool;

namespace DravaTro.ViewModel.TableManage
{
    public partial class TableManageViewModel : BaseViewModel
    {
        private void CheckOutPrinting(t_sale_master_tmpDto Master, List<t_sale_detail_tmpDto> DetailList, ObservableCollection<t_sale_paywayDto> ColNewPw)
        {
            // The two branches differ only in the parameter value that enables printing and in the
            // pringtype passed. Under IBG652 the value must be "1" and pringtype is 2; otherwise
            // it must be "0" and pringtype is 1.
            if (ENV.CALBERIXConfig == CALBERIXCofingType.IBG652)
            {
                //打印结账单
                Task.Factory.StartNew(() =>
                {
                    // The parameter is read inside the task on every checkout, so a changed
                    // setting applies to the next bill. If the call returns the empty default, it
                    // matches neither "1" nor "0" and nothing prints.
                    string time = CommBusiness.GetParameterValue(ParameterKeys.Krxc7NQZuSbSzF8Myxt7, "");
                    if (time == "1")
                    {
                        // PrintAllTicketInfo receives the objects in the order master, details,
                        // payments. A null payment collection becomes a null third element here.
                        object[] obj = new object[] { Master, DetailList, ColNewPw?.ToList() };
                        var booleanResult = pvs4WgDoVQ.PrintAllTicketInfo(totalmergeprint: 0, pringtype: 2, kitchenPrintSetDto: null, printSendModels: null, objects: obj);
                        // A failed print is only logged with its message, and nothing here retries
                        // it or reports it to the caller.
                        if (!booleanResult.Success)
                        {
                            Log4NetService.NotesToFile("结账-》打印结账单结果" + booleanResult.Message);
                        }
                    }
                });
            }
            else
            {
                //打印结账单
                Task.Factory.StartNew(() =>
                {
                    string time = CommBusiness.GetParameterValue(ParameterKeys.Krxc7NQZuSbSzF8Myxt7, "");
                    if (time == "0")
                    {
                        // This branch uses the same array layout as the IBG652 branch.
                        object[] obj = new object[] { Master, DetailList, ColNewPw?.ToList() };
                        var booleanResult = pvs4WgDoVQ.PrintAllTicketInfo(totalmergeprint: 0, pringtype: 1, kitchenPrintSetDto: null, printSendModels: null, objects: obj);
                        if (!booleanResult.Success)
                        {
                            Log4NetService.NotesToFile("结账-》打印结账单结果" + booleanResult.Message);
                        }
                    }
                });
            }


        }

        /// <summary>
        /// 替换数据
        /// </summary>
        /// <param name="jObject"></param>
        private void ReplaceDataProcessMethod(JObject jObject)
        {
            // Deserialization runs on the calling thread before the task starts, so a malformed
            // Data payload throws to the caller rather than inside the background task.
            t_sale_master_tmpDto tmpDto = JsonConvert.DeserializeObject<t_sale_master_tmpDto>(jObject[MessageKey.Data].ToString());
            Task.Factory.StartNew(() =>
            {
                ISaleMasterTmpBusiness business = new SaleMasterTmpBusiness();
                // The sync time advances only when the replace returns true.
                if (business.ReplaceMasterTmpDtoByMsg(tmpDto))
                {
                    HostCommBusiness.UpdateSyncTime();
                }
            });
        }

        /// <summary>
        /// 清台
        /// </summary>
        /// <param name="jObject"></param>
        private void TableClearProcessMethod(JObject jObject)
        {
            Task.Factory.StartNew(() =>
            {
                t_table_info jOrder = null;

                // Data2 carries an optional table record. When it is absent or blank, jOrder stays
                // null and the log line below shows an empty name.
                if (string.IsNullOrWhiteSpace(jObject[MessageKey.Data2]?.ToString()) == false && jObject[MessageKey.Data2] != null)
                {
                    jOrder = JsonConvert.DeserializeObject<t_table_info>(jObject[MessageKey.Data2].ToString());
                }

                string TableID = jObject[MessageKey.Data].ToString();

                Log4NetService.NotesToFile("收到清台消息：" + jOrder?.name + ":" + TableID);
                ISaleMasterTmpBusiness business = new SaleMasterTmpBusiness();
                // Data holds the table ID as text. It is wrapped in a one-element array because
                // TableClearByMsg takes an array of IDs.
                string[] tableids = { TableID };

                BusinessResult result = business.TableClearByMsg(tableids, false);
                // Only the result's Success flag decides whether the sync time is updated.
                if (result.Success)
                {
                    HostCommBusiness.UpdateSyncTime();
                }
            });
        }
    }
}
