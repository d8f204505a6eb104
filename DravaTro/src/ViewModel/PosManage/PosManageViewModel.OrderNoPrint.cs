/*
 * Members the order sections (.WeighingAndMustProducts, .RegisterBillAndFastCook, .PropertiesAndCommands,
 * .ProductRetreated, .xaml) call and no built section holds, brought over from
 * the sections left out: ActionOrderNoPrint (from .5, which reads its texts and its rights id from
 * hidden strings; the stand-in DjWsXrUxCNinFXWatqaM in stubs/HiddenStrings/PosStrings.cs answers
 * markers), with its fields under the names the built sections give them (orderLogList,
 * orderLogBusiness, saleDetailTmpBusiness, goBackAction, seq, the required-dish check with jydf 0
 * and the Free table state as .WeighingAndMustProducts has them; the re-sequenced lines, the unprinted lines checked for
 * stock warnings and the log kinds as the built ActionOrder and OrderLogBusiness name them).
 */
using System;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.ViewModelHelper;
using Models.DtoModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        /// <summary>
        /// 点单不打印
        /// </summary>
        public void ActionOrderNoPrint()
        {
            // The checks run in order: an empty list, required dishes, negative stock, then menu
            // rights. A failure at any step returns before anything is saved.
            if (DetailList.Count == 0 && ischeckmust)
            {
                CMessageBox.Show(DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(unchecked(-(-1773503979)) ^ 1773477139), 3);
                return;
            }
            //通知后厨出单打印检查必点菜 
            var resObj = MustHelper.PayCheckMust(FastFoodFlag, CurrentTable, DetailList, 0);
            // A failed required-dish check only asks the user, and only for a table that is not
            // blank; answering OK goes on with the save.
            if (!resObj.Success && ischeckmust && CurrentTable.tmp?.tablestatus != EnumTableStatus.Free)
            {
                if (CMessageBox.Show(DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-104300599 >> 3 ^ -12989089) + Environment.NewLine + resObj.Message, DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(94296504 ^ 94263094), StyleCommon.CommControls.CMessageBox.CMessageBoxButton.OKCancel) != StyleCommon.CommControls.CMessageBox.CMessageBoxResult.OK)
                {
                    return;
                }
            }

            int noStockFlag = PosManageHelper.CheckNegativeStock(DetailList, uniontables, this.OwnerWindow);
            if (noStockFlag < 0)
            {
                // The result -2 recalculates the totals and switches to the new, checked lines
                // before returning; any other negative result just stops.
                if (noStockFlag == -2)
                {
                    CalcMasterTotal();
                    ActionDetailSwitchToNewChecked();
                }
                return;
            }
            if (!UserAuthManageHelper.CheckMenuAuth(DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(1297116082 ^ -1287185734 ^ -32001072), this.OwnerWindow))
            {
                return;
            }

            // The sequence-number changes below are made on these copies, so DetailList on screen
            // keeps its own values.
            var currTableClone = CurrentTable.DeepClone();
            var currdetails = DetailList.DeepClone();
            // Without a saleid on the table's tmp record there is nothing to save to, so the save
            // stops with a message.
            if (currTableClone.tmp == null || String.IsNullOrWhiteSpace(currTableClone.tmp.saleid))
            {
                CMessageBox.Show(DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(1692260050 ^ 1692210230), 3);
                return;
            }

            //先取消 后发送
            // Lines marked for a new sequence number (updateSeqFlag 1, set by call-up and rush)
            // all take the current maximum and have the mark cleared on the copies, as ActionOrder
            // does; the lines on screen keep theirs.
            if (currdetails.Any(m => m.updateSeqFlag == 1))
            {
                int maxSeqNo = saleDetailTmpBusiness.GetMaxSeqNo(DetailList);
                currdetails.Where(m => m.updateSeqFlag == 1).ToList().ForEach(m =>
                {
                    m.seq = maxSeqNo;
                    m.updateSeqFlag = 0;
                });
            }

            // Pending cancelled returns are posted for the live CurrentTable before the order
            // itself. The list is cleared only on success, so a failure leaves it for the next
            // attempt. If a later step fails, these returns have already been posted.
            if (CancelReturnDetailList.Count > 0)
            {
                BusinessResult cancelResult = hostTableMasterTmpBusiness.CancelReturnList(CurrentTable, CancelReturnDetailList, true);
                if (!cancelResult.Success)
                {
                    CMessageBox.Show(cancelResult.Message, 3);
                    return;
                }
                CancelReturnDetailList.Clear();
            }

            // For merged tables, quantities are multiplied by uniontables only in a further copy
            // used for the warning check; for example, 2 × 3 tables gives 6. TableUnionOrder
            // receives the unscaled lines.
            if (UnionOrderFlag)
            {
                Log4NetService.NotesToFile(DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(94296504 ^ 94273664) + currTableClone.name + DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-1000297344 ^ -1000312940));
                var newSelectDetailList = currdetails.DeepClone();
                foreach (var item in newSelectDetailList)
                {
                    item.qty *= uniontables;
                }
                //检查传菜部单品的份数大于５的提醒
                if (PosManageHelper.CheckProductWarn(newSelectDetailList.Where(m => m.printflag == 0).ToList(), true, true).Success == false)
                {
                    return;
                }
                // A negative result from the merged-table order stops the save before anything is
                // logged.
                if (TableOperationHelper.TableUnionOrder(currTableClone, currdetails) < 0)
                {
                    return;
                }

                // The log entry is added to orderLogList, and the whole collection is then uploaded.
                orderLogList.Add(orderLogBusiness.NewLog(EnumOrderLogType.UpUnionSaleMasterTmp, currTableClone.tmp, currdetails));
                UpSaleOrderBusiness.UpOrderLog(orderLogList);
            }
            else
            {
                Log4NetService.NotesToFile(DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-1977953161 ^ -1977971377) + currTableClone.name + DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(unchecked(-321980719 - -1286672511) ^ 964740216));
                //检查传菜部单品的份数大于５的提醒
                if (PosManageHelper.CheckProductWarn(currdetails.Where(m => m.printflag == 0).ToList(), true, true).Success == false)
                {
                    return;
                }
                // A failed save shows the returned message and skips the log and the callbacks.
                var sendOrderFlag = hostTableMasterTmpBusiness.upSaleMasterTmp(currTableClone, currdetails, true);//单次点击保存
                if (!sendOrderFlag.Success)
                {
                    CMessageBox.Show(sendOrderFlag.Message, 3);
                    return;
                }
                orderLogList.Add(orderLogBusiness.NewLog(EnumOrderLogType.UpSaleMasterTmp, currTableClone.tmp, currdetails));
                UpSaleOrderBusiness.UpOrderLog(orderLogList);
            }

            // The callbacks run only after either saving path succeeds, and each one only if it is
            // set.
            if (TableOrderSuccessFunc != null)
            {
                TableOrderSuccessFunc();
            }
            if (goBackAction != null)
            {
                goBackAction();
            }
        }
    }
}
