/*
 * Handles per-line kitchen flags and order submission for the point-of-sale screen, working on the
 * selected line CurrentDetail and the ticket lines in DetailList. A line with id 0 has not yet
 * been ordered: holding applies only to such lines, while calling and urging apply only to lines
 * already ordered. Each flag change ends with RefreshButtonContent so the four button captions
 * follow the selected line. ActionOrder and OpenTableMustActionOrder work on DeepClone results of
 * the table and lines, check sold-out warnings, and print weighing and kitchen tickets for new
 * lines. They then add an entry to kt2vhARL4n and upload it with UpSaleOrderBusiness.UpOrderLog.
 * SaveDetailList writes the live lists back and reselects the previously selected ordered line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.WebApiBusiness;
using SeviceLayer;
using Models;
using Models.ClientModels;
using Models.DtoModels;
using Models.PrintModels;
using Newtonsoft.Json;
using StyleCommon.CommControls.CMessageBox;
using DravaTro.ViewModelHelper;
using GalaSoft.MvvmLight.CommandWpf;
using AutoMapper;
using Google.Protobuf;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Net.NetworkInformation;
using System.Windows.Threading;


namespace DravaTro.ViewModel.PosManage
{
    //************************************************************************
    //
    // [类名]：PosManageViewModel
    // [描述]：主界面
    //
    //*************************************************************************

    public partial class PosManageViewModel : BaseViewModel
    {
        #region 方法


        /// <summary>
        /// 挂起当前商品
        /// </summary>
        private void HangDish()
        {
            //检查是否有此菜单操作权限
            if (!UserAuthManageHelper.CheckMenuAuth((int)EnumMenuItemList.PosDetailHang, OwnerWindow))
            {
                return;
            }

            if (CurrentDetail == null)
            {
                return;//没有选商品不挂起
            }

            // A nonzero id marks a line already ordered, so only unsent lines can be held here;
            // ordered lines are handled by CallDish instead.
            if (CurrentDetail.id != 0)
            {
                return;//已经点的商品不挂起
            }

            //负数的商品不允许挂起催起
            if (CurrentDetail.qty < 0)
            {
                return;
            }

            // Toggle: a held line is released with hangflag 0. Otherwise the line is held and its
            // call mark cleared, so this method never leaves a line both held and called.
            if (CurrentDetail.hangflag == 1)
            {
                CurrentDetail.hangflag = 0;

                Log4NetService.NotesToFile("叫起 商品：" + CurrentDetail.productcode + "," + CurrentDetail.productname + "," + CurrentDetail.qty);
            }
            else
            {
                CurrentDetail.hangflag = 1;
                CurrentDetail.callflag = 0;

                Log4NetService.NotesToFile("挂起 商品：" + CurrentDetail.productcode + "," + CurrentDetail.productname + "," + CurrentDetail.qty);
            }

            //刷新按钮样式
            RefreshButtonContent();
        }

        /// <summary>
        /// 催起已下单商品
        /// </summary>
        private void CallDish()
        {
            //检查是否有此菜单操作权限
            if (!UserAuthManageHelper.CheckMenuAuth((int)EnumMenuItemList.PosDetailCall, OwnerWindow))
            {
                return;
            }

            if (CurrentDetail == null)
            {
                return;//没有选商品不挂起
            }

            if (CurrentDetail.id == 0)
            {
                return;//没有下单的商品不能操作
            }

            // Lines for which wyU7CELZk4 returns a negative value are left unchanged, the same
            // check UrgeDish makes.
            if (wyU7CELZk4(CurrentDetail) < 0)
            {
                return;//下单的商品赠送不能操作
            }

            // Calling applies only to a line that is held or already called; a plain ordered line
            // gets a message and no flag changes.
            if (CurrentDetail.hangflag != 1 && CurrentDetail.callflag != 1)
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show(ResourceHelper.GetString("IDS_Dish_pushupAfter"), (int)MessageType.MT_NORMAL, "");

                return;
            }

            // Toggles between called and held. A called line goes back to held with hascallflag
            // reset to 0, while a held line becomes called with hascallflag 99 and hangflag 0.
            if (CurrentDetail.callflag == 1)
            {
                CurrentDetail.callflag = 0;
                CurrentDetail.hascallflag = 0;
                CurrentDetail.hangflag = 1;

                Log4NetService.NotesToFile("催起 商品：" + CurrentDetail.productcode + "," + CurrentDetail.productname + "," + CurrentDetail.qty);
            }
            else
            {
                CurrentDetail.callflag = 1;
                CurrentDetail.hascallflag = 99;
                CurrentDetail.hangflag = 0;

                Log4NetService.NotesToFile("催起 商品：" + CurrentDetail.productcode + "," + CurrentDetail.productname + "," + CurrentDetail.qty);
            }

            //刷新按钮样式
            RefreshButtonContent();
        }

        /// <summary>
        /// 催单商品
        /// </summary>
        private void UrgeDish()
        {
            //检查是否有此菜单操作权限
            if (!UserAuthManageHelper.CheckMenuAuth((int)EnumMenuItemList.PosDetailUrge, OwnerWindow))
            {
                return;
            }

            if (CurrentDetail == null)
            {
                return;//没有选商品不挂起
            }

            if (wyU7CELZk4(CurrentDetail) < 0)
            {
                return;//下单的商品赠送不能操作
            }

            if (CurrentDetail.id == 0)
            {
                return;//没有下单的商品不能操作
            }

            //负数的商品不允许催单
            if (CurrentDetail.qty < 0)
            {
                return;
            }

            // Unlike holding and calling, urging is one-way: nothing in this method sets urgeflag
            // back to 0. Repeating the action just sets the same values again.
            CurrentDetail.urgeflag = 1;
            CurrentDetail.hasurgeflag = 99;

            Log4NetService.NotesToFile("催单 商品：" + CurrentDetail.productcode + "," + CurrentDetail.productname + "," + CurrentDetail.qty);

            //刷新按钮样式
            RefreshButtonContent();
        }

        /// <summary>
        /// 刷新按钮样式
        /// </summary>
        public void RefreshButtonContent()
        {
            // Each caption depends on one flag of the selected line and is chosen independently of
            // the others. With no selected line, every caption falls back to its default string. A
            // nonzero presentprice switches the gift button to its undo caption.
            if (CurrentDetail != null && CurrentDetail.presentprice != 0)
            {
                PresentButtonContent = ResourceHelper.GetString("IDS_Dish_Giveup");
            }
            else
            {
                PresentButtonContent = ResourceHelper.GetString("IDS_Dish_Give");
            }

            if (CurrentDetail != null && CurrentDetail.hangflag == 1)
            {
                HangButtonContent = ResourceHelper.GetString("IDS_Dish_clickPushDish");
            }
            else
            {
                HangButtonContent = ResourceHelper.GetString("IDS_Dish_MakeCall");
            }

            if (CurrentDetail != null && CurrentDetail.callflag == 1)
            {
                CallButtonContent = ResourceHelper.GetString("IDS_Dish_DishEnough");
            }
            else
            {
                CallButtonContent = ResourceHelper.GetString("IDS_Dish_PushDish");
            }

            if (CurrentDetail != null && CurrentDetail.urgeflag == 1)
            {
                UrgeButtonContent = ResourceHelper.GetString("IDS_Dish_UrgedDish");
            }
            else
            {
                UrgeButtonContent = ResourceHelper.GetString("IDS_Dish_Urge");
            }
        }

        /// <summary>
        /// 下单处理
        /// </summary>
        public void ActionOrder()
        {
            //增加联合开台下单
            // 判断是否下单必须校验
            if (DetailList.Count == 0 && ischeckmust)
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show(ResourceHelper.GetString("IDS_MSMust0Table"), (int)MessageType.MT_NORMAL, "");
                return;
            }

            // A failed must-item check blocks only when ischeckmust is set, and even then
            // answering Yes continues. Both this check and the empty-ticket check run before the
            // permission check.
            var eat = MustHelper.PayCheckMust(FastFoodFlag, CurrentTable, DetailList);
            if (!eat.Success && ischeckmust)
            {
                CMessageBoxResult messageBoxResult = StyleCommon.CommControls.CMessageBox.CMessageBox.Show("操作有误：" + Environment.NewLine + eat.Message,
                "", CMessageBoxButton.YesNo);
                if (messageBoxResult != CMessageBoxResult.Yes)
                {
                    return;
                }
            }

            //检查是否有此菜单操作权限
            if (!UserAuthManageHelper.CheckMenuAuth((int)EnumMenuItemList.PosOrderAction, OwnerWindow))
            {
                return;
            }

            // The rest of the method works on these clones. The seqno renumbering and quantity
            // scaling below change the cloned lines, not the entries in DetailList.
            tableMasterTmpDto clonetable = CurrentTable.DeepClone();

            List<t_sale_detail_tmpDto> clonedetaillist = DetailList.DeepClone();
            //现在下单的时候给全单赠送重新赋值
            if (clonedetaillist.Any(p => p.allsendflag > 0 && p.id == 0))
            {
                var maxno = rhMqE8RU4X.GetMaxSeqNo(DetailList);
                clonedetaillist.Where(p => p.id == 0).ToList().ForEach(p =>
                {
                    if (p.allsendflag > 0)
                    {
                        maxno = maxno + 1;
                        p.seqno = maxno;
                    }
                });
            }

            //联合开台操作
            if (UnionOrderFlag)
            {
                //联合开台不走打印
                Log4NetService.NotesToFile("联合开台保存数据 主单：" + clonetable.name);
                //g更新明细数量
                List<t_sale_detail_tmpDto> clonedetaillist1 = clonedetaillist.DeepClone();
                foreach (var item in clonedetaillist1)
                {
                    item.qty = item.qty * uniontables;
                }

                if (!PosManageHelper.CheckProductWarn(clonedetaillist1.Where(p => p.hangflag != 1 && p.id == 0).ToList()).Success)
                {
                    return;
                }

                //联合开台下单 主单用选择的桌台，明细改为检测方案是上桌还是上合并桌的  
                int unionRes = TableOperationHelper.TableUnionOrder(clonetable, clonedetaillist);
                // A negative result returns before the union log entry is added and before the
                // success callbacks run.
                if (unionRes < 0)
                {
                    return;
                }

                // 增加联合开台日志 
                kt2vhARL4n.Add(qehqq71UYr.NewLog(EnumOrderLogType.UnionTable, clonetable.tmp, clonedetaillist));

                UpSaleOrderBusiness.UpOrderLog(kt2vhARL4n);
            }
            else
            {
                // Normal branch order: sold-out check, save, printing, then logging. A failed save
                // shows its message and returns before anything is printed or logged.
                Log4NetService.NotesToFile("保存数据 主单：" + clonetable.name);

                //判断沽清商品
                if (!PosManageHelper.CheckProductWarn(clonedetaillist.Where(p => p.hangflag != 1 && p.id == 0).ToList()).Success)
                {
                    return;
                }

                BusinessResult dbresult = HFZqhjHIbm.upSaleMasterTmp(clonetable, clonedetaillist);
                if (!dbresult.Success)
                {
                    StyleCommon.CommControls.CMessageBox.CMessageBox.Show(dbresult.Message, (int)MessageType.MT_NORMAL, "");
                    return;
                }

                #region 迷你版称重打印
                // In mini store mode, every new weighable line not yet weighed is sent to a single
                // MiniverPrint call as one list.
                if (CommBusiness.systemParam.StoreInfo.miniverflag == (int)EnumMiniverflag.MIni)
                {
                    if (clonedetaillist.Where(p => p.canweight == 1) != null)
                    {
                        if (clonedetaillist.Where(p => p.canweight == 1 && p.weight_flag == 0 && p.id == 0).Count() > 0)
                        {
                            object[] para = { clonetable.tmp, clonedetaillist.Where(p => p.canweight == 1 && p.weight_flag == 0 && p.id == 0).ToList() };

                            zrJqMIuq6Y.PrintAllTicketInfo((int)EnumPosPrint.MiniverPrint, null, null, para);
                        }
                    }
                }
                #endregion

                #region 打印

                //厨打
                if (clonedetaillist.Where(p => p.hangflag != 1) != null)
                {
                    // Kitchen tickets are printed one call per line, only for new lines; held
                    // lines (hangflag 1) are skipped.
                    if (clonedetaillist.Where(p => p.hangflag != 1 && p.id == 0).Count() > 0)
                    {
                        foreach (var item in clonedetaillist.Where(p => p.hangflag != 1 && p.id == 0))
                        {
                            object[] para = { clonetable.tmp, item };

                            zrJqMIuq6Y.PrintAllTicketInfo((int)EnumPosPrint.Kitchen, null, null, para);
                        }
                    }
                }

                #endregion

                // The log entry is built from the cloned lines after renumbering, then the whole
                // kt2vhARL4n collection is uploaded.
                kt2vhARL4n.Add(qehqq71UYr.NewLog(EnumOrderLogType.TableOrder, clonetable.tmp, clonedetaillist));

                UpSaleOrderBusiness.UpOrderLog(kt2vhARL4n);
            }

            //下单成功后刷新桌台图按钮样式
            if (TableOrderSuccessFunc != null)
            {
                TableOrderSuccessFunc();
            }

            if (PS7qlou9k8 != null)
            {
                PS7qlou9k8();
            }
        }

        /// <summary>
        /// 检查当前订单
        /// </summary>
        public List<t_sale_detail_tmpDto> OpenTableMustActionOrder()
        {
            // Follows the non-union path of ActionOrder but skips the empty-ticket, must-item and
            // permission checks and does not call upSaleMasterTmp. It returns the cloned,
            // renumbered lines, or null when the sold-out check fails.
            tableMasterTmpDto clonetable = CurrentTable.DeepClone();
            List<t_sale_detail_tmpDto> clonedetaillist = DetailList.DeepClone();

            //现在下单的时候给全单赠送重新赋值
            if (clonedetaillist.Any(p => p.allsendflag > 0 && p.id == 0))
            {
                var maxno = rhMqE8RU4X.GetMaxSeqNo(DetailList);
                clonedetaillist.Where(p => p.id == 0).ToList().ForEach(p =>
                {
                    if (p.allsendflag > 0)
                    {
                        maxno = maxno + 1;
                        p.seqno = maxno;
                    }
                });
            }

            Log4NetService.NotesToFile("开台后进行下单 主单：" + clonetable.name);

            //检测沽清
            if (!PosManageHelper.CheckProductWarn(clonedetaillist.Where(p => p.hangflag != 1 && p.id == 0).ToList()).Success)
            {
                return null;
            }

            #region 迷你版称重打印
            if (CommBusiness.systemParam.StoreInfo.miniverflag == (int)EnumMiniverflag.MIni)
            {
                if (clonedetaillist.Where(p => p.canweight == 1) != null)
                {
                    if (clonedetaillist.Where(p => p.canweight == 1 && p.weight_flag == 0 && p.id == 0).Count() > 0)
                    {
                        object[] para = { clonetable.tmp, clonedetaillist.Where(p => p.canweight == 1 && p.weight_flag == 0 && p.id == 0).ToList() };

                        zrJqMIuq6Y.PrintAllTicketInfo((int)EnumPosPrint.MiniverPrint, null, null, para);
                    }
                }
            }
            #endregion

            #region 打印

            //厨打
            if (clonedetaillist.Where(p => p.hangflag != 1) != null)
            {
                if (clonedetaillist.Where(p => p.hangflag != 1 && p.id == 0).Count() > 0)
                {
                    foreach (var item in clonedetaillist.Where(p => p.hangflag != 1 && p.id == 0))
                    {
                        object[] para = { clonetable.tmp, item };

                        zrJqMIuq6Y.PrintAllTicketInfo((int)EnumPosPrint.Kitchen, null, null, para);
                    }
                }
            }

            #endregion

            kt2vhARL4n.Add(qehqq71UYr.NewLog(EnumOrderLogType.TableOrder, clonetable.tmp, clonedetaillist));

            //无论是否开台都需要上传日志
            UpSaleOrderBusiness.UpOrderLog(kt2vhARL4n);

            return clonedetaillist;
        }

        /// <summary>
        /// 保存当前明细，并重新定位当前商品
        /// </summary>
        /// <returns></returns>
        private int SaveDetailList()
        {
            Log4NetService.NotesToFile("保存明细 主单：" + CurrentTable.name);

            // Only the id is kept because CurrentDetail is looked up again by id after KvqszyNnvx
            // runs. With no selection, or a new line with id 0, currentid stays 0 and nothing is
            // reselected.
            int currentid = 0;
            if (CurrentDetail != null)
            {
                currentid = CurrentDetail.id;
            }

            //判断沽清商品
            if (!PosManageHelper.CheckProductWarn(DetailList.Where(p => p.hangflag != 1 && p.id == 0).ToList()).Success)
            {
                return -1;
            }

            // Unlike ActionOrder, this saves CurrentTable and DetailList themselves rather than
            // clones, with no printing and no seqno renumbering.
            BusinessResult dbresult = HFZqhjHIbm.upSaleMasterTmp(CurrentTable, DetailList);
            if (!dbresult.Success)
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show(dbresult.Message, (int)MessageType.MT_NORMAL, "");
                return -1;
            }

            UpSaleOrderBusiness.UpOrderLog(kt2vhARL4n);

            KvqszyNnvx();

            if (currentid > 0)
            {
                // If no line in DetailList still has this id, CurrentDetail becomes null.
                CurrentDetail = DetailList.ToList().FirstOrDefault(p => p.id == currentid);
            }

            // Returns 1 on success and -1 when the sold-out check or the save fails.
            return 1;
        }

        /// <summary>
        /// 检测当次操作是否下单
        /// </summary>
        /// <returns></returns>
        private bool checkHaveOpration()
        {
            // True when at least one line has id 0, meaning it has not yet been ordered.
            if (DetailList.Any(p => p.id ==0))
            {
                return true;
            }
            return false;
        }

        #endregion

    }
}
