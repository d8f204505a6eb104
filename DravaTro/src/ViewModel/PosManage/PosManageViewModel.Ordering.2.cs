/*
 * Drives the order-taking screen for the current table by reading CurrentTable, DetailList and
 * CurrentDetail. Button labels are recomputed from flags on the selected dish and pushed into the
 * snack and dinner button lists. The order paths number new dish rows on deep copies, run stock
 * warnings and permission checks, send the order, then add an entry to QhcS6QoUPS and upload it
 * through UpSaleOrderBusiness.UpOrderLog. Saving the open table and clearing dishes work on the
 * live DetailList, and clearing removes only rows whose id is still 0.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.ClientModels;
using Models.DtoModels;
using Models.DtoModels.Setting;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using DravaTro.ViewModelHelper;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        /// <summary>
        /// 刷新二级按钮上显示的文字
        /// </summary>
        public void RefreshButtonContent()
        {
            // With no selected dish every label falls back to its second choice (gift pass, hold
            // cook, call wait, urge wait), so this is safe to call when the list is empty.
            if (CurrentDetail != null && CurrentDetail.presentprice != 0)
            {
                PresentButtonContent = DataDictionaryResourceHelper.GetDataDictionaryName(TableOperationHelper.Gift_UnpassCode);
            }
            else
            {
                PresentButtonContent = DataDictionaryResourceHelper.GetDataDictionaryName(TableOperationHelper.Gift_PassCode);
            }
            if (CurrentDetail != null && CurrentDetail.hangflag == 1)
            {
                HangButtonContent = DataDictionaryResourceHelper.GetDataDictionaryName(TableOperationHelper.Order_Hang_WaitCode);
            }
            else
            {
                HangButtonContent = DataDictionaryResourceHelper.GetDataDictionaryName(TableOperationHelper.Order_Hang_CookCode);
            }
            // The cook label appears only when callflag is 1 while callflagorg is 0. A dish whose
            // callflagorg is already 1 keeps the wait label.
            if (CurrentDetail != null && CurrentDetail.callflag == 1 && CurrentDetail.callflagorg == 0)
            {
                CallButtonContent = DataDictionaryResourceHelper.GetDataDictionaryName(TableOperationHelper.SnackCall_CookCode);
            }
            else
            {
                CallButtonContent = DataDictionaryResourceHelper.GetDataDictionaryName(TableOperationHelper.SnackCall_WaitCode);
            }
            if (CurrentDetail != null && CurrentDetail.urgeflag == 1 && CurrentDetail.urgeflagorg == 0)
            {
                UrgeButtonContent = DataDictionaryResourceHelper.GetDataDictionaryName(TableOperationHelper.SnackUrge_CookCode);
            }
            else
            {
                UrgeButtonContent = DataDictionaryResourceHelper.GetDataDictionaryName(TableOperationHelper.SnackUrge_WaitCode);
            }
            if (SnackButtonList != null)
            {
                var btnPresent = SnackButtonList.FirstOrDefault(t => t.code == TableOperationHelper.Snack_Present);
                if (btnPresent != null)
                {
                    btnPresent.name = PresentButtonContent;
                }

                // SnackGDButtonList is only touched when SnackButtonList is non-null, because this
                // check sits inside that block.
                if (SnackGDButtonList != null)
                {
                    var btnPresent2 = SnackGDButtonList.FirstOrDefault(t => t.code == TableOperationHelper.Details_Present);
                    if (btnPresent2 != null)
                    {
                        btnPresent2.name = PresentButtonContent;
                    }
                }
            }
            // Dinner lists are updated independently of the snack lists. A button whose code is
            // missing from a list is simply skipped.
            if (DinnerButtonList != null)
            {
                var btnPresent = DinnerButtonList.FirstOrDefault(t => t.code == TableOperationHelper.Dinner_Present);
                if (btnPresent != null)
                {
                    btnPresent.name = PresentButtonContent;
                }
            }
            if (DinnerGDButtonList != null)
            {
                var btnPresent = DinnerGDButtonList.FirstOrDefault(t => t.code == TableOperationHelper.Details_Present);
                if (btnPresent != null)
                {
                    btnPresent.name = PresentButtonContent;
                }
            }
            if (DinnerButtonList != null)
            {
                var btn = DinnerButtonList.FirstOrDefault(t => t.code == TableOperationHelper.Dinner_Hang);
                if (btn != null)
                {
                    btn.name = HangButtonContent;
                }
            }
            if (DinnerGDButtonList != null)
            {
                var btn = DinnerGDButtonList.FirstOrDefault(t => t.code == TableOperationHelper.Details_Hang);
                if (btn != null)
                {
                    btn.name = HangButtonContent;
                }
            }
            if (DinnerButtonList != null)
            {
                var btn = DinnerButtonList.FirstOrDefault(t => t.code == TableOperationHelper.Table_Call);
                if (btn != null)
                {
                    btn.name = CallButtonContent;
                }
            }
            if (DinnerGDButtonList != null)
            {
                var btn = DinnerGDButtonList.FirstOrDefault(t => t.code == TableOperationHelper.Details_Call);
                if (btn != null)
                {
                    btn.name = CallButtonContent;
                }
            }
            if (DinnerButtonList != null)
            {
                var btn = DinnerButtonList.FirstOrDefault(t => t.code == TableOperationHelper.Table_Urge);
                if (btn != null)
                {
                    btn.name = UrgeButtonContent;
                }
            }
            if (DinnerGDButtonList != null)
            {
                var btn = DinnerGDButtonList.FirstOrDefault(t => t.code == TableOperationHelper.Details_Urge);
                if (btn != null)
                {
                    btn.name = UrgeButtonContent;
                }
            }
        }
        /// <summary>
        /// 下单操作
        /// </summary>
        public void ActionOrder()
        {
            //强制判断是否下单前都检验
            if (DetailList.Count == 0 && ischeckmust)
            {
                // When ischeckmust is false an empty list is not rejected here and goes on to the
                // later checks.
                CMessageBox.Show("请先点菜！", 3);
                return;
            }
            // The must-check result only blocks when ischeckmust is set, and even then the user
            // may press OK to order anyway.
            BusunessResult checkResult = MustHelper.PayCheckMust(FastFoodFlag, CurrentTable, DetailList, 0);
            if (!checkResult.Success && ischeckmust)
            {
                if (CMessageBox.Show("菜品必须检验失败：" + Environment.NewLine + checkResult.Message,
                    "询问", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                {
                    return;
                }
            }
            // The permission check comes after the content checks, so a user without rights still
            // sees the must-check prompt first.
            if (!UserAuthManageHelper.CheckMenuAuth(TableOperationHelper.Order_PlaceCode, OwnerWindow))
            {
                return;
            }
            //写两个table一个是拷贝，防止出错，一个是安全
            tableMasterTmpDto table = CurrentTable.DeepClone();
            // Work goes on deep copies so that a failed check or upload leaves the on-screen table
            // and dish list unchanged.
            List<t_sale_detail_tmpDto> detailList = DetailList.DeepClone();
            List<t_sale_detail_tmpDto> newRows = detailList.Where(d => d.IsNewRow).ToList();
            // Ordering needs a saved table, shown by a non-blank tmp.saleid.
            if (table.tmp == null || string.IsNullOrWhiteSpace(table.tmp.saleid))
            {
                CMessageBox.Show("请先保存建台", 3);
                return;
            }
            if (detailList.Any(d => d.IsNewRow))
            {
                // Numbering starts from the highest seqno in the live DetailList. If that is 7 and
                // two rows are new, they become 8 and 9, and both lose their IsNewRow mark.
                int i = cg5DH6lbGH.GetMaxSeqNo(DetailList);
                //设置序号
                detailList.Where(d => d.IsNewRow).ToList().ForEach(d =>
                {
                    d.seqno = ++i;
                    d.IsNewRow = false;
                });
            }
            if (UnionOrderFlag)
            {
                //记录点菜多屏互动日志
                Log4NetService.NotesToFile("联台-多屏获取PosManageViewModelf桌位输出桌名【" + table.name + "】");
                //先复制一份数据，然后乘以联台人数，用于连台后打单
                List<t_sale_detail_tmpDto> detailListTmp = newRows.DeepClone();
                foreach (var temsDetail in detailListTmp)
                {
                    // For example, qty 2 with uniontables 3 is checked as 6, the total across the
                    // joined tables.
                    temsDetail.qty = temsDetail.qty * this.uniontables;
                }
                if (!PosManageHelper.CheckProductWarn(detailListTmp, true, true).Success)
                {
                    return;
                }
                //联台下单
                if (TableOperationHelper.TableUnionOrder(table, detailList) < 0)
                {
                    // A negative result from TableUnionOrder ends the method before logging and
                    // before the success callbacks.
                    return;
                }
                QhcS6QoUPS.Add(i1XDZsYsK7.NewLog(EnumOrderLogType.OrderUnionUpload, table.tmp, detailList));
                UpSaleOrderBusiness.UpOrderLog(QhcS6QoUPS);
            }
            else
            {
                //记录点菜多屏互动日志
                Log4NetService.NotesToFile("多屏获取PosManageViewModelf桌位输出桌名【" + table.name + "】");

                if (!PosManageHelper.CheckProductWarn(newRows, true, true).Success)
                {
                    return;
                }
                // Sends the copied table and dishes. On failure the message is shown and nothing
                // is logged or refreshed.
                var result = hostTableMasterTmpBusiness.upSaleMasterTmp(table, detailList, true);
                if (!result.Success)
                {
                    CMessageBox.Show(result.Message, 3);
                    return;
                }

                // A second stock check runs on a background thread so the screen does not wait for
                // it. Any exception is only logged, so the order already placed stands.
                Thread t = new Thread(() =>
                {
                    try
                    {
                        PosManageHelper.CheckProductWarn(newRows, true);
                    }
                    catch (Exception ex)
                    {
                        Log4NetService.NotesToFile("PosManageViewModel.ActionOrder--POS端后台检测沽清：" + ex);
                    }
                });
                // The thread is set to STA before Start. Marking it as background lets the process
                // exit without waiting for it.
                t.SetApartmentState(ApartmentState.STA);
                t.IsBackground = true;
                t.Start();

                // The log entry is built from the copied table.tmp and the numbered copy, not from
                // the live list.
                QhcS6QoUPS.Add(i1XDZsYsK7.NewLog(EnumOrderLogType.OrderUpload, table.tmp, detailList));
                UpSaleOrderBusiness.UpOrderLog(QhcS6QoUPS);
            }
            //刷新界面
            if (TableOrderSuccessFunc != null)
            {
                // Both callbacks run only when every earlier step succeeded, in either the joined
                // or the single branch.
                TableOrderSuccessFunc.Invoke();
            }
            if (SOdDTSHL6w != null)
            {
                SOdDTSHL6w.Invoke();
            }
        }
        /// <summary>
        /// 下单操作
        /// </summary>
        public List<t_sale_detail_tmpDto> OpenTableMustActionOrder()
        {
            //写两个table一个是拷贝，防止出错，一个是安全
            tableMasterTmpDto table = CurrentTable.DeepClone();
            // Unlike ActionOrder, this path does no empty, must-check or permission check and does
            // not call upSaleMasterTmp.
            List<t_sale_detail_tmpDto> detailList = DetailList.DeepClone();
            List<t_sale_detail_tmpDto> newRows = detailList.Where(d => d.IsNewRow).ToList();

            if (detailList.Any(d => d.IsNewRow))
            {
                int i = cg5DH6lbGH.GetMaxSeqNo(DetailList);
                //设置序号
                detailList.Where(d => d.IsNewRow).ToList().ForEach(d =>
                {
                    d.seqno = ++i;
                    d.IsNewRow = false;
                });
            }

            //记录点菜多屏互动日志
            Log4NetService.NotesToFile("多屏获取PosManageViewModelf桌位输出桌名【" + table.name + "】");

            if (!PosManageHelper.CheckProductWarn(newRows, true, true).Success)
            {
                // Returns null when the stock warning check fails. Otherwise the numbered copy is
                // returned at the end, so callers can tell the two outcomes apart.
                return null;
            }

            Thread t = new Thread(() =>
            {
                try
                {
                    PosManageHelper.CheckProductWarn(newRows, true);
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("PosManageViewModel.ActionOrder--POS端后台检测沽清：" + ex);
                }
            });
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start();

            QhcS6QoUPS.Add(i1XDZsYsK7.NewLog(EnumOrderLogType.OrderUpload, table.tmp, detailList));
            UpSaleOrderBusiness.UpOrderLog(QhcS6QoUPS);
            return detailList;
        }

        private int ActionSaveTable()
        {
            Log4NetService.NotesToFile("Ai推荐Test【" + CurrentTable.name + "，】");
            // The selected dish id is remembered before saving so the same row can be reselected
            // afterwards. An unsaved selection has id 0 and is not restored.
            int cfgId = 0;
            if (CurrentDetail != null)
            {
                cfgId = CurrentDetail.id;
            }

            // Only rows that pass this filter go to the stock warning check: qty at least
            // presentqty, either no spec or a spec with specauditstat 1, and combostate 0 or 1.
            // For example, qty 1 with presentqty 2 is left out.
            var safeDetails = DetailList.Where(d => d.qty >= d.presentqty && (d.productspecsid == 0 || (d.productspecsid != 0 && d.specauditstat == 1)) && d.combostate <= 1).ToList();
            var checkRes = PosManageHelper.CheckProductWarn(safeDetails, true, true);

            if (!checkRes.Success)
            {
                return -1;
            }


            // The whole live DetailList is saved, not just the filtered rows. The method returns
            // -1 on any failure and 1 on success.
            var result = hostTableMasterTmpBusiness.upSaleMasterTmp(CurrentTable, DetailList, true);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, 3);
                return -1;
            }
            //记录日志
            ComBusinessLayer.WebApiBusiness.UpSaleOrderBusiness.UpOrderLog(QhcS6QoUPS);

            uK4BwMpqpx();

            if (cfgId > 0)
            {
                // If no row carries the remembered id, FirstOrDefault sets CurrentDetail to null.
                CurrentDetail = DetailList.ToList().FirstOrDefault(d => d.id == cfgId);
            }
            return 1;
        }

        /// <summary>
        /// 判断是否还有未保存的菜品
        /// </summary>
        /// <returns></returns>
        private bool CheckHasUnSaveProduct()
        {
            // A row counts as unsaved only while IsNewRow is true, so rows numbered by an order
            // path no longer count.
            if (DetailList.Any(d => d.IsNewRow))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 清空点菜单按钮执行
        /// </summary>
        private void ActionDetailDeleteALL()
        {
            // Clearing does nothing when there are no new rows, and no message is shown in that
            // case.
            if (!CheckHasUnSaveProduct())
            {
                return;
            }
            // Any row with id above zero blocks the whole clear, even when new rows are present
            // too.
            if (DetailList.Any(d => d.id > 0))
            {
                CMessageBox.Show("菜单已下单,请先进行退菜操作!", 3);
                return;
            }

            // Only Cancel stops the clear. Any other result goes on to DeleteALL.
            if (CMessageBox.Show("是否清空菜品?", CMessageBoxButton.OKCancel) == CMessageBoxResult.Cancel)
            {
                return;
            }
            DeleteALL();
            // FastFoodFlag 1 also drops the member and the typed table code and number, so the
            // next fast-food order starts blank.
            if (FastFoodFlag == 1)
            {
                Member = null;
                //快餐清台时清空桌位和桌位号
                CurrentTable.tmp.tablecode = "";
                CurrentTable.tmp.tablenobyinput = 0;
                //清空快餐的桌位号
                this.FastFoodTableNo = "";
            }
            Log4NetService.NotesToFile(CurrentTable.name + "清空点过的菜品！");
        }



        public void DeleteALL(bool aiResetFlag = false)
        {
            // The loop runs from the end so that RemoveAt does not shift rows that are still to be
            // visited.
            for (int i = DetailList.Count - 1; i >= 0; i--)
            {
                // Only rows with id 0 are removed. Rows that already have an id stay.
                if (DetailList[i].id == 0)
                {
                    //删除该行
                    if (!aiResetFlag || DetailList[i].AiAppendLockFlag != 1)
                        DetailList.RemoveAt(i);
                }
            }
            // MaxAiAppendSeqNo returns to 0 only on a full clear, so a reset that keeps locked
            // rows also keeps their count.
            if (!aiResetFlag)
                MaxAiAppendSeqNo = 0;
            // Totals are recalculated after removal so the master sums match the remaining rows
            // before the selection is switched.
            CalcMasterTotal();
            ActionDetailSwitchToNewChecked();
        }
    }
}
