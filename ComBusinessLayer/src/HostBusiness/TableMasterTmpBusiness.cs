/*
 * Coordinates table-session changes for the terminal. Each write first calls the local
 * SaleMasterTmpBusiness store and returns its result unchanged on failure. It then refreshes the
 * shared sync time through HostCommBusiness.UpdateSyncTime and, when
 * CommBusiness.systemParam.IsOnline is set, repeats the change on ApiSaleMasterTmpBusiness,
 * usually in a fire-and-forget Task.Run whose result is never checked, so success reflects only
 * the local write. Saving dishes and union orders also split the detail lines into urge, hang,
 * call and remaining groups, logging or printing each group and resetting per-line print flags as
 * they go.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ComBusinessLayer.HostBusiness
{
    /// <summary>
    /// Implements ITableMasterTmpBusiness and keeps no state beyond the collaborator instances
    /// below, so every call works only on the DTOs it is given plus the static CommBusiness and
    /// HostCommBusiness settings.
    /// </summary>
    public class TableMasterTmpBusiness : ITableMasterTmpBusiness
    {
        /// <summary>
        /// Each instance builds its own collaborators when it is constructed; the Api-prefixed
        /// objects send changes to the cloud service, while the others work on local data, print
        /// templates and print logs.
        /// </summary>
        IApiSaleMasterTmpBusiness apiSaleMasterTmpBusiness = new ApiSaleMasterTmpBusiness();
        ISaleMasterTmpBusiness saleMasterTmpBusiness = new SaleMasterTmpBusiness();
        IPrintService printService = new PrintService();
        IPrnModelBusiness prnModelBusiness = new PrnModelBusiness();
        ITableDetailTmpBusiness tableDetailTmpBusiness = new TableDetailTmpBusiness();
        ISaleDetailTmpBusiness saleDetailTmpBusiness = new SaleDetailTmpBusiness();
        IApiPrintBusiness apiPrintBusiness = new ApiPrintBusiness();
        /// <summary>
        /// 获取pos端当前时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetSyncDateTime()
        {
            // Returns the shared sync time kept by HostCommBusiness, the same value that every
            // successful write below refreshes through UpdateSyncTime.
            return HostCommBusiness.GetSyncTime();
        }

        /// <summary>
        /// 功能说明：获取餐桌信息列表
        /// </summary>
        /// <returns>获取餐桌信息列表</returns>
        public BusinessResult GetMasterTableList(string areaid, string code, int pagesize, int page, string tablestatus = "99", int pagetype = 0)
        {
            // Pure pass-through to the local store; tablestatus defaults to "99" and pagetype to
            // 0, and both are handed on unchanged.
            return saleMasterTmpBusiness.GetMasterTableList(areaid, code, pagesize, page, tablestatus, pagetype);
        }

        /// <summary>
        /// 桌号锁定状态
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        public BusinessResult GetLockStatus(tableMasterTmpDto tableMaster)
        {
            // Starts at 0, so a sale id with no local sale master reports 0 instead of failing.
            int lockflag = 0;
            // Looks the sale master up by tableMaster.tmp.saleid, so the caller must have set tmp.
            var saleMater = saleMasterTmpBusiness.GetSaleMasterTmpDto(tableMaster.tmp.saleid);

            if (saleMater != null)
            {
                lockflag = saleMater.lockflag;
            }

            // Always succeeds; the lock flag is returned in Data as an int.
            var reslt = new BusinessResult(true, "", lockflag);
            return reslt;
        }

        /// <summary>
        ///  功能说明：对餐桌进行锁定-下单加菜
        /// </summary> 
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        public BusinessResult TableLock(tableMasterTmpDto tableMaster, int flag)
        {
            // The local lock or unlock runs first; if it fails, neither the sync time nor the
            // cloud is touched.
            var result= saleMasterTmpBusiness.TableLock(tableMaster, flag,false);
            if (!result.Success)
            {
                return result;
            }

            // The sync time is refreshed only after a successful local change, which keeps
            // GetSyncDateTime in step with the stored data.
            HostCommBusiness.UpdateSyncTime();
            #region WebApi接口
            if (CommBusiness.systemParam.IsOnline)
            {
                // The cloud call runs in the background and its result is dropped, so this method
                // reports success even when the upload fails.
                Task.Run(() =>
                {
                    // Any flag other than EnumTableLock.加锁, including an unexpected value, is sent
                    // to the cloud as TableUnLock.
                    if (flag == (int)EnumTableLock.加锁)
                    {
                        apiSaleMasterTmpBusiness.TableLock(tableMaster, false);
                    }
                    else
                    { //解锁
                        apiSaleMasterTmpBusiness.TableUnLock(tableMaster, false);
                    }

                });
            }
            #endregion
            return new BusinessResult(true, "");
        }

        /// <summary>
        /// 全量-开台
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        public BusinessResult TableOpeFull(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            // TableOpenPreCheck gates the open, and its failure result is returned unchanged
            // before anything is written.
            var result1 = saleMasterTmpBusiness.TableOpenPreCheck(tableMaster);
            if (!result1.Success)
            {
                return result1;
            }

            return TableOpen(tableMaster);
        }

        /// <summary>
        /// 自动增量时开台
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        BusinessResult TableOpen(tableMasterTmpDto tableMaster)
        {
            var result = saleMasterTmpBusiness.TableOpen(tableMaster, false);
            if (!result.Success)
            {
                return result;
            }

            // result.Data is cast directly to t_sale_master_tmpDto, so the local store must return
            // that type on success; the same object comes back to the caller in Data.
            t_sale_master_tmpDto tmp = (t_sale_master_tmpDto)result.Data;

            HostCommBusiness.UpdateSyncTime();
            #region WebApi接口
            if (CommBusiness.systemParam.IsOnline)
            {
                Task.Run(() =>
                {
                    // The cloud open receives the caller's own tableMaster instance and runs at
                    // the same time as the caller's further use of it.
                    apiSaleMasterTmpBusiness.TableOpen(tableMaster, false);
                });
            }
            #endregion
            return new BusinessResult(true, "", tmp);
        }
  
        /// <summary>
        /// POS点餐时，全量-下单加菜
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        public BusinessResult TableOpeFullOrderDishes(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, EnumTableStatus tablestatus, bool isasync = true)
        {
            // Unlike TableOpeFull, no pre-check runs here; the table is opened and its dishes are
            // saved in one call.
            var result = saleMasterTmpBusiness.TableOpen(tableMaster, false);
            if (!result.Success)
            {
                return result;
            }

            // The requested status is written onto tmp after the open and before the save, so both
            // the local save and the later upload see it.
            tableMaster.tmp.tablestatus = tablestatus;
            HostCommBusiness.UpdateSyncTime();
            // Dishes are saved locally before any cloud call; if this save fails, the method
            // returns with the table already opened locally.
            var result1 = saleMasterTmpBusiness.upSaleMasterTmp(tableMaster, detailList, false);
            if (!result1.Success)
            {
                return result1;
            }

            #region WebApi接口
            if (CommBusiness.systemParam.IsOnline)
            {
                // A deep clone goes to the cloud open so that anything that call changes on its
                // argument cannot reach the tableMaster used by the dish upload below.
                var baseTableMaster = tableMaster.DeepClone();
                // This cloud open runs synchronously because the dish upload is only attempted
                // after it succeeds.
                var result2 = apiSaleMasterTmpBusiness.TableOpen(baseTableMaster, false);
                if (!result2.Success)
                {
                    // A failed cloud open still returns success, since the local open and save are
                    // already done; only the cloud dish upload is skipped.
                    return new BusinessResult(true, "");
                }
                HostCommBusiness.UpdateSyncTime();
                // IsOnline is read again after the synchronous cloud call, just before uploading.
                if (CommBusiness.systemParam.IsOnline)
                {
                    // With isasync true (the default) the upload runs in the background; with
                    // false the call blocks until the upload returns, and its result is still not
                    // checked.
                    if (isasync)
                    {
                        Task.Run(() =>
                        {
                            apiSaleMasterTmpBusiness.UploadSaleMasterTmp(tableMaster, detailList, false);
                        });
                    }
                    else
                    {
                        apiSaleMasterTmpBusiness.UploadSaleMasterTmp(tableMaster, detailList, false);
                    }
                }
            }
            #endregion
            return new BusinessResult(true, "");
        }

        /// <summary>
        /// 临时打印
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        public BusinessResult KuiCanPrintTmp(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool showloading = true)
        {
            // Only writes a print log for the given lines, with true as the third argument. ToList
            // passes a new list holding the same detail objects, and nothing is saved or uploaded.
            printService.SavePrintLog(tableMaster, detailList.ToList(), true);
            return new BusinessResult(true, "");
        }

        /// <summary>
        ///加菜 减菜 退菜 赠菜
        ///0、参数传入 菜尾表和对应的菜头
        ///1、更新菜头
        ///2、 更新  菜尾表
        ///3、 打印
        /// </summary>
        public BusinessResult upSaleMasterTmp(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool showloading = true)
        {
            // Validation comes before any change: a missing tmp, or a sale id with no local sale
            // master, fails with a message and a log line.
            if (tableMaster.tmp == null)
            {
                Log4NetService.NotesToFile("桌台头表为null 重新刷新数据");
                return new BusinessResult(false, "桌台头表为null 重新刷新数据");
            }

            var baseSaleMaster = saleMasterTmpBusiness.GetSaleMasterTmpDto(tableMaster.tmp.saleid);
            if (baseSaleMaster == null)
            {
                Log4NetService.NotesToFile("桌台" + tableMaster.tmp.saleid + "信息不存在");
                return new BusinessResult(false, "本地不存在销售单");
            }

            // Saving always releases the lock and sets upflag to EnumYesOrNo.不上传 on the DTO before
            // it is stored and uploaded.
            tableMaster.tmp.lockflag = (int)EnumTableLock.解锁;
            tableMaster.tmp.upflag = (int)EnumYesOrNo.不上传;

            //如果状态为1，代表之前的餐桌状态为预留，并且正在点餐的状态（存在点餐的菜）改为餐台为用餐中的状态。
            if (tableMaster.tmp.tablestatus == EnumTableStatus.ToBeOrder && detailList.Count > 0)
            {
                // Example: a table in 预留 saved with two detail lines becomes 点菜中, while an empty
                // list leaves it in 预留.
                tableMaster.tmp.tablestatus = EnumTableStatus.ToBePay;
            }

            //如果状态为2，则代表该桌是点餐中的状态，如果之前的状态是结束后点菜的状态
            //将餐台状态改为结束后点菜的状态
            else if (tableMaster.tmp.tablestatus == EnumTableStatus.ToBePay && baseSaleMaster.tablestatus == EnumTableStatus.PrePaid)
            {
                // When the caller sends 点菜中 but the stored sale master is 结束后点餐, the stored status
                // is kept, so adding dishes after finishing does not move the table back to 点菜中.
                tableMaster.tmp.tablestatus = EnumTableStatus.PrePaid;
            }

            // The table is marked hung if at least one line is hung and not yet called. For
            // example, one line with hangflag 是 and callflag 否 gives 是, while a hung line that is
            // already called gives 否.
            tableMaster.tmp.hangflag = detailList.Any(c => c.hangflag == (int)The_BOOLEAN.是 && c.callflag != (int)The_BOOLEAN.是) ? (int)The_BOOLEAN.是 : (int)The_BOOLEAN.否;
            tableMaster.tmp.updatetime = CommBusiness.GetNowMilliSecond();

            // Local save of the master and its lines; a failure here returns before the sync time,
            // the upload or any printing.
            var result = saleMasterTmpBusiness.upSaleMasterTmp(tableMaster, detailList,false);
            if (!result.Success)
            {
                return result;
            }

            HostCommBusiness.UpdateSyncTime();
            #region WebApi接口
            if (CommBusiness.systemParam.IsOnline)
            {
                // The background upload works on copies taken here, so the printing below cannot
                // change what it sends.
                var upTableMaster = tableMaster.DeepClone();
                var upDetailList = detailList.DeepClone();
                Task.Run(() =>
                {
                    apiSaleMasterTmpBusiness.UploadSaleMasterTmp(upTableMaster, upDetailList, false);
                });
            }

            #endregion

            // The catch logs printing errors, so a successful save always returns
            // success; exceptions thrown inside the Task.Run branch never reach this catch.
            try
            {
                // Lines on bill types 外卖退菜单 and 外卖退全单 are printed on a background task by the
                // rules that follow; every other bill type takes the on-thread path in the else
                // branch.
                if (tableMaster.tmp.lastbilltype == (int)EnumLastBillType.外卖退菜单
                   || tableMaster.tmp.lastbilltype == (int)EnumLastBillType.外卖退全单)
                {
                    Task.Run(() =>
                    {
                            // CommBusiness.ReturnDishPrintFlag is shared state, set before this
                            // task's print calls run.
                            CommBusiness.ReturnDishPrintFlag = "-退菜小票_退后";
                            SeviceLayer.Log4NetService.NotesToFile("订单退菜打印" + tableMaster.tmp.printkdflag.ToString());

                            //会员卷打印
                            if (CommBusiness.systemParam.StoreInfo.miniverflag == (int)EnumSettingMiniverflag.前厅后厨双打
                                   && !string.IsNullOrWhiteSpace(tableMaster.tmp.tableid)
                                   && tableMaster.tmp.tableid != "-999" && tableMaster.tmp.tableid != "999"
                                   && tableMaster.tmp.printkdflag == 1)
                            {
                                // The voucher ticket prints only when the store setting is 前厅后厨双打,
                                // the table id is not blank and is neither "-999" nor "999", and
                                // tmp.printkdflag is 1.
                                SeviceLayer.Log4NetService.NotesToFile("开始执行产品需求-会员卷打印");
                                // ToList never returns null, so only the Count test below chooses
                                // between printing and logging; a line qualifies when id is 0, qty
                                // is not negative and opertype is not 2.
                                if (detailList.Where(c => c.id == 0 && c.qty >= 0 && c.opertype != 2).ToList() != null)
                                {
                                    if (detailList.Where(c => c.id == 0 && c.qty >= 0 && c.opertype != 2).ToList().Count > 0)
                                    {
                                        // The voucher data is an object array holding the sale
                                        // master and the qualifying lines; the other arguments are
                                        // null and 0.
                                        prnModelBusiness.PrintAllTicketInfo(null, (int)EnumPrintModel.会员卷,
                                            null,
                                            null,
                                            new object[] { tableMaster.tmp, detailList.Where(c => c.id == 0 && c.qty >= 0 && c.opertype != 2).ToList() }, 0);
                                    }
                                    else
                                    {
                                        SeviceLayer.Log4NetService.NotesToFile("产品需求的菜品等于0");
                                    }
                                }
                            }

                            // The ticket groups below print only when tmp.printcpdflag is 1.
                            if (tableMaster.tmp.printcpdflag == 1)
                            {
                                //ps:打印，记录打印日志
                                SeviceLayer.Log4NetService.NotesToFile("开始执行菜品单的最新打印数据");
                                List<t_sale_detail_tmpDto> detailList4 = new List<t_sale_detail_tmpDto>();
                                // The threshold is one below GetMaxSeqNo's result: if it returns
                                // 5, lines with seq 4 or above take part in the urge and call
                                // groups, and earlier rounds are left out.
                                int _sunitflag = this.saleDetailTmpBusiness.GetMaxSeqNo(detailList) - 1;
                                // Urge group: urged lines whose hasurgeflag is still 99 and whose
                                // seq is within the threshold.
                                detailList4.AddRange(detailList.FindAll(c => c.urgeflag == (int)The_BOOLEAN.是 && c.hasurgeflag == 99 && c.seq >= _sunitflag));
                                if (detailList4.Count > 0)
                                {
                                    // Print flags are updated with 2 before logging, and each
                                    // line's hasurgeflag is then set to 否, so a later save of the
                                    // same objects no longer matches the 99 test.
                                    prnModelBusiness.UpdateDetailPrnFlag(detailList4, 2);
                                    // The print log receives a deep clone, while the flag reset
                                    // below changes the caller's own line objects.
                                    var _tableMaster4 = tableMaster.DeepClone();
                                    printService.SavePrintLog(_tableMaster4, detailList4, false);
                                    foreach (var detail in detailList4)
                                    {
                                        detail.hasurgeflag = (int)The_BOOLEAN.否;
                                    }
                                    System.Threading.Thread.Sleep(50);
                                }

                                List<t_sale_detail_tmpDto> detailList2 = new List<t_sale_detail_tmpDto>();
                                // Hang group: hung lines with id 0, logged without any flag
                                // update.
                                detailList2.AddRange(detailList.FindAll(c => c.hangflag == (int)The_BOOLEAN.是 && c.id == 0));
                                if (detailList2.Count > 0)
                                {
                                    var _tableMaster = tableMaster.DeepClone();
                                    printService.SavePrintLog(_tableMaster, detailList2, false);
                                }

                                //修改呼叫打印标识为已打

                                System.Threading.Thread.Sleep(50);
                                List<t_sale_detail_tmpDto> detailList3 = new List<t_sale_detail_tmpDto>();
                                // Call group: called, not urged, qty above 0, subqty below 1, not
                                // last-called, hascallflag still 99, and seq within the threshold.
                                // For example, a line with callflag 是, qty 1, subqty 0 and seq 5
                                // qualifies against a threshold of 4.
                                detailList3.AddRange(detailList.FindAll(c =>
                                    (c.callflag == (int)The_BOOLEAN.是 && c.urgeflag != (int)The_BOOLEAN.是 && c.qty > 0 && c.subqty < 1
                                    && c.lastcallflag != (int)The_BOOLEAN.是 && c.hascallflag == 99 && c.seq >= _sunitflag)));
                                if (detailList3.Count > 0)
                                {
                                    prnModelBusiness.UpdateDetailPrnFlag(detailList3, 2);

                                    var _tableMaster = tableMaster.DeepClone();
                                    printService.SavePrintLog(_tableMaster, detailList3, false);

                                    foreach (var detail in detailList3)
                                    {
                                        detail.hascallflag = (int)The_BOOLEAN.否;
                                    }
                                }

                                System.Threading.Thread.Sleep(50);
                                // Remaining group: every id-0 line that is not hung, logged
                                // against tableMaster itself rather than a clone, so hung lines
                                // never reach this log.
                                printService.SavePrintLog(tableMaster, detailList.Where(c => c.id == 0 && c.hangflag != (int)The_BOOLEAN.是).ToList(), false);

                                //标签打印
                                if (detailList.Where(c => c.labelflag == 1 && c.id == 0 && c.productid != Constants.packproductid && c.productid != Constants.psproductid).FirstOrDefault() != null)
                                {
                                    // Labels print for id-0 lines with labelflag 1, leaving out
                                    // Constants.packproductid and Constants.psproductid; the outer
                                    // FirstOrDefault test and this Count test select the same
                                    // lines.
                                    if (detailList.Where(c => c.labelflag == 1 && c.id == 0 && c.productid != Constants.packproductid && c.productid != Constants.psproductid).Count() > 0)
                                    {
                                        prnModelBusiness.PrintLabelInfo(tableMaster.tmp, detailList.Where(c => c.labelflag == 1 && c.id == 0 && c.productid != Constants.packproductid && c.productid != Constants.psproductid).ToList());
                                    }
                                }
                            }
                    });
                }
                else
                {
                    // On-thread path: the same groups are logged synchronously on the caller's
                    // thread with true as the third argument, but with no seq threshold and no
                    // voucher or label printing.
                    SeviceLayer.Log4NetService.NotesToFile("下单打印，单据类型：" + tableMaster.billtype.ToString());

                    List<t_sale_detail_tmpDto> tmplist = new List<t_sale_detail_tmpDto>();
                    // Every urged line with hasurgeflag 99 qualifies here, whatever its seq.
                    tmplist.AddRange(detailList.FindAll(c => (c.urgeflag == (int)The_BOOLEAN.是 && c.hasurgeflag == 99)));
                    if (tmplist.Count > 0)
                    {
                        //打印，记录打印日志
                        prnModelBusiness.UpdateDetailPrnFlag(tmplist, 2);
                        //日志
                        var tableMaster1 = tableMaster.DeepClone();
                        printService.SavePrintLog(tableMaster1, tmplist, true);
                        foreach (var detail in tmplist)
                        {
                            detail.hasurgeflag = (int)The_BOOLEAN.否;
                        }
                        // A 50 ms pause follows each print step, blocking the caller.
                        System.Threading.Thread.Sleep(50);
                    }

                    List<t_sale_detail_tmpDto> detailList1 = new List<t_sale_detail_tmpDto>();
                    detailList1.AddRange(detailList.FindAll(c => c.hangflag == (int)The_BOOLEAN.是 && c.id == 0));
                    if (detailList1.Count > 0)
                    {
                        //打印，记录打印日志
                        var tableMaster1 = tableMaster.DeepClone();
                        printService.SavePrintLog(tableMaster1, detailList1, true);
                    }
                    System.Threading.Thread.Sleep(50);
                    //修改呼叫打印标识为已打
                    List<t_sale_detail_tmpDto> detailList2 = new List<t_sale_detail_tmpDto>();
                    // Call group without the not-urged test or the seq threshold used in the
                    // background branch.
                    detailList2.AddRange(detailList.FindAll(c => c.callflag == (int)The_BOOLEAN.是 && c.qty > 0 && c.subqty < 1 && c.lastcallflag != (int)The_BOOLEAN.是 && c.hascallflag == 99));
                    if (detailList2.Count > 0)
                    {
                        //打印，记录打印日志
                        prnModelBusiness.UpdateDetailPrnFlag(detailList2, 2);
                        //日志
                        var tableMaster1 = tableMaster.DeepClone();
                        printService.SavePrintLog(tableMaster1, detailList2, true);
                        foreach (var detail in detailList2)
                        {
                            detail.hascallflag = (int)The_BOOLEAN.否;
                        }
                    }
                    System.Threading.Thread.Sleep(50);

                    //打印，记录打印日志
                    printService.SavePrintLog(tableMaster, detailList.Where(c => c.id == 0 && c.hangflag != (int)The_BOOLEAN.是).ToList(), true);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("下单打印失败" + ex.Message);
            }
            // Reached once the local save has succeeded, whatever happened to the cloud upload or
            // the printing.
            return new BusinessResult(true, "");
        }

        /// <summary>
        /// 餐桌清理
        ///0、后台数据处理（头表删除，菜尾表删除，操作表日志生成，）
        ///1、判断订单状态
        ///2、服务器数据处理
        /// </summary>
        public BusinessResult TableClear(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            // The local clear runs first; on failure there is no sync-time change and no cloud
            // call.
            var result = saleMasterTmpBusiness.TableClear(tableMaster,false);
            if (!result.Success)
            {
                return result;
            }

            HostCommBusiness.UpdateSyncTime();
            #region WebApi接口
            if (CommBusiness.systemParam.IsOnline)
            {
                Task.Run(() =>
                {
                    apiSaleMasterTmpBusiness.TableClear(tableMaster, false);
                });
            }

            #endregion
            return new BusinessResult(true, "");
        }

        /// <summary>
        /// 撤台
        ///0、后台数据处理（头表删除，菜尾表删除，操作表日志生成）
        ///1、操作数据处理
        ///2、服务器数据处理 
        /// </summary>
        public BusinessResult TableCancel(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            // Cancelling runs the same local TableClear as TableClear; only the cloud call
            // differs, going to TableCancel.
            var result = saleMasterTmpBusiness.TableClear(tableMaster,false);
            if (!result.Success)
            {
                return result;
            }

            HostCommBusiness.UpdateSyncTime();
            #region WebApi接口
            if (CommBusiness.systemParam.IsOnline)
            {
                Task.Run(() =>
                {
                    apiSaleMasterTmpBusiness.TableCancel(tableMaster, false);
                });
            }

            #endregion
            return new BusinessResult(true, "");
        }

        /// <summary>
        /// 功能说明：更新菜头数据
        /// </summary>
        /// <param name="masterTmpDto">菜头表的dto</param>
        /// <param name="inTableDto">转入后餐台的dto</param>
        /// <returns></returns>
        public BusinessResult updateSaleMasterTmp(tableMasterTmpDto masterTmpDto, tableMasterTmpDto inTableDto = null)
        {
            // Both the local and the cloud update receive null as the second argument, so this
            // path updates a single sale master; TableChange below is the one that passes an
            // incoming table.
            var result = saleMasterTmpBusiness.updateSaleMasterTmp(masterTmpDto, null,false);
            if (!result.Success)
            {
                return result;
            }

            HostCommBusiness.UpdateSyncTime();
            #region WebApi接口
            if (CommBusiness.systemParam.IsOnline)
            {
                Task.Run(() =>
                {
                    apiSaleMasterTmpBusiness.updateSaleMasterTmp(masterTmpDto, null, false);
                });
            }
            #endregion
            return new BusinessResult(true, "");
        }

        /// <summary>
        /// 功能说明：转台
        /// </summary>
        /// <param name="outTable">之前餐桌的dto</param>
        /// <param name="inTable">移动后餐桌的dto</param>
        /// <returns></returns>
        public BusinessResult TableChange(tableMasterTmpDto outTable, tableMasterTmpDto inTable)
        {
            // A transfer uses the same local updateSaleMasterTmp as above, with inTable as the
            // second argument; the cloud side is informed through TableChange.
            var result = saleMasterTmpBusiness.updateSaleMasterTmp(outTable, inTable,false);//开始执行业务逻辑
            if (!result.Success)
            {
                return result;
            }

            HostCommBusiness.UpdateSyncTime();
            #region WebApi接口
            if (CommBusiness.systemParam.IsOnline)
            {
                Task.Run(() =>
                {
                    apiSaleMasterTmpBusiness.TableChange(outTable, inTable, false);
                });
            }
            #endregion
            return new BusinessResult(true, "");
        }

        /// <summary>
        /// 功能说明：客户点完餐后，告诉服务员准备清台
        /// </summary>
        /// <param name="tableMaster">之前餐桌的dto</param>
        /// <returns></returns>
        public BusinessResult TableToBeClear(tableMasterTmpDto tableMaster)
        {
            // The local status change takes no showloading argument, and its failure is returned
            // before the sync time or the upload.
            var result = saleMasterTmpBusiness.TableToBeClear(tableMaster);//开始执行业务逻辑
            if (!result.Success)
            {
                return result;
            }

            HostCommBusiness.UpdateSyncTime();
            #region WebApi接口
            if (CommBusiness.systemParam.IsOnline)
            {
                Task.Run(() =>
                {
                    apiSaleMasterTmpBusiness.TableToBeClear(tableMaster, false);
                });
            }

            #endregion
            return new BusinessResult(true, "");
        }


        /// <summary>
        /// 功能说明：客户点完餐后，修改餐台状态为待付款，请去收银台结算
        /// </summary>
        /// <returns></returns>
        public BusinessResult TableToBePrePaid(tableMasterTmpDto tableMaster)
        {
            // Same flow as TableToBeClear: local status change, then the sync time, then a
            // background cloud call.
            var result = saleMasterTmpBusiness.TableToBePrePaid(tableMaster);//开始执行业务逻辑
            if (!result.Success)
            {
                return result;
            }

            HostCommBusiness.UpdateSyncTime();
            #region WebApi接口
            if (CommBusiness.systemParam.IsOnline)
            {
                Task.Run(() =>
                {
                    apiSaleMasterTmpBusiness.TableToBePrePaid(tableMaster, false);
                });
            }

            #endregion
            return new BusinessResult(true, "");
        }


        /// <summary>
        /// 联台(吧台专用接口)
        /// </summary>
        /// <param name="dicList"></param>
        /// <returns></returns>
        public BusinessResult upUnionSaleMasterTmp(List<Dictionary<object, object>> dicList, List<t_sale_detail_tmpDto> detailList = null, List<UpUnionPrnDto> prnDataTmpDtolist = null)
        {
            // dicList goes to the local union first; only that failure stops the method, and
            // nothing in the printing below can undo the union.
            var result = saleMasterTmpBusiness.upUnionSaleMasterTmp(dicList);
            if (!result.Success)
            {
                return result;
            }

            HostCommBusiness.UpdateSyncTime();
            #region WebApi接口
            if (CommBusiness.systemParam.IsOnline)
            {
                Task.Run(() =>
                {
                    apiSaleMasterTmpBusiness.upUnionSaleMasterTmp(dicList, false);
                });

            }
            #endregion
            //售卖机出茶联动打小票
            try
            {
                //打印
                var _details = new List<t_sale_detail_tmpDto>();
                // Each line is deep-cloned so that the scaling below changes copies and never the
                // caller's detailList.
                if (detailList != null && detailList.Count() > 0)
                {
                    foreach (var item in detailList)
                    {
                        _details.Add(item.DeepClone());
                    }
                }
                // Printing runs only when both prnDataTmpDtolist and detailList are non-empty.
                if (prnDataTmpDtolist != null && prnDataTmpDtolist.Count() > 0 && _details != null && _details.Count() > 0)
                {
                    if (_details != null && _details.Count() > 0)
                    {
                        // Amounts scale by the number of entries in prnDataTmpDtolist: with 3
                        // entries, a line with qty 2 and ramt 10 becomes qty 6 and ramt 30.
                        int _unitcount = prnDataTmpDtolist.Count();
                        foreach (var item in _details)
                        {
                            item.qty = _unitcount * item.qty;
                            item.rramt = _unitcount * item.rramt;
                            item.ramt = _unitcount * item.ramt;
                            item.roundamt = _unitcount * item.roundamt;
                        }
                    }
                    var newDto = new UpUnionPrnDto();
                    // The printed master and lines come from the first entry only; they are
                    // deep-cloned and then scaled by the same count.
                    newDto.PrnMaster = prnDataTmpDtolist[0].PrnMaster.DeepClone();
                    newDto.PrndetailList = new List<t_sale_detail_tmpDto>();
                    newDto.PrndetailList = prnDataTmpDtolist[0].PrndetailList.DeepClone();
                    string tnames = "";
                    string tcodes = "";
                    // Names and codes of all entries are joined with a trailing separator: tables
                    // named A and B with codes 01 and 02 give "A," then "A,B," and "01_02_".
                    foreach (var item in prnDataTmpDtolist)
                    {
                        tnames += item.PrnMaster.name + ",";
                        tcodes += item.PrnMaster.code + "_";
                    }
                    if (newDto.PrndetailList != null && newDto.PrndetailList.Count() > 0)
                    {
                        int _unitcount = prnDataTmpDtolist.Count();
                        foreach (var item in newDto.PrndetailList)
                        {
                            item.qty = _unitcount * item.qty;
                            item.rramt = _unitcount * item.rramt;
                            item.ramt = _unitcount * item.ramt;
                            item.roundamt = _unitcount * item.roundamt;
                        }
                    }
                    // A null master ends the method with failure and an empty message, even though
                    // the local union and the cloud upload have already started.
                    if (newDto.PrnMaster == null)
                    {
                        Log4NetService.NotesToFile("联台获取餐桌详情为空");
                        return new BusinessResult(false, "");
                    }
                    else
                    {
                        int _unitcount = prnDataTmpDtolist.Count();
                        // The master totals addamt, roundamt, payment and amt are multiplied by
                        // the entry count, so 2 entries turn an amt of 25 into 50.
                        newDto.PrnMaster.tmp.addamt = _unitcount * newDto.PrnMaster.tmp.addamt;
                        newDto.PrnMaster.tmp.roundamt = _unitcount * newDto.PrnMaster.tmp.roundamt;
                        newDto.PrnMaster.tmp.payment = _unitcount * newDto.PrnMaster.tmp.payment;
                        newDto.PrnMaster.tmp.amt = _unitcount * newDto.PrnMaster.tmp.amt;
                        newDto.PrnMaster.tmp.tablename = tnames;
                        newDto.PrnMaster.tmp.tablecode = tcodes;
                        // tableMaster here is the combined, scaled clone, not any DTO the caller
                        // passed in.
                        var tableMaster = newDto.PrnMaster;
                        //下单后打印点单菜品制作单，方便后厨做菜
                        try
                        {
                            // The same urge, hang, call and remaining groups as the on-thread path
                            // of upSaleMasterTmp, applied to the scaled copies in _details with
                            // true as the third argument.
                            List<t_sale_detail_tmpDto> detailList1 = new List<t_sale_detail_tmpDto>();
                            detailList1.AddRange(_details.FindAll(c => c.urgeflag == (int)The_BOOLEAN.是 && c.hasurgeflag == 99));
                            if (detailList1.Count > 0)
                            {
                                prnModelBusiness.UpdateDetailPrnFlag(detailList1, 2);
                                var _tableMaster1 = tableMaster.DeepClone();
                                printService.SavePrintLog(_tableMaster1, detailList1, true);
                                foreach (var detail in detailList1)
                                {
                                    detail.hasurgeflag = (int)The_BOOLEAN.否;
                                }
                                System.Threading.Thread.Sleep(50);
                            }

                            List<t_sale_detail_tmpDto> hangList = new List<t_sale_detail_tmpDto>();
                            hangList.AddRange(_details.FindAll(c => c.hangflag == (int)The_BOOLEAN.是 && c.id == 0));
                            if (hangList.Count > 0)
                            {
                                var _tableMaster1 = tableMaster.DeepClone();
                                printService.SavePrintLog(_tableMaster1, hangList, true);
                            }
                            System.Threading.Thread.Sleep(50);

                            //修改呼叫打印标识为已打
                            List<t_sale_detail_tmpDto> detailList2 = new List<t_sale_detail_tmpDto>();
                            detailList2.AddRange(_details.FindAll(c => (c.callflag == (int)The_BOOLEAN.是 && c.qty > 0 && c.subqty < 1
                                 && c.lastcallflag != (int)The_BOOLEAN.是 && c.hascallflag == 99)));
                            if (detailList2.Count > 0)
                            {
                                prnModelBusiness.UpdateDetailPrnFlag(detailList2, 2);
                                var _tableMaster1 = tableMaster.DeepClone();
                                printService.SavePrintLog(_tableMaster1, detailList2, true);

                                foreach (var detail in detailList2)
                                {
                                    detail.hascallflag = (int)The_BOOLEAN.否;
                                }
                            }
                            System.Threading.Thread.Sleep(50);
                            printService.SavePrintLog(tableMaster, _details.Where(c => c.id == 0 && c.hangflag != (int)The_BOOLEAN.是).ToList(), true);
                        }
                        catch { }

                        // Voucher and label printing run in the background from
                        // newDto.PrndetailList, the first entry's scaled lines, rather than from
                        // _details. The voucher rule matches upSaleMasterTmp except that
                        // printkdflag is not checked and null master or line lists are skipped.
                        Task.Run(() =>
                        {
                            if (CommBusiness.systemParam.StoreInfo.miniverflag == (int)EnumSettingMiniverflag.前厅后厨双打
                                       && !string.IsNullOrWhiteSpace(tableMaster.tmp.tableid)
                                       && tableMaster.tmp.tableid != "-999" && tableMaster.tmp.tableid != "999"
                                       && newDto.PrnMaster != null && newDto.PrndetailList != null)
                            {

                                if (newDto.PrndetailList.Where(c => c.id == 0 && c.qty >= 0 && c.opertype != 2).Count() > 0)
                                {
                                    prnModelBusiness.PrintAllTicketInfo(null, (int)EnumPrintModel.会员卷,
                                            null,
                                            null,
                                            new object[] { newDto.PrnMaster.tmp, newDto.PrndetailList.Where(c => c.id == 0 && c.qty >= 0 && c.opertype != 2).ToList() }, 0);
                                }
                            }
                            //标签打印
                            if (newDto.PrnMaster != null && newDto.PrndetailList != null)
                            {
                                if (newDto.PrndetailList.Where(c => c.id == 0 && c.labelflag == 1 && c.productid != Constants.packproductid && c.productid != Constants.psproductid).ToList().Count() > 0)
                                {
                                    prnModelBusiness.PrintLabelInfo(newDto.PrnMaster.tmp, newDto.PrndetailList.Where(c => c.id == 0 && c.labelflag == 1 && c.productid != Constants.packproductid && c.productid != Constants.psproductid).ToList());
                                }
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors outside the inner catch are logged with their message, and the method
                // still returns success.
                Log4NetService.NotesToFile("联台打印失败" + ex.Message);
            }


            return new BusinessResult(true, "");
        }

        /// <summary>
        /// 联台锁开台
        /// </summary>
        /// <returns></returns>
        public BusinessResult TableLockByUnion(tableMasterTmpDto tableMaster, int flag)
        {
            // Same flow as TableLock, except that the local change goes through TableLockByUnion;
            // the cloud receives the same TableLock or TableUnLock calls.
            var result = saleMasterTmpBusiness.TableLockByUnion(tableMaster, flag, false);
            if (!result.Success)
            {
                return result;
            }

            HostCommBusiness.UpdateSyncTime();
            #region WebApi接口
            if (CommBusiness.systemParam.IsOnline)
            {
                Task.Run(() =>
                {
                    if (flag == (int)EnumTableLock.加锁)
                    {
                        apiSaleMasterTmpBusiness.TableLock(tableMaster, false);
                    }
                    else
                    {//解锁
                        apiSaleMasterTmpBusiness.TableUnLock(tableMaster, false);
                    }
                });
            }
            #endregion
            return new BusinessResult(true, "");
        }

        /// <summary>
        /// 功能说明：取消联合 可联合的新餐桌列表
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetCanUniTables(string areaid, string code, int pagesize, int page, string tableid)
        {
            // Pass-through to the local store with the same paging and filter arguments.
            return saleMasterTmpBusiness.GetCanUniTables(areaid, code, pagesize, page, tableid);
        }

        /// <summary>
        /// 餐桌联合上传和取消联合上传
        /// </summary>
        /// <returns></returns>
        public BusinessResult TableUnion(string tableid, List<tableMasterTmpDto> unionList, List<tableMasterTmpDto> cancelList, bool showloading = true)
        {
            // Goes only to the cloud API, synchronously and with showloading passed on; the sync
            // time moves only on success, and the cloud result is returned as it is.
            var result = apiSaleMasterTmpBusiness.TableUnion(tableid, unionList, cancelList, showloading);
            if (result.Success)
            {
                HostCommBusiness.UpdateSyncTime();
            }
            return result;
        }

        /// <summary>
        ///  功能说明：打开餐厅掉桌的接口
        /// </summary>
        /// <returns></returns>
        public BusinessResult TableDaTai(tableMasterTmpDto table, bool showloading = true)
        {
            // Same cloud-only flow as TableUnion: a synchronous call, the sync time refreshed on
            // success, and the result returned unchanged.
            var result = apiSaleMasterTmpBusiness.TableDaTai(table, showloading);
            if (result.Success)
            {
                HostCommBusiness.UpdateSyncTime();
            }
            return result;
        }

        /// <summary>
        /// 获取餐桌区域、或者餐桌类型
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="spid"></param>
        /// <param name="ispage"></param>
        /// <param name="page"></param>
        /// <param name="pagesize"></param>
        /// <param name="stopflag"></param>
        /// <param name="name"></param>
        /// <param name="infototalflag"></param>
        /// <param name="field"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public BusinessResult QueryTableAreaList(int sid, int spid, int ispage, int page, int pagesize, int stopflag, string name, int infototalflag, string field, string type)
        {
            // Pass-through to the local store; every argument is handed on in the same order.
            return saleMasterTmpBusiness.QueryTableAreaList(sid, spid, ispage, page, pagesize, stopflag, name, infototalflag, field, type);
        }

        /// <summary>
        /// 获取可以加台的餐桌列表
        /// </summary>
        /// <param name="areaid"></param>
        /// <param name="code"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <param name="tableid"></param>
        /// <returns></returns>
        public BusinessResult GetCanAddTables(string areaid, string code, int pagesize, int page, string tableid)
        {
            return saleMasterTmpBusiness.GetCanAddTables(areaid, code, pagesize, page, tableid);
        }


        /// <summary>
        /// 功能说明：保存菜品菜头菜尾(已下单菜品，更改数量，赠菜)
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public BusinessResult SaveProduct(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool unionFlag = false, bool showloading = true)
        {
            // Local save only: no cloud upload starts here, although the sync time is refreshed on
            // success.
            var result = saleMasterTmpBusiness.SaveProduct(tableMaster, detailList, unionFlag, false);
            if (!result.Success)
            {
                return result;
            }

            HostCommBusiness.UpdateSyncTime();
            return new BusinessResult(true, "");
        }

        /// <summary>
        /// 修改订单信息
        /// </summary>
        /// <param name="tableDtos"></param>
        /// <returns></returns>
        public BusinessResult BatchUpdateSaleTmpData(List<UpSaleMasterTmpParmDto> tableDtos)
        {
            // The batch update is stored locally first, and its failure is returned before the
            // sync time changes.
            var result = saleMasterTmpBusiness.BatchUpdateSaleTmpData(tableDtos, false);
            if (!result.Success)
            {
                return result;
            }

            HostCommBusiness.UpdateSyncTime();
            #region WebApi接口
            if (CommBusiness.systemParam.IsOnline)
            {
                // Instead of uploading directly, this sets the shared
                // CommBusiness.BatchUploadTableTmpDataFlag when online; nothing in this method
                // clears it.
                CommBusiness.BatchUploadTableTmpDataFlag = true;
            }
            #endregion
            return new BusinessResult(true, "");
        }

        /// <summary>
        /// 功能说明：取消退菜(撤销退菜)
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public BusinessResult CancelReturnList(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList)
        {
            // Local change only: neither the sync time nor the cloud is touched, unlike the other
            // write methods here.
            var result = saleMasterTmpBusiness.CancelReturnList(tableMaster, detailList, false);
            if (!result.Success)
            {
                return result;
            }
           return new BusinessResult(true, "");
        }
    }
}
