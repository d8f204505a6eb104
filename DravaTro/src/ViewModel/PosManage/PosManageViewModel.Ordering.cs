/*
 * Drives dish ordering on the table screen, all working on the view model's shared CurrentTable,
 * DetailList and CancelReturnDetailList. ActionOrder and SaveTableOrder both follow the same
 * order: normalise the rows, replay pending refund cancellations, check dish warnings, persist,
 * then upload the accumulated order log. ActionOrder submits deep copies, while SaveTableOrder
 * alters and saves the live list and then restores the selected row. Unsent rows are those whose
 * id is still 0. Action_Operate sends the chosen table action to its handler, then writes print
 * records for rows flagged for rush or call-up.
 */
using DravaTro.View;
using Models;
using Models.ClientModels;
using Models.DtoModels;
using Newtonsoft.Json;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using UserControl = System.Windows.Controls.UserControl;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using System.Threading;
using DravaTro.View.PosManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.WebApiBusiness;
using AutoMapper;
using BelvaVo;
using System.Windows.Interop;
namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        /// <summary>
        /// Submits the screen's dishes for the current table, stopping at the first failed check.
        /// Only the joined-table branch multiplies quantities by uniontables; both branches end
        /// with the two completion callbacks.
        /// </summary>
        public void ActionOrder()
        {
            // An empty order is rejected only when ischeckmust is on; otherwise an empty list goes
            // on to the later checks.
            if (DetailList.Count == 0 && ischeckmust == true)
            {
                CMessageBox.Show("点菜个菜品不允许点为空！", 3, "");
                return;
            }
            // A failed minimum-spend check does not block the order on an empty table or when
            // ischeckmust is off; otherwise the user may still confirm and continue.
            var BusunessResult = MustHelper.PayCheckMust(FastFoodFlag,CurrentTable,DetailList,0);
            if (!BusunessResult.Success&&ischeckmust&&CurrentTable.tmp.tablestatus!=EnumTableStatus.Free)
            {
                if (CMessageBox.Show("菜品金额不符合要求"+System.Environment.NewLine+BusunessResult.Message, "继续下单", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                {
                    return;
                }
            }
            // Any negative result cancels the order. For -2, totals are recalculated and the
            // selection is reset before returning, so the screen matches the current row list.
            var checkFlag = PosManageHelper.CheckNegativeStock(DetailList, uniontables, this.OwnerWindow);
            if (checkFlag < 0)
            {
                if (checkFlag == -2)
                {
                    CalcMasterTotal();
                    ActionDetailSwitchToNewChecked();
                }
                return;
            }
            // Permission is checked only after the stock dialog, so a user without rights can
            // still see the stock prompts.
            if (!UserAuthManageHelper.CheckMenuAuth("04001", this.OwnerWindow))
                return;
            // The rest of the method changes these copies, so the screen's CurrentTable and
            // DetailList keep their prices, make methods and seq values.
            var table = ObjectCopierExtensions.DeepClone(CurrentTable);
            var detailList = ObjectCopierExtensions.DeepClone(DetailList);
            // A table without a temp master or saleid has no open sale to attach dishes to, so
            // ordering stops here.
            if(table.tmp==null || string.IsNullOrWhiteSpace(table.tmp.saleid))
            {
                CMessageBox.Show("当前桌台点菜错误,请退出该桌台重试!", 3, "");
                return;
            }
            // Read from the live DetailList before any copy is changed; every re-sequenced row
            // below gets this same value.
            var maxseq = saleDetailTmpBusiness.GetMaxSeqNo(DetailList);
            // Rows with forceManyItemFlag 1 are submitted at the product's list price with their
            // make method cleared, whatever was chosen on screen.
            if (detailList.Any(it => it.ProductInfo.forceManyItemFlag == 1))
            {
                detailList.Where(it => it.ProductInfo.forceManyItemFlag == 1).ToList().ForEach(it =>
                {
                    it.cooktext = "";
                    it.cookaddamt = 0;
                    it.sellprice = it.ProductInfo.sellprice;
                });

            }
            // Rows flagged for re-sequencing all get maxseq and have the flag cleared on the
            // copies only; the live rows keep updateSeqFlag 1 until the screen reloads them.
            if (detailList.Any(it => it.updateSeqFlag == 1))
            {
                foreach (var detail in detailList)
                {
                    if (detail.updateSeqFlag == 1)
                    {
                        detail.seq = maxseq;
                        detail.updateSeqFlag = 0;
                    }
                }
            }
            #region action 是否撤销
            // Pending refund cancellations are replayed before the order is saved; the list is
            // cleared only on success, so a failure leaves them queued for the next attempt.
            if (CancelReturnDetailList.Count > 0)
            {
                var resultCanel = hostTableMasterTmpBusiness.CancelReturnList(CurrentTable, CancelReturnDetailList);
                if (!resultCanel.Success)
                {
                    CMessageBox.Show(resultCanel.Message, 3, "");
                    return;
                }
                CancelReturnDetailList.Clear();
            }
            #endregion



            // For joined tables the warning check uses a second copy with multiplied quantities,
            // while TableUnionOrder still receives the unmultiplied detailList.
            if (UnionOrderFlag)
            {
                SeviceLayer.Log4NetService.NotesToFile("联桌" + table.name + ",,不允许联卖");
                var cloneuniondetailList = ObjectCopierExtensions.DeepClone(detailList);
                foreach (t_sale_detail_tmpDto cloneuniondetail in cloneuniondetailList)
                {
                    // For example, qty 2 across uniontables 3 is checked as 6, since the same
                    // dishes are ordered once per joined table.
                    cloneuniondetail.qty = cloneuniondetail.qty * uniontables;
                }
                if (!PosManageHelper.CheckProductWarn(cloneuniondetailList.Where(it => it.printflag == 0).ToList()).Success)
                    return;

                // A negative result aborts before any log is added, so failed joined orders are
                // never uploaded.
                var resUnionOrder = TableOperationHelper.TableUnionOrder(table, detailList);
                if (resUnionOrder < 0)
                    return;
                orderLogList.Add(orderLogBusiness.NewLog(EnumOrderLogType.AddSaleDetail, table.tmp, detailList));
                UpSaleOrderBusiness.UpOrderLog(orderLogList);
            }
            else
            {
                // A single table is checked against warnings using only unprinted rows
                // (printstatus 0), as in the joined branch.
                SeviceLayer.Log4NetService.NotesToFile("单桌" + table.name + ",,允许联卖");

                if (!PosManageHelper.CheckProductWarn(detailList.Where(it => it.printflag == 0).ToList()).Success)
                    return;
                // Both print flags are set on the copy before saving, so the saved master carries
                // them.
                table.tmp.printcpdflag = 1;
                table.tmp.printkdflag =1;
                // On failure the message is shown and nothing is logged, printed or signalled as
                // successful.
                var ret = hostTableMasterTmpBusiness.upSaleMasterTmp(table, detailList);
                if (!ret.Success)
                {
                    CMessageBox.Show(ret.Message, 3, "");
                    return;
                }
                else
                {
                    orderLogList.Add(orderLogBusiness.NewLog(EnumOrderLogType.AddSaleDetail, table.tmp, detailList));
                    // Cloud printing is triggered only when online and only after a successful
                    // save.
                    if (CommBusiness.systemParam.IsOnline && table.tmp != null)
                    {
                        apiPrintBusiness.SendCloudPrintTask(table.tmp, detailList, false);
                    }
                    UpSaleOrderBusiness.UpOrderLog(orderLogList);
                   
                }

            }

            // Both callbacks run after either branch succeeds; every failure path above returns
            // before reaching them.
            if (TableOrderSuccessFunc != null)
            {
                TableOrderSuccessFunc();
            }
            if (goBackAction != null)
            {
                goBackAction();
            }
        }

        /// <summary>
        /// Prepares the screen's dishes for ordering and records the log upload, but does not save.
        /// It returns the prepared copies, or null when the dish warning check fails.
        /// </summary>
        public List<t_sale_detail_tmpDto> OpenTableMustActionOrder()
        {
            var table = ObjectCopierExtensions.DeepClone(CurrentTable);
            var detailList = ObjectCopierExtensions.DeepClone(DetailList);
            // Unlike ActionOrder, seq is overwritten here only for forced multi-item rows, and
            // updateSeqFlag rows are left as they are.
            if (detailList.Any(it => it.ProductInfo.forceManyItemFlag == 1))
            {
                var maxseq = saleDetailTmpBusiness.GetMaxSeqNo(DetailList);
                detailList.Where(it => it.ProductInfo.forceManyItemFlag == 1).ToList().ForEach(it =>
                 {
                     it.seq = maxseq;
                     it.cooktext = "";
                     it.cookaddamt = 0;
                     it.sellprice = it.ProductInfo.sellprice;
                 });

            }
            SeviceLayer.Log4NetService.NotesToFile("单桌" + table.name + ",,允许联卖");
            // Returning null lets the caller tell a rejected warning check apart from an empty
            // list.
            if (!PosManageHelper.CheckProductWarn(detailList.Where(it => it.printflag == 0).ToList()).Success)
                return null;
            orderLogList.Add(orderLogBusiness.NewLog(EnumOrderLogType.AddSaleDetail, table.tmp, detailList));
            UpSaleOrderBusiness.UpOrderLog(orderLogList);
            return detailList;
        }

        /// <summary>
        /// 保存当前桌台点菜
        /// </summary>
        private int SaveTableOrder(bool sendCloudPrint = false)
        {
            // Fast-food mode returns -1 at once, so this save applies only to table service.
            if (FastFoodFlag == 1)
                return -1;
            SeviceLayer.Log4NetService.NotesToFile("Save order for table " + CurrentTable.name + " started");
            // The selected row's id is kept so the selection can be restored after saving; 0 means
            // no row was selected or the row has not been saved yet.
            var currentDetailId = 0;
            if (CurrentDetail != null)
                currentDetailId = CurrentDetail.id;
            var maxseq = saleDetailTmpBusiness.GetMaxSeqNo(DetailList);
            // Unlike ActionOrder, normalisation is applied directly to the live DetailList, so the
            // screen shows the reset prices and seq values.
            if (DetailList.Any(it => it.ProductInfo.forceManyItemFlag == 1))
            {
                DetailList.Where(it => it.ProductInfo.forceManyItemFlag == 1).ToList().ForEach(it =>
                {
                    it.seq = maxseq;
                    it.cooktext = "";
                    it.cookaddamt = 0;
                    it.sellprice = it.ProductInfo.sellprice;
                });
            }
            if (DetailList.Any(it => it.updateSeqFlag == 1))
            {
                foreach (var detail in DetailList)
                {
                    if (detail.updateSeqFlag == 1)
                    {
                        detail.seq = maxseq;
                        detail.updateSeqFlag = 0;
                    }
                }
            }
            // Warnings are checked after normalisation, so the checked prices and seq values are
            // the ones that get saved.
            if (!PosManageHelper.CheckProductWarn(DetailList.Where(it => it.printflag == 0).ToList()).Success)
                return -1;
            // Refund cancellations are replayed only after the warning check passes, so a rejected
            // warning leaves them pending.
            if (CancelReturnDetailList.Count > 0)
            {
                var resultCanel = hostTableMasterTmpBusiness.CancelReturnList(CurrentTable, CancelReturnDetailList);
                if (!resultCanel.Success)
                {
                    CMessageBox.Show(resultCanel.Message, 3, "");
                    return -1;
                }
                CancelReturnDetailList.Clear();
            }
            CurrentTable.tmp.printcpdflag = 1;
            CurrentTable.tmp.printkdflag = 1;
            var ret = hostTableMasterTmpBusiness.upSaleMasterTmp(CurrentTable, DetailList);
            if (!ret.Success)
            {
                CMessageBox.Show(ret.Message, 3, "");
                return -1;
            }
            // Cloud printing needs the caller to opt in with sendCloudPrint and the system to be
            // online.
            if (CommBusiness.systemParam.IsOnline && CurrentTable != null && sendCloudPrint)
            {
                apiPrintBusiness.SendCloudPrintTask(CurrentTable.tmp, DetailList, false);
            }
            UpSaleOrderBusiness.UpOrderLog(orderLogList);
            ActionDetailSwitchToOldChecked();
            // The row is looked up again by id; if it is no longer in DetailList, CurrentDetail
            // becomes null.
            if (currentDetailId > 0)
            {
                CurrentDetail = DetailList.ToList().FirstOrDefault(it => it.id == currentDetailId);
            }
            return 1;
        }

        #region Detail View Methods
        /// <summary>
        /// True when at least one row has id 0, that is, a dish not yet saved.
        /// </summary>
        private bool CheckHavingCook()
        {
            if (DetailList.Any(it => it.id == 0))
            {
                return true;
            }
            return false;
        }
        private void ActionDetailDeleteALL()
        {
            try
            {
                // With no unsaved rows there is nothing to remove, so no prompt is shown.
                if (!CheckHavingCook())
                    return;
                // One printed row blocks the whole deletion, even though DeleteALL would remove
                // only unsaved rows.
                if (DetailList.Any(it => it.printflag == 1))
                {
                    CMessageBox.Show("已出单菜品不允许删除", 3, "");
                    return;
                }
                if (CMessageBox.Show("确实要整单撤销吗？桌台的点菜数据会全部被清除哦。", CMessageBoxButton.OKCancel) == CMessageBoxResult.Cancel)
                {
                    return;
                }
                DeleteALL(false);
                // In fast-food mode the member, table code, table number and fast-food number are
                // also reset, so the next order starts clean.
                if (FastFoodFlag == 1)
                {
                    Member = null;
                    CurrentTable.tmp.tablecode = "";
                    CurrentTable.tmp.tablenobyinput = 0;

                    FastFoodTableNo = "";
                }
                Log4NetService.NotesToFile("整单撤销" + CurrentTable.name + "成功");
            }
            catch (Exception exception)
            {
                Log4NetService.NotesToFile("整单撤销失败:" + exception.ToString());
            }
            finally
            {
                TxtInputFocus();
            }
        }
        /// <summary>
        /// 删除整单得
        /// </summary>
        public void DeleteALL(bool aiResetFlag = false)
        {
            // Iterating backwards keeps the remaining indices valid while RemoveAt shortens the
            // list. Only unsaved rows (id 0) are removed.
            for (int i = DetailList.Count - 1; i >= 0; i--)
            {
                if (DetailList[i].id == 0)
                {
                    //当aiResetFlag = true 且 AiAppendLockFlag = 1  不删除 该条数据
                    if (!aiResetFlag || DetailList[i].AiAppendLockFlag != 1)
                    {
                        DetailList.RemoveAt(i);
                    }

                }
            }
            // MaxAiAppendSeqNo is kept during an AI reset, so locked rows keep their sequence
            // numbering.
            if (!aiResetFlag)
                MaxAiAppendSeqNo = 0;
            // Totals and the selection are refreshed after removal so the screen does not show or
            // select removed rows.
            CalcMasterTotal();
            ActionDetailSwitchToNewChecked();
        }
        #endregion

        #region Action
        /// <summary>
        /// 其他操作
        /// </summary>
        private void Action_Operate()
        {
            try
            {
                var posOperateMoreView = new PosOperateMoreView();
                // A false dialog result means the user cancelled, so no action or print record
                // follows.
                var result = posOperateMoreView.ShowDialog(OwnerWindow);
                if (result == false)
                    return;
                var viewModel = (posOperateMoreView.DataContext as PosOperateMoreViewModel);
                // Types 1 to 4 are refund, hold, call-up and rush. 5 edits the table's details
                // (persons, remark, server), 6 adds a temporary product, and any other value does
                // nothing.
                switch (viewModel.Type)
                {
                    case 1:
                        TableRefund();
                        break;
                    case 2:
                        TableHang();
                        break;
                    case 3:
                        TableCall();
                        break;
                    case 4:
                        TableUrge();
                        break;
                    case 5:
                        ActionTableEdit();
                        break;
                    case 6:
                       ActionAddTempProduct();
                        break;
                    default:
                        break;
                }
                // Print records are written only for types 1 to 4; types 5 and 6 skip this whole
                // block.
                if (viewModel.Type >= 1 && viewModel.Type <= 4)
                {
                    try
                    {
                        // Cloud printing is sent here only when automatic commit is not set to yes
                        // and the system is online.
                        if (CommBusiness.orderDishesParam.tableOrderedAutoCommit
                            != "1"&&  CommBusiness.systemParam.IsOnline)
                        {
                            if (CurrentTable != null)
                            {
                                apiPrintBusiness.SendCloudPrintTask(CurrentTable.tmp, DetailList, false);
                            }
                        }
                        var urgedDetailList = new List<t_sale_detail_tmpDto>();
                        // Rows flagged for rush get print flag 2 and their own print log on a copy
                        // with lastbilltype 1. The rush flag is then cleared so a later action
                        // does not print them again.
                        urgedDetailList.AddRange(DetailList.FindAll(it => it.hasurgeflag == 1));
                        if (urgedDetailList.Count > 0)
                        {
                            prnModelBusiness.UpdateDetailPrnFlag(urgedDetailList, 2);
                            var CurrentTable_prn = ObjectCopierExtensions.DeepClone(CurrentTable);
                            CurrentTable_prn.tmp.lastbilltype = 1;
                            printService.SavePrintLog(CurrentTable_prn, urgedDetailList);
                            foreach (var detail in urgedDetailList)
                            {
                                detail.hasurgeflag = 0;
                            }
                            // A short pause separates this print log from the next one written
                            // just after it.
                            System.Threading.Thread.Sleep(50);
                        }
                        var calledDetailList = new List<t_sale_detail_tmpDto>();
                        // Call-up rows go through the same steps as rush rows, and their call flag
                        // is cleared afterwards.
                        calledDetailList.AddRange(DetailList.FindAll(it => it.hascallflag == 1));
                        if (calledDetailList.Count > 0)
                        {
                            prnModelBusiness.UpdateDetailPrnFlag(calledDetailList, 2);
                            var CurrentTable_prn = ObjectCopierExtensions.DeepClone(CurrentTable);
                            CurrentTable_prn.tmp.lastbilltype = 1;
                            printService.SavePrintLog(CurrentTable_prn, calledDetailList);
                            foreach (var detail in calledDetailList)
                            {
                                detail.hascallflag = 0;
                            }
                        }

                        System.Threading.Thread.Sleep(50);
                        // This last record is written against the live table, so its lastbilltype
                        // stays 1 afterwards. It covers every row already printed (printstatus 1).
                        CurrentTable.tmp.lastbilltype = 1;
                        printService.SavePrintLog(CurrentTable, DetailList.Where(it => it.printflag == 1).ToList());
                    }
                    catch (Exception ex)
                    {
                        Log4NetService.NotesToFile("叫起菜、上菜打印异常：" + ex.ToString());
                        CMessageBox.Show("厨房单据打印失败", 3, "");
                    }
                }
            }
            catch (Exception exception)
            {
                Log4NetService.NotesToFile("操作失败:" + exception.ToString());
            }
            finally
            {
                TxtInputFocus();
            }
        }
        #endregion
    }
}
