/*
 * Toggles the rush state of the selected dish, keeps the toolbar captions in step with that dish,
 * and saves the open table's order without printing. ActionDetailHurry changes flags on
 * CurrentDetail and its combo children in DetailList, may send the order at once through
 * ActionSendOrder, and always ends in RefreshButtonContent. RefreshButtonContent derives four
 * captions from CurrentDetail and renames matching buttons in the snack and dinner button lists.
 * ActionOrderNoPrint runs its checks in a fixed order, works on deep copies of the table and its
 * lines, posts pending cancelled returns, and then saves through either the merged-table path or
 * the single-table path. Both saving paths add an entry to UPKv68eJ59 before uploading it and then
 * call the success callbacks.
 */
using System;
using System.Linq;
using Models.DtoModels;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using Models.ClientModels;
using GalaSoft.MvvmLight.Messaging;
using Models.DtoModels.Setting;
using YuTooAiFoodPb;
using YuTooAiFoodPb.AiFoodRedis;
using SeviceLayer;
using ExtensionLayer;
using ComBusinessLayer.AppBusiness;
using ComBusinessLayer.ConstantParam.CashData.Request;
using AutoMapper;
using ComBusinessLayer.WebApiBusiness;
using Pos.Service.Request;
using StyleCommon.CommControls.CMessageBox;
using ComBusinessLayer.ConstantParam.SignalIf.SignalHostReq;
using StyleCommon.CommControls;
using AutoUpdater;
using ComBusinessLayer.ConstantParam.HostDataTrans.Req;
using ComBusinessLayer.ConstantParam.HostDataTrans.Rsp;
using Google.Protobuf;
using SeviceLayer.RedisService;
using CashBoxModels;
using DravaTro.ViewModel.Main;
using Updater;
using Models.DtoModels.SignalR;
using Newtonsoft.Json;
using SeviceLayer.AppLogService;
using Pos.Info;
using ComBusinessLayer.ConstantParam.RiZiYao;
using ComBusinessLayer.ConstantParam.RiZiYao.Request;
using ComBusinessLayer.ConstantParam;
using ComBusinessLayer.WebApiBusiness.Agent.UpSalesOrderBusiness;
using BadgeBanchModel.EntityDto;
using BadgeBanchModel;
using ComBusinessLayer.ConstantParam.PrinterLog;
using ComBusinessLayer.BusinessInterface;
using Models.ClientModels.takeMealsApp;
using Models.DtoModels.Reserve;
using ComBusinessLayer.BaseBusiness.SecondaryKitchenBusiness;
using ComBusinessLayer.ConstantParam.Printer;
using ComBusinessLayer.ConstantParam.Printer.Req;
using ComBusinessLayer.BaseBusiness.BcrBusiness;
using NetSdk;
using Newtonsoft.Json.Linq;
using bk2mBtUx0aBcy3ftfuMm;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        /// <summary>
        /// Each guard returns silently, except for a held dish, which shows a message; a line with
        /// id 0 or a negative quantity is never rushed.
        /// </summary>
        void ActionDetailHurry()
        {
            if (!UserAuthManageHelper.CheckMenuAuth(DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(unchecked(287905469 - 399140844) ^ -111252343), this.OwnerWindow))
            {
                return;
            }
            if (CurrentDetail == null)
            {
                return;
            }
            if (GetDetailIndex(CurrentDetail) < 0)
            {
                return;
            }
            if (CurrentDetail.id == 0)
            {
                return;
            }
            if (CurrentDetail.qty < 0)
            {
                return;
            }
            if (CurrentDetail.hangflag == 1)
            {
                CMessageBox.Show(DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-1439680075 >> 6 ^ -22543742), 3);
                return;
            }
            string mas = "";
            string onlyid = CurrentDetail.onlyid;
            // The branch is chosen from the saved flag urgeflagorg and the local flag urgeflag.
            // With 0/0 the dish is rushed. With urgeflagorg 0 and urgeflag 1, a rush that has not
            // been sent yet, the dish is un-rushed. Once urgeflagorg is 1, every press takes this
            // branch again, so a sent rush is repeated and never undone here.
            if (CurrentDetail.urgeflagorg == 1 || CurrentDetail.urgeflag == 0)
            {
                // Rushing also clears the hold and call flags and sets updateSeqFlag on the
                // selected line.
                CurrentDetail.urgeflag = 1;
                CurrentDetail.hasurgeflag = 99;
                CurrentDetail.hangflag = 0;
                CurrentDetail.callflag = 0;
                CurrentDetail.updateSeqFlag = 1;
                // For a combo dish, the child lines, found by parentid equal to the parent's
                // onlyid, get the same rush flags, but their call and hold flags are left as they
                // are.
                if (CurrentDetail.combflag == 1)
                {
                    var mList = DetailList.FindAll(m => m.parentid == onlyid);
                    if (mList != null && mList.Count() > 0)
                    {
                        foreach (var items in mList)
                        {
                            items.urgeflag = 1;
                            items.hasurgeflag = 99;
                        }
                    }
                }
                // mas holds the text for the success message shown after an automatic send; the
                // log line records product code, name and quantity.
                mas = DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(1114545942 ^ 1114507656);
                Log4NetService.NotesToFile(DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(780782044 >> 1 ^ 390342244) + CurrentDetail.productcode + DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(unchecked(-(656164553)) ^ -656163563) + CurrentDetail.productname + DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(2137048806 ^ 1713422332 ^ 423682310) + CurrentDetail.qty);
            }
            else
            {
                // Un-rushing restores callflag from callflagorg, so a call set before the rush is
                // kept only if it had already been saved.
                CurrentDetail.urgeflag = 0;
                CurrentDetail.hasurgeflag = 0;
                CurrentDetail.callflag = CurrentDetail.callflagorg;
                CurrentDetail.hangflag = 0;
                if (CurrentDetail.combflag == 1)
                {
                    var mList = DetailList.FindAll(m => m.parentid == onlyid);
                    if (mList != null && mList.Count() > 0)
                    {
                        foreach (var items in mList)
                        {
                            items.urgeflag = 0;
                            items.hasurgeflag = 0;
                        }
                    }
                }
                mas = DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(1234792309 ^ 1234827161);
                Log4NetService.NotesToFile(DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(1592297173 ^ 1592270433) + CurrentDetail.productcode + DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-1119325753 ^ -1119324699) + CurrentDetail.productname + DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(317627762 >> 5 ^ 9956599) + CurrentDetail.qty);
            }
            // The order is sent only when the auto-commit setting matches a fixed value;
            // ActionSendOrder must return a positive number for the send to count as a success.
            if (CommBusiness.orderDishesParam.tableOrderedAutoCommit == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-1527110219 ^ -1527108203) && ActionSendOrder(true) > 0)
            {
                // After sending, the line is looked up again by onlyid, so urgeflagorg is set on
                // whatever entry DetailList holds at that point. From then on the button shows the
                // saved state.
                var det = DetailList.FirstOrDefault(m => m.onlyid == onlyid);
                if (det != null)
                {
                    det.urgeflagorg = 1;
                }
                CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, mas, 3);
            }
            // Runs whether or not the order was sent, so the captions follow the flags changed
            // above.
            RefreshButtonContent();
        }

        /// <summary>
        /// Each caption takes its else value when CurrentDetail is null. Call and urge show their
        /// first value only for a local, unsaved change. For example, urgeflag 1 with urgeflagorg 0
        /// gives the first urge caption, while urgeflag 1 with urgeflagorg 1 gives the second.
        /// </summary>
        public void RefreshButtonContent()
        {
            if (CurrentDetail != null && CurrentDetail.presentprice != 0)
            {
                PresentButtonContent = DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(1050943203 ^ 1050969643);
            }
            else
            {
                PresentButtonContent = DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-2106707149 << 6 ^ -1685300666);
            }

            if (CurrentDetail != null && CurrentDetail.hangflag == 1)
            {
                HangButtonContent = DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-1860219744 ^ -1860184972);
            }
            else
            {
                HangButtonContent = DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(1211420009 >> 4 ^ 75749976);
            }

            if (CurrentDetail != null && CurrentDetail.callflag == 1 && CurrentDetail.callflagorg == 0)
            {
                CallButtonContent = DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-1856064154 ^ -1856098938);
            }
            else
            {
                CallButtonContent = DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(unchecked(-(1413198295)) ^ -1413162817);
            }
            if (CurrentDetail != null && CurrentDetail.urgeflag == 1 && CurrentDetail.urgeflagorg == 0)
            {
                UrgeButtonContent = DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(unchecked(-1821354341 - 336812515) ^ 2136761428);
            }
            else
            {
                UrgeButtonContent = DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(472028495 >> 4 ^ 29540298);
            }

            // Each button is found by either of two fixed names, so the rename works whichever of
            // them it carries now. Only the first match in a list is renamed, and a null list is
            // skipped.
            var sbtn = SnackButtonList?.FirstOrDefault(m => m.name == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-761593253 >> 5 ^ -23799542) || m.name == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-2106707148 << 6 ^ -1685300665));
            if (sbtn != null)
            {
                sbtn.name = PresentButtonContent;
            }

            var sbtngd = SnackGDButtonList?.FirstOrDefault(m => m.name == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-761593253 >> 5 ^ -23799542) || m.name == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-2106707148 << 6 ^ -1685300665));
            if (sbtngd != null)
            {
                sbtngd.name = PresentButtonContent;
            }

            var dbtn = DinnerButtonList?.FirstOrDefault(m => m.name == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-761593253 >> 5 ^ -23799542) || m.name == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-2106707148 << 6 ^ -1685300665));
            if (dbtn != null)
            {
                dbtn.name = PresentButtonContent;
            }

            var dbtngd = DinnerGDButtonList?.FirstOrDefault(m => m.name == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-761593253 >> 5 ^ -23799542) || m.name == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-2106707148 << 6 ^ -1685300665));
            if (dbtngd != null)
            {
                dbtngd.name = PresentButtonContent;
            }

            // The hold, call and urge buttons are looked for only in the two dinner lists, not in
            // the snack lists.
            var dbtnh = DinnerButtonList?.FirstOrDefault(m => m.name == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-212431550 ^ -223796160) || m.name == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(258636514 << 7 ^ 1344957153));
            if (dbtnh != null)
            {
                dbtnh.name = HangButtonContent;
            }

            var dbtnhgd = DinnerGDButtonList?.FirstOrDefault(m => m.name == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-212431550 ^ -223796160) || m.name == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(258636514 << 7 ^ 1344957153));
            if (dbtnhgd != null)
            {
                dbtnhgd.name = HangButtonContent;
            }

            var dbtnc = DinnerButtonList?.FirstOrDefault(m => m.name == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(1309033644 ^ 365033719) || m.name == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-1974987980 << 4 ^ 1958401493));
            if (dbtnc != null)
            {
                dbtnc.name = CallButtonContent;

            }

            var dbtngdc = DinnerGDButtonList?.FirstOrDefault(m => m.name == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(1309033644 ^ 365033719) || m.name == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-1974987980 << 4 ^ 1958401493));
            if (dbtngdc != null)
            {
                dbtngdc.name = CallButtonContent;
            }

            var dbtnu = DinnerButtonList?.FirstOrDefault(m => m.name == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-2007299711 ^ -1976533125) || m.name == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-1907523436 << 4 ^ -1070856046));
            if (dbtnu != null)
            {
                dbtnu.name = UrgeButtonContent;
            }


            var dbtngdu = DinnerGDButtonList?.FirstOrDefault(m => m.name == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-2007299711 ^ -1976533125) || m.name == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-1907523436 << 4 ^ -1070856046));
            if (dbtngdu != null)
            {
                dbtngdu.name = UrgeButtonContent;
            }

            // The DinnerGD list is searched only when no match is found in DinnerButtonList, so at
            // most one button is renamed here.
            var cbtngd = DinnerButtonList?.FirstOrDefault(m => m.name == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(1150472340 >> 4 ^ 62133949) || m.name == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(1545875306 << 5 ^ 974059081))
                ?? DinnerGDButtonList?.FirstOrDefault(m => m.name == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(1150472340 >> 4 ^ 62133949) || m.name == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(1545875306 << 5 ^ 974059081));
            // With no selected dish, this button keeps its last name. Otherwise its name depends
            // on the quantity's sign, and a quantity of 0 counts as non-negative.
            if (cbtngd != null && CurrentDetail != null)
            {
                cbtngd.name = CurrentDetail.qty >= 0 ? DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(1829400480 ^ 1829424634) : DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(2065217485 << 1 ^ -164516608);
            }
        }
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
            var resObj = MustHelper.PayCheckMust(FastFoodFlag, CurrentTable, DetailList);
            // A failed required-dish check only asks the user, and only for a table that is not
            // blank; answering OK goes on with the save.
            if (!resObj.Success && ischeckmust && CurrentTable.tmp?.tablestatus != EnumTableStatus.Blank)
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

            // The quantity, sequence-number and present-price changes below are made on these
            // copies, so DetailList on screen keeps its own values.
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
            if (currdetails.Any(m => m.listtype == 3) || currdetails.Any(m => m.listtype == 9))
            {
                // Type-3 lines get their quantity cut to a single unit with its sign kept (-3
                // becomes -1, 2 becomes 1), and each gets the next sequence number. Type-9 lines
                // take the current number without moving it. With a maximum of 5, the types 3, 9,
                // 3 get 6, 6 and 7.
                long maxSeqNo = w8CyJZuG8A.GetMaxSeqNo(DetailList);
                currdetails.Where(m => m.listtype == 3 || m.listtype == 9).ToList().ForEach(cancelReturnProduct =>
                {
                    if (cancelReturnProduct.listtype == 3)
                    {
                        cancelReturnProduct.qty = (cancelReturnProduct.qty / Math.Abs(cancelReturnProduct.qty)) * 1;
                        maxSeqNo += 1;
                    }
                    cancelReturnProduct.seqno = maxSeqNo;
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
                if (PosManageHelper.CheckProductWarn(newSelectDetailList.Where(m => m.printtype == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-2115796017 ^ -1948649594 ^ -166914812) || m.printtype == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-454315091 >> 3 ^ 186748934 ^ -242655626)).ToList(), true, true).Success == false)
                {
                    return;
                }
                // A negative result from the merged-table order stops the save before anything is
                // logged.
                if (TableOperationHelper.TableUnionOrder(currTableClone, currdetails) < 0)
                {
                    return;
                }

                // The log entry is added to UPKv68eJ59, and the whole collection is then uploaded.
                UPKv68eJ59.Add(WG1yI4md6p.NewLog(EnumOrderLogType.BatchWay, currTableClone.tmp, currdetails));
                UpSaleOrderBusiness.UpOrderLog(UPKv68eJ59);
            }
            else
            {
                Log4NetService.NotesToFile(DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-1977953161 ^ -1977971377) + currTableClone.name + DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(unchecked(-321980719 - -1286672511) ^ 964740216));
                //检查传菜部单品的份数大于５的提醒
                if (PosManageHelper.CheckProductWarn(currdetails.Where(m => m.printtype == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(-520883777 ^ -540623407 ^ 19738098) || m.printtype == DjWsXrUxCNinFXWatqaM.By5UxyoTLDc(306749424 ^ 314776319 ^ 8029785)).ToList(), true, true).Success == false)
                {
                    return;
                }
                if (currdetails != null)
                {
                    // The copies carry presentpriceorg as their present price, so the saved lines
                    // use the original present prices rather than the values on screen.
                    currdetails.ForEach(m => m.presentprice = m.presentpriceorg);
                }
                // A failed save shows the returned message and skips the log and the callbacks.
                var sendOrderFlag = hostTableMasterTmpBusiness.upSaleMasterTmp(currTableClone, currdetails, true);//单次点击保存
                if (!sendOrderFlag.Success)
                {
                    CMessageBox.Show(sendOrderFlag.Message, 3);
                    return;
                }
                UPKv68eJ59.Add(WG1yI4md6p.NewLog(EnumOrderLogType.nextNodisc, currTableClone.tmp, currdetails));
                UpSaleOrderBusiness.UpOrderLog(UPKv68eJ59);
            }

            // The callbacks run only after either saving path succeeds, and each one only if it is
            // set.
            if (TableOrderSuccessFunc != null)
            {
                TableOrderSuccessFunc();
            }
            if (t7Fk3DYRjH != null)
            {
                t7Fk3DYRjH();
            }
        }
    }
}
