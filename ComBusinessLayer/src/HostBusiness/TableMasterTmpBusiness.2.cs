/*
 * Keeps dine-in table state (locks, opening, ordering, clearing, table changes and unions) in the
 * local store and mirrors it to the web API. Most changing methods follow one order: write through
 * sqliteSaleMasterTmpBusiness, return that result at once if it failed, stamp the shared sync time
 * with HostCommBusiness.UpdateSyncTime, and then, only when CommBusiness.systemParam.IsOnline is
 * set, start the matching webApiSaleMasterTmpBusiness call on a background task whose result
 * nobody waits for. TableOpeFullOrderDishes instead waits for its remote calls, and TableUnion and
 * TableDaTai go only to the web API. The two ordering methods also queue print logs after the
 * save, and a print failure never changes their success result.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Grpc.Core;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using Newtonsoft.Json;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CyraTroAiFoodPb;

namespace ComBusinessLayer.HostBusiness
{
    /// <summary>
    /// Every method that reports success through a new BusinessResult(true, "") drops any data that
    /// the local call returned, except doTableOpeFull and GetLockStatus, which return data.
    /// </summary>
    public class TableMasterTmpBusiness : ITableMasterTmpBusiness
    {
        /// <summary>
        /// 获取商家同步时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetSyncDateTime()
        {
            // The value comes from HostCommBusiness, which every successful change in this class
            // updates through UpdateSyncTime, so callers can compare it to see whether table state
            // has moved since they last read it.
            return HostCommBusiness.GetSyncTime();
        }

        /// <summary>
        /// 拉取桌台列表
        /// </summary>
        /// <param name="areaid"></param>
        /// <param name="code"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public BusinessResult GetMasterTableList(String areaid, String code, int pagesize, int page, int tablestatus = 99)
        {
            // Passes straight to the local store; the default tablestatus of 99 is handed on as it
            // is and is not interpreted here.
            return sqliteSaleMasterTmpBusiness.GetMasterTableList(areaid, code, pagesize, page, tablestatus);
        }

        /// <summary>
        /// Each TableMasterTmpBusiness instance builds its own service objects in these
        /// initialisers; the remote one is used for background mirroring, and the local one is
        /// always called first.
        /// </summary>
        private IApiSaleMasterTmpBusiness webApiSaleMasterTmpBusiness = new ApiSaleMasterTmpBusiness();
        private ISaleMasterTmpBusiness sqliteSaleMasterTmpBusiness = new SaleMasterTmpBusiness();
        private IPrintService printService = new PrintService();
        private IPrnModelBusiness iprn = new PrnModelBusiness();
        
        /// <summary>
        /// 桌台加锁
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        public BusinessResult TableLock(tableMasterTmpDto tableMaster, int flag)
        {
            BusinessResult blTableLock = sqliteSaleMasterTmpBusiness.TableLock(tableMaster, flag);
            if (!blTableLock.Success)
            {
                return blTableLock;
            }
            HostCommBusiness.UpdateSyncTime();
            // flag is tested inside the task: 1 sends a remote lock, and any other value, such as
            // 0 or 2, sends a remote unlock.
            if (CommBusiness.systemParam.IsOnline)
            {
                Task.Run(() =>
                {
                    if (flag == 1)
                    {
                        webApiSaleMasterTmpBusiness.TableLock(tableMaster, false);
                    }
                    else
                    {
                        webApiSaleMasterTmpBusiness.TableUnLock(tableMaster, false);
                    }
                });
            }
            return new BusinessResult(true, "");
        }

        /// <summary>
        /// Reads lockflag from the locally stored sale record found by tableMaster.tmp.saleid, so
        /// tableMaster.tmp must not be null.
        /// </summary>
        public BusinessResult GetLockStatus(tableMasterTmpDto tableMaster)
        {
            var lockflag = 0;
            var saledto =sqliteSaleMasterTmpBusiness.GetSaleMasterTmpDto(tableMaster.tmp.saleid);

            // When no local record exists the reply still succeeds with lockflag 0, so a missing
            // sale looks the same as an unlocked one.
            if (saledto !=null)
            {
                lockflag = saledto.lockflag;
            }
            return new BusinessResult(true, "", lockflag);
        }

        /// <summary>
        /// 开台 完整
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult TableOpeFull(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            //先做开台预检查
            BusinessResult blOpenCheck= sqliteSaleMasterTmpBusiness.TableOpenPreCheck(tableMaster);
            // A failed pre-check returns before anything is written, so no local open and no
            // remote open happen.
            if (!blOpenCheck.Success)
            {
                return blOpenCheck;
            }

            return doTableOpeFull(tableMaster);
        }

        /// <summary>
        /// Opens the table locally first; the local result's Data is cast to t_sale_master_tmpDto,
        /// so the local TableOpen must put that type there on success.
        /// </summary>
        private BusinessResult doTableOpeFull(tableMasterTmpDto tableMaster)
        {
            BusinessResult blOpen = sqliteSaleMasterTmpBusiness.TableOpen(tableMaster, false);
            if (!blOpen.Success)
            {
                return blOpen;
            }

            t_sale_master_tmpDto masterDto = (t_sale_master_tmpDto)blOpen.Data;
            HostCommBusiness.UpdateSyncTime();
            if (CommBusiness.systemParam.IsOnline)
            {
                // The remote open runs unawaited, so the caller gets the local master record even
                // when the remote call later fails or the device goes offline.
                Task.Run(() =>
                {
                    webApiSaleMasterTmpBusiness.TableOpen(tableMaster, false);
                });
            }
            return new BusinessResult(true, "", masterDto);
        }

        /// <summary>
        /// 开台 完整
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="detailList"></param>
        /// <param name="tablestatus"></param>
        /// <returns></returns>
        public BusinessResult TableOpeFullOrderDishes(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, EnumTableStatus tablestatus)
        {
            // Unlike doTableOpeFull, this path runs no pre-check and waits on its remote calls
            // rather than firing them in the background.
            BusinessResult blOpen = sqliteSaleMasterTmpBusiness.TableOpen(tableMaster, false);
            if (!blOpen.Success)
            {
                return blOpen;
            }

            // The new status is set only on the in-memory object after the local open, so it
            // reaches storage only through the later upSaleMasterTmp calls.
            tableMaster.tmp.tablestatus = tablestatus;
            HostCommBusiness.UpdateSyncTime();
            //网络正常则落单
            if (CommBusiness.systemParam.IsOnline)
            {
                // The remote open receives the DeepClone result rather than tableMaster itself,
                // while the original object goes on to the local and remote saves below.
                tableMasterTmpDto newTableMaster = (tableMasterTmpDto)tableMaster.DeepClone();

                BusinessResult blOpen2 =webApiSaleMasterTmpBusiness.TableOpen(newTableMaster, false);
                if (blOpen2.Success)
                {
                    // Only after the remote open succeeds are the detail lines saved locally and
                    // then uploaded; the remote upload's result becomes this method's result.
                    BusinessResult blSave = sqliteSaleMasterTmpBusiness.upSaleMasterTmp(tableMaster, detailList, false);                    
                    if (!blSave.Success)
                    {
                        return blOpen;
                    }
                    HostCommBusiness.UpdateSyncTime();
                    if (CommBusiness.systemParam.IsOnline)
                    {
                        return webApiSaleMasterTmpBusiness.upSaleMasterTmp(tableMaster, detailList, false);
                    }
                    return new BusinessResult(false, blOpen2.Message);
                }
                return new BusinessResult(true, "");
            }
            // With IsOnline off, the local open has already happened but no details are saved, and
            // the caller gets a failure with the offline message.
            return new BusinessResult(false, "离线状态，落单失败。");
        }

        /// <summary>
        /// 落单操作
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult upSaleMasterTmp(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool showloading = true)
        {
            // Both flags are cleared before saving, so every order save leaves the sale stored
            // with lockflag 0 and upflag 0.
            tableMaster.tmp.lockflag = 0;
            tableMaster.tmp.upflag = 0;
            // Status moves forward only from 只开台未落单 and only when there are lines: a table in that
            // state with 3 detail lines becomes 已落单, while with 0 lines it stays as it is.
            if (tableMaster.tmp.tablestatus == EnumTableStatus.只开台未落单 && detailList.Count > 0)
            {
                tableMaster.tmp.tablestatus = EnumTableStatus.已落单;
            }
            // The master's hangflag summarises the lines: it is 1 if any single line has hangflag
            // 1, else 0.
            tableMaster.tmp.hangflag =detailList.Any(c=>c.hangflag==1)?1:0;
            BusinessResult blSave = sqliteSaleMasterTmpBusiness.upSaleMasterTmp(tableMaster, detailList, false);
            if (!blSave.Success)
            {
                return blSave;
            }
            HostCommBusiness.UpdateSyncTime();
            if (CommBusiness.systemParam.IsOnline)
            {
                // The upload starts before printing and uses the same tableMaster and detailList
                // objects that the print section below reads and changes.
                Task.Run(() =>
                {
                    webApiSaleMasterTmpBusiness.upSaleMasterTmp(tableMaster, detailList, false);
                });
            }
            #region 打印

            try
            {
                List<t_sale_detail_tmpDto> urgeList = new List<t_sale_detail_tmpDto>();
                // Urge lines are those with urgeflag 1 and hasurgeflag 99; their print flag is set
                // to 2 through iprn before they are logged against a DeepClone of the table.
                urgeList.AddRange(detailList.FindAll(c => c.urgeflag == 1 && c.hasurgeflag == 99));
                if (urgeList.Count > 0)
                {
                    iprn.UpdateDetailPrnFlag(urgeList, 2);
                    //催菜单--无需返回打印数据。
                    tableMasterTmpDto table = tableMaster.DeepClone();

                    printService.SavePrintLog(table, urgeList);
                    foreach (t_sale_detail_tmpDto item in urgeList)
                    {
                        // Resetting hasurgeflag to 0 after logging only changes the in-memory
                        // lines; the local save has already run, so storage still holds the
                        // earlier value.
                        item.hasurgeflag = 0;
                    }
                    // With the three sleeps, this section pauses the calling thread for 100 ms
                    // when there are no urge lines and 150 ms when there are.
                    Thread.Sleep(50);
                }

                List<t_sale_detail_tmpDto> addList = new List<t_sale_detail_tmpDto>();
                // Lines with hangflag 1 and an id still 0 are logged as one batch; unlike the urge
                // and call batches, their print flag is not updated first.
                addList.AddRange(detailList.FindAll(c => (c.hangflag == 1 && c.id == 0)));
                if (addList.Count > 0)
                {
                    tableMasterTmpDto table = tableMaster.DeepClone();
                    printService.SavePrintLog(table, addList);                    
                }
                Thread.Sleep(50);

                List<t_sale_detail_tmpDto> callList = new List<t_sale_detail_tmpDto>();
                // A call line must have callflag 1, lastcallflag other than 1 and hascallflag 99,
                // so a line whose lastcallflag is 1 is skipped even when callflag is set.
                callList.AddRange(detailList.FindAll(c => c.callflag == 1 && c.lastcallflag != 1 && c.hascallflag == 99));
                if (callList.Count > 0)
                {
                    iprn.UpdateDetailPrnFlag(callList, 2);
                    tableMasterTmpDto table = tableMaster.DeepClone();

                    printService.SavePrintLog(table, callList);
                    foreach (t_sale_detail_tmpDto item in callList)
                    {
                        // As with urge lines, the reset to 0 is made only on the objects in memory
                        // after logging.
                        item.hascallflag = 0;
                    }
                }
                Thread.Sleep(50);

                // Every line with id 0 lands in exactly one of the hang batch or this batch,
                // chosen by hangflag; this call is made even when the filtered list is empty, and
                // it uses tableMaster itself rather than a clone.
                printService.SavePrintLog(tableMaster, detailList.Where(c=>c.id==0 && c.hangflag != 1).ToList());                   

            }
            catch
            {
            }
            #endregion
            // Success is reported once the local save has passed, because any exception from the
            // print section is swallowed by the empty catch above.
            return new BusinessResult(true, "");
        }

        /// <summary>
        /// 清台操作
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult TableClear(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            // Precondition: tableMaster must describe a table the local store can clear; the
            // background remote clear runs only after that local clear succeeds.
            BusinessResult blClear = sqliteSaleMasterTmpBusiness.TableClear(tableMaster, false);
            if (!blClear.Success)
            {
                return blClear;
            }
            HostCommBusiness.UpdateSyncTime();
            if (CommBusiness.systemParam.IsOnline)
            {
                Task.Run(() =>
                {
                    webApiSaleMasterTmpBusiness.TableClear(tableMaster, false);
                });
            }
            return new BusinessResult(true, "");
        }

        /// <summary>
        /// 取消开台操作
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult TableCancel(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            // A cancel is stored locally as a clear, through the same local TableClear call, while
            // the remote side receives TableCancel.
            BusinessResult blClear = sqliteSaleMasterTmpBusiness.TableClear(tableMaster, false);
            if (!blClear.Success)
            {
                return blClear;
            }
            HostCommBusiness.UpdateSyncTime();
            if (CommBusiness.systemParam.IsOnline)
            {
                Task.Run(() =>
                {
                    webApiSaleMasterTmpBusiness.TableCancel(tableMaster, false);
                });
            }
            return new BusinessResult(true, "");
        }

        /// <summary>
        /// foodbox 转台
        /// </summary>
        /// <param name="masterTmpDto"></param>
        /// <param name="inTableDto"></param>
        /// <returns></returns>
        public BusinessResult updateSaleMasterTmp(tableMasterTmpDto masterTmpDto, tableMasterTmpDto inTableDto = null)
        {
            // inTableDto is not used by this overload; only masterTmpDto goes to the local update
            // and to the background remote update.
            BusinessResult blSave = sqliteSaleMasterTmpBusiness.updateSaleMasterTmp(masterTmpDto);
            if (!blSave.Success)
            {
                return blSave;
            }
            HostCommBusiness.UpdateSyncTime();

            if (CommBusiness.systemParam.IsOnline)
            {
                Task.Run(() =>
                {
                    webApiSaleMasterTmpBusiness.updateSaleMasterTmp(masterTmpDto);
                });
            }
            return new BusinessResult(true, "");
        }

        /// <summary>
        /// 转台操作
        /// </summary>
        /// <param name="outTable"></param>
        /// <param name="inTable"></param>
        /// <returns></returns>
        public BusinessResult TableChange(tableMasterTmpDto outTable, tableMasterTmpDto inTable)
        {
            // The local store receives both tables in one updateSaleMasterTmp call, and after it
            // succeeds the remote side gets them through TableChange.
            BusinessResult blSave = sqliteSaleMasterTmpBusiness.updateSaleMasterTmp(outTable, inTable);
            if (!blSave.Success)
            {
                return blSave;
            }
            HostCommBusiness.UpdateSyncTime();

            if (CommBusiness.systemParam.IsOnline)
            {
                Task.Run(() =>
                {
                    webApiSaleMasterTmpBusiness.TableChange(outTable, inTable);
                });
            }
            return new BusinessResult(true, "");
        }

        /// <summary>
        /// 结账--待清台
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        public BusinessResult TableToBeClear(tableMasterTmpDto tableMaster)
        {
            // Moves the table locally into the waiting-to-clear stage after checkout; the
            // background remote call is made only after that local change succeeds.
            BusinessResult blto = sqliteSaleMasterTmpBusiness.TableToBeClear(tableMaster);
            if (!blto.Success)
            {
                return blto;
            }
            HostCommBusiness.UpdateSyncTime();

            if (CommBusiness.systemParam.IsOnline)
            {
                Task.Run(() =>
                {
                    webApiSaleMasterTmpBusiness.TableToBeClear(tableMaster,false);
                });
            }
            return new BusinessResult(true, "");
        }

        /// <summary>
        /// 结账--待结账
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        public BusinessResult TableToBePrePaid(tableMasterTmpDto tableMaster)
        {
            // Same write order as TableToBeClear, using the local and remote TableToBePrePaid
            // calls instead.
            BusinessResult blto = sqliteSaleMasterTmpBusiness.TableToBePrePaid(tableMaster);
            if (!blto.Success)
            {
                return blto;
            }
            HostCommBusiness.UpdateSyncTime();

            if (CommBusiness.systemParam.IsOnline)
            {
                Task.Run(() =>
                {
                    webApiSaleMasterTmpBusiness.TableToBePrePaid(tableMaster, false);
                });
            }
            return new BusinessResult(true, "");
        }

        /// <summary>
        /// 落并台菜操作
        /// </summary>
        /// <param name="detailList"></param>
        /// <param name="dicList"></param>
        /// <returns></returns>
        public BusinessResult upUnionSaleMasterTmp(List<Dictionary<object, object>> dicList, List<t_sale_detail_tmpDto> detailList= null, List<UpUnionPrnDto> prnDataTmpDtolist= null)
        {           
            // Only dicList is stored and uploaded; detailList and prnDataTmpDtolist are used for
            // printing alone, and either one being null or empty skips all printing.
            BusinessResult blSave = sqliteSaleMasterTmpBusiness.upUnionSaleMasterTmp(dicList);
            if (!blSave.Success)
            {
                return blSave;
            }
            HostCommBusiness.UpdateSyncTime();
            if (CommBusiness.systemParam.IsOnline)
            {
                Task.Run(() =>
                {
                    webApiSaleMasterTmpBusiness.upUnionSaleMasterTmp(dicList, false);
                });
            }
            #region 打印

            try
            {
                if (prnDataTmpDtolist != null && prnDataTmpDtolist.Count() >0 && detailList != null && detailList.Count() > 0)
                {
                    // The same detailList is run through once for each print entry with a
                    // PrnMaster. Because urge and call lines have their flags reset to 0 after the
                    // first pass, with two entries an urge line is logged once, while the hang and
                    // final batches are logged for both.
                    foreach (UpUnionPrnDto item in prnDataTmpDtolist)
                    {
                        if (item.PrnMaster!=null)
                        {
                            tableMasterTmpDto table = item.PrnMaster;

                            // This inner catch keeps a failed print log for one entry from
                            // stopping its ticket and label printing below and the later entries.
                            try
                            {
                                List<t_sale_detail_tmpDto> urgeList = new List<t_sale_detail_tmpDto>();
                                urgeList.AddRange(detailList.FindAll(c => c.urgeflag == 1 && c.hasurgeflag == 99));
                                if (urgeList.Count > 0)
                                {
                                    iprn.UpdateDetailPrnFlag(urgeList, 2);
                                    //催菜单--无需返回打印数据。
                                    tableMasterTmpDto newTable = table.DeepClone();
                                    printService.SavePrintLog(newTable, urgeList);
                                    foreach (t_sale_detail_tmpDto detailItem in urgeList)
                                    {
                                        detailItem.hasurgeflag = 0;
                                    }
                                    Thread.Sleep(50);
                                }

                                List<t_sale_detail_tmpDto> addList = new List<t_sale_detail_tmpDto>();
                                addList.AddRange(detailList.FindAll(c => (c.hangflag == 1 && c.id == 0)));
                                if (addList.Count > 0)
                                {                                
                                    tableMasterTmpDto newTable = table.DeepClone();
                                    printService.SavePrintLog(newTable, addList);                                
                                }
                                Thread.Sleep(50);

                                List<t_sale_detail_tmpDto> callList = new List<t_sale_detail_tmpDto>();
                                callList.AddRange(detailList.FindAll(c => c.callflag == 1 && c.lastcallflag != 1 && c.hascallflag == 99));
                                if (callList.Count > 0)
                                {
                                    iprn.UpdateDetailPrnFlag(callList, 2);
                                    tableMasterTmpDto newTable = table.DeepClone();
                                    printService.SavePrintLog(newTable, callList);
                                    foreach (t_sale_detail_tmpDto detailItem in callList)
                                    {
                                        detailItem.hascallflag = 0;
                                    }
                                }
                                Thread.Sleep(50);

                                printService.SavePrintLog(table, detailList.Where(c => c.id == 0 && c.hangflag != 1).ToList());                            
                            }
                            catch
                            {
                            }

                            // A store whose StoreInfo.miniverflag is 2 also gets
                            // PrintAllTicketInfo type 15 per entry, built from the entry's master
                            // tmp and only its PrndetailList lines with id 0.
                            if (CommBusiness.systemParam.StoreInfo.miniverflag == 2 && item.PrnMaster != null && item.PrndetailList != null)
                            {
                                iprn.PrintAllTicketInfo(15, null, null, new Object[] { item.PrnMaster.tmp, item.PrndetailList.Where(c => c.id == 0).ToList() });
                            }

                            if (item.PrnMaster != null && item.PrndetailList != null)
                            {
                                // One PrintAllTicketInfo type 14 call is made for each line of the
                                // entry with id 0 and labelflag 1, so three such lines give three
                                // calls.
                                if (item.PrndetailList.Where(c => c.id == 0 && c.labelflag == 1).ToList().Count() > 0)
                                {
                                    foreach (t_sale_detail_tmpDto labelItem in item.PrndetailList.Where(c => c.id == 0 && c.labelflag == 1))
                                    {
                                        iprn.PrintAllTicketInfo(14, null, null, new Object[] { item.PrnMaster.tmp, labelItem });
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only failures outside the inner catch get here; they are written to the log file
                // with this prefix, and the method still reports success.
                Log4NetService.NotesToFile("并台落单-打印异常" + ex.Message);
            }
            #endregion
            return new BusinessResult(true, "");
        }

        /// <summary>
        /// rn桌台加锁、解锁
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        public BusinessResult TableLockByUnion(tableMasterTmpDto tableMaster, int flag)
        {
            // Locks or unlocks through the local union variant, then mirrors it with the same
            // remote TableLock or TableUnLock choice as TableLock: flag 1 locks, and any other
            // value unlocks.
            BusinessResult blTableLock = sqliteSaleMasterTmpBusiness.TableLockByUnion(tableMaster, flag);
            if (!blTableLock.Success)
            {
                return blTableLock;
            }
            HostCommBusiness.UpdateSyncTime();
            if (CommBusiness.systemParam.IsOnline)
            {
                Task.Run(() =>
                {
                    if (flag == 1)
                    {
                        webApiSaleMasterTmpBusiness.TableLock(tableMaster, false);
                    }
                    else
                    {
                        webApiSaleMasterTmpBusiness.TableUnLock(tableMaster, false);
                    }
                });
            }
            return new BusinessResult(true, "");
        }

        /// <summary>
        /// 可并台的桌台查询
        /// </summary>
        /// <param name="areaid"></param>
        /// <param name="code"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <param name="tableid">（必填）桌台ID，前端传输给接口数据，接口的后端返回值，不可直接写死！</param>
        /// <returns></returns>
        public BusinessResult GetCanUniTables(String areaid, String code, int pagesize, int page, string tableid)
        {
            // Passes straight to the local store; tableid is handed on as received.
            return sqliteSaleMasterTmpBusiness.GetCanUniTables(areaid, code, pagesize, page, tableid);
        }

        /// <summary>
        /// Declared here alongside the other service fields, and created once per instance in the
        /// same way.
        /// </summary>
        ITableDetailTmpBusiness iTableDetailTmpBusiness = new TableDetailTmpBusiness();

        #region 并台
        /// <summary>
        /// 加减桌台
        /// </summary>
        /// <param name="tableid"></param>
        /// <param name="unionList"></param>
        /// <param name="cancelList"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult TableUnion(String tableid, List<tableMasterTmpDto> unionList, List<tableMasterTmpDto> cancelList, bool showloading = true)
        {
            // This runs only against the web API and waits for it, with no local write and no
            // IsOnline check; the sync time is stamped only when the remote call succeeds.
            BusinessResult blOpen =webApiSaleMasterTmpBusiness.TableUnion(tableid, unionList, cancelList, showloading);
            if (blOpen.Success)
            {
                HostCommBusiness.UpdateSyncTime();
            }
            return blOpen;
        }

        #endregion

        #region 加减单桌台
        /// <summary>
        /// 加减桌台
        /// </summary>
        /// <param name="table"></param>
        /// <param name="showloading"></param>
        /// <returns></returns>
        public BusinessResult TableDaTai(tableMasterTmpDto table, bool showloading = true)
        {
            // Like TableUnion, this depends only on the web API reply, and the sync stamp follows
            // its success.
            BusinessResult bl = webApiSaleMasterTmpBusiness.TableDaTai(table, showloading);
            if (bl.Success)
            {
                HostCommBusiness.UpdateSyncTime();
            }
            return bl;
        }

        #endregion

        #region 餐桌管理

        /// <summary>
        /// 餐厅安排列表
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
            // Passes every filter and paging argument to the local store in the same order, and
            // returns its result as it stands.
            return sqliteSaleMasterTmpBusiness.QueryTableAreaList(sid,spid,ispage, page,pagesize,stopflag,name,infototalflag,field,type);
        }


        #endregion
    }
}
