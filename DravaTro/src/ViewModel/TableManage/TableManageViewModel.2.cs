/*
 * Checks out a table's order: it looks up the table's current record, opens the table first if it
 * is empty, and copies the record's waiter and seat count onto every order line. It then refreshes
 * the print and label flags, recalculates, stamps the operator, saves, and prints kitchen tickets
 * and member-card labels unless the bill type is 7 or 8. A background loop polls the host's sync
 * time every second, counts failed polls and broadcasts host status through Messenger. A periodic
 * handler may auto-clear waiting tables, sync reserved flags with CommBusiness.resevreList and
 * upload table data every fifth call. The file also fills the toolbar button lists and sizes the
 * table-type tabs.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Models;
using ComBusinessLayer.WebSocketService;
using GalaSoft.MvvmLight.Messaging;
using Models.DtoModels.Setting;
using SeviceLayer;
using Models.DtoModels;
using Models.ModelConvert;
using StyleCommon.CommControls.XamlConvert;
using Models.DtoModels.WabApi;
using StyleCommon.CommControls.DialogProvider;
using Models.DtoModels.QuickSuper;
using StyleCommon;
using System.Threading;
using Lierda.WPFHelper;
using ComBusinessLayer.BaseBusiness;
using System.Windows;
using Models.PrintModels;
using ComBusinessLayer.Cmd;
using System.Windows.Controls;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.IQuickSuperBusiness;

namespace DravaTro.ViewModel.TableManage{
    /// <summary>
    /// 桌台管理的ViewModel
    /// </summary>
    public partial class TableManageViewModel : BaseViewModel
    {                    

        /// <summary>
        /// 收银一下
        /// </summary>
        /// <param name="currentTable"></param>
        void AddClickCheckOut(OrderMealTmpDto currentTable)
        {
           
            // A null table does nothing; every other exit below is also silent, with no message
            // and no save.
            if (null != currentTable)
            {
                tableMasterTmpDto dto = null;
                // Looks the table up by its code and uses only the first row returned; a failed
                // call or null data ends checkout before anything is changed.
                BusinessResult result = wsX40L0gq4.GetTableInfoList("", currentTable.tablemaster.code, 10, 1, "1", 1);
                if (!result.Success)
                {
                    return;
                }
                if (result.Data == null)
                {
                    return;
                }
                // If Data is not a MasterTableListDto or the list is empty, dto stays null and the
                // check below skips the whole checkout.
                MasterTableListDto dtoList = result.Data as MasterTableListDto;
                if (null != dtoList && null != dtoList.tableMasterTmpList && dtoList.tableMasterTmpList.Count() > 0)
                {
                    dto = dtoList.tableMasterTmpList[0];
                }


                if (null != dto)
                {
                    // An empty table must be opened before its order can be saved, so this branch
                    // calls OpenTable and then reads the record again.
                    if (dto.tmp.tablestatus == EnumTableStatus.EnumTableEmpty)//空桌
                    {
                        OpenTable(dto);

                        // The second read picks up what OpenTable changed; if it fails the table
                        // stays opened but nothing is saved, and if it returns no rows dto keeps
                        // the record read before opening.
                        BusinessResult result2 = wsX40L0gq4.GetTableInfoList("", currentTable.tablemaster.code, 10, 1, "1", 1);
                        if (!result2.Success)
                        {
                            return;
                        }
                        if (result2.Data == null)
                        {
                            return;
                        }
                        MasterTableListDto dtoList2 = result2.Data as MasterTableListDto;
                        if (null != dtoList2 && null != dtoList2.tableMasterTmpList && dtoList2.tableMasterTmpList.Count() > 0)
                        {
                            dto = dtoList2.tableMasterTmpList[0];
                        }


                        // The order takes the freshly read master, so the save below sends the
                        // server's current state rather than the caller's copy.
                        currentTable.tablemaster = dto;
                       
                        if(currentTable.tabledetaillist!=null)
                        { 
                                // Every line first gets the table's waiter and seat count; a
                                // waiter picked for this meal then overrides the waiter fields.
                                currentTable.tabledetaillist.ForEach(g=>g.tmp.waiter = dto.tmp.waiter);
                                currentTable.tabledetaillist.ForEach(g=>g.tmp.waiterid = dto.tmp.waiterid);
                                currentTable.tabledetaillist.ForEach(g=>g.tmp.seatcount = dto.tmp.seatcount);
                            if (CommBusiness.currentMealWaitor!=null)
                            { 
                                    currentTable.tabledetaillist.ForEach(g => g.tmp.waiter = CommBusiness.currentMealWaitor.name);
                                    currentTable.tabledetaillist.ForEach(g => g.tmp.waiterid = CommBusiness.currentMealWaitor.code);

                                    // Clearing the chosen waiter makes it apply to this one
                                    // checkout only; the next checkout falls back to the table's
                                    // waiter.
                                    CommBusiness.currentMealWaitor = null;
                            }
                                // Lines flagged IsChangeStatus get an empty billno; other lines
                                // keep theirs.
                                if (currentTable.tabledetaillist.Any(g=>g.tmp.IsChangeStatus))            
                                {
                                    var maxseqno= j764qKIV5Q.GetMaxSeqNo(currentTable.tabledetaillist);
                                    currentTable.tabledetaillist.Where(g => g.tmp.IsChangeStatus).ToList().ForEach(y =>
                                        {
                                            y.tmp.billno = ""; 
                                        }
                                    );                                                                                   
                                }

                                foreach (var item in currentTable.tabledetaillist)
                                {
                                    // Print and label flags are copied from the product info each
                                    // time; a line whose product is not found keeps the flags it
                                    // already had.
                                    var currentProduct = j764qKIV5Q.GetDetailProductInfo(item);


                                    if (currentProduct != null)
                                    {
                                        item.printflag = currentProduct.printflag;
                                        item.labelflag = currentProduct.labelflag;
                                    }

                                    // A null or whitespace-only billno is stored as an empty
                                    // string, so no line is saved with a null bill number.
                                    if (String.IsNullOrWhiteSpace(item.billno))
                                    {
                                        item.billno = "";
                                    }
                                }
                         }




                          // MasterCalc gets the master together with the lines, so it runs after
                          // every line edit above and before the save.
                          cKW4t5mF2B.MasterCalc(currentTable.tablemaster, currentTable.tabledetaillist, false);


                          // Both print flags are set to 1 before saving, so the saved record
                          // carries them.
                          currentTable.tablemaster.tmp.printcpdflag = 1;
                          currentTable.tablemaster.tmp.printkdflag = 1;

                          // The operator fields are overwritten only when an ordering user is set;
                          // otherwise the values read from the server stay.
                          if (CommBusiness.currentMealOrderUser != null)
                          {
                              currentTable.tablemaster.operid = CommBusiness.currentMealOrderUser.operid;
                              currentTable.tablemaster.opername = CommBusiness.currentMealOrderUser.name;
                              currentTable.tablemaster.opertime = DateTime.Now;
                          }
                        //保存然后收银
                        bool flag = wsX40L0gq4.upSaleMasterTmp(currentTable.tablemaster, currentTable.tabledetaillist, true).Success;
                        // A failed save ends checkout before anything is printed.
                        if (!flag)
                        {
                            return;
                        }
  
                        // Bills of type 7 or 8 skip all ticket and label printing.
                        if (dto.tmp.billtype != 7 && dto.tmp.billtype != 8)
                        {
                            // Tickets print only when miniverflag is 2 and the table id is
                            // non-blank and is neither the machine-desk nor the no-people
                            // constant.
                            if (CommBusiness.systemParam.StoreInfo.miniverflag == 2 && !String.IsNullOrWhiteSpace(dto.tmp.tableid) && dto.tmp.tableid != Constants.MachineDeskName && dto.tmp.tableid != Constants.NoPeopleMode && currentTable.tabledetaillist != null)
                            { 
                                    // Only package and product lines go on the ticket; with none
                                    // of them nothing is printed.
                                    var currentLIst = currentTable.tabledetaillist.Where(g => g.tmp.type == (int)EnumProductType. 
                                                                                         EnumPackage || g.tmp.type == (int)EnumProductType.EnumProduct).ToList();
                                       if (currentLIst != null && currentLIst.Count>0)
                                        {
                                       // The printer receives an object array of the table's tmp
                                       // record followed by the filtered package and product
                                       // lines.
                                       object[] ss2={ dto.tmp, currentTable.tabledetaillist.Where(g => g.tmp.type == (int)EnumProductType.
                                                                        EnumPackage || g.tmp.type == (int)EnumProductType.EnumProduct).ToList()};
                                        pvs4WgDoVQ.PrintAllTicketInfo(null, 15, null, null, ss2, 0);
                                           
                                         }
                             }
                            // Member-card lines are sent to the label printer with the table's tmp
                            // record, and only when there is at least one.
                            if (currentTable.tabledetaillist?.Where(g => g.tmp.type == (int)EnumProductType.EnumMemberCard) != null)
                            { 
                                if(currentTable.tabledetaillist.Where(g => g.tmp.type == (int)EnumProductType.EnumMemberCard).Count()>0)
                                { 
                                    //标签打印
                                    pvs4WgDoVQ.PrintLabelInfo(dto.tmp, currentTable.tabledetaillist.Where(g => g.tmp.type == (int)EnumProductType.EnumMemberCard).ToList());
                                }
                            }
                        
                        }

                    }
                    else
                    {                       

                        // An occupied table is not opened or read again; the record just read is
                        // used, and the steps below match the empty-table branch.
                        currentTable.tablemaster = dto;

                        if (currentTable.tabledetaillist != null)
                        { 
                                currentTable.tabledetaillist.ForEach(g=>g.tmp.waiter = dto.tmp.waiter) ;
                                currentTable.tabledetaillist.ForEach(g=>g.tmp.waiterid = dto.tmp.waiterid);
                                currentTable.tabledetaillist.ForEach(g=>g.tmp.seatcount = dto.tmp.seatcount);
                          // The meal's chosen waiter overrides the table's waiter and is then
                          // cleared, as in the empty-table branch.
                          if (CommBusiness.currentMealWaitor!=null)
                          { 
                            
                                    currentTable.tabledetaillist.ForEach(g => g.tmp.waiter = CommBusiness.currentMealWaitor.name);
                                    currentTable.tabledetaillist.ForEach(g => g.tmp.waiterid = CommBusiness.currentMealWaitor.code);
                                    CommBusiness.currentMealWaitor = null;
                           }                            

                                // Lines flagged IsChangeStatus get an empty billno here as well.
                                if (currentTable.tabledetaillist.Any(g => g.tmp.IsChangeStatus))
                                {
                                    var maxseqno = j764qKIV5Q.GetMaxSeqNo(currentTable.tabledetaillist);
                                    currentTable.tabledetaillist.Where(g => g.tmp.IsChangeStatus)
                                    .ToList().ForEach(y =>
                                    {
                                        
                                        y.tmp.billno = "";
                                    }
                                );                                   
                                }

                                foreach (var item in currentTable.tabledetaillist)
                                {
                                    // Flags come from the product info; a missing product leaves
                                    // the line's flags as they were, and a blank billno becomes
                                    // "".
                                    var currentProduct = j764qKIV5Q.GetDetailProductInfo(item);
                                    if (currentProduct != null)
                                    {
                                        item.printflag = currentProduct.printflag;
                                        item.labelflag = currentProduct.labelflag;
                                    }
                                    if (String.IsNullOrWhiteSpace(item.billno))
                                    {
                                        item.billno = "";
                                    }
                                }
                        }

                        // Recalculation runs after all line edits and before the save, as above.
                        cKW4t5mF2B.MasterCalc(currentTable.tablemaster, currentTable.tabledetaillist, false);

                        currentTable.tablemaster.tmp.printcpdflag = 1;
                        currentTable.tablemaster.tmp.printkdflag = 1;

                        if (CommBusiness.currentMealOrderUser != null)
                        {
                            currentTable.tablemaster.operid = CommBusiness.currentMealOrderUser.operid;
                            currentTable.tablemaster.opername = CommBusiness.currentMealOrderUser.name;
                            currentTable.tablemaster.opertime = DateTime.Now;
                        }
                        // A failed save ends checkout before anything is printed.
                        bool flag = wsX40L0gq4.upSaleMasterTmp(currentTable.tablemaster, currentTable.tabledetaillist, true).Success;
                        if (!flag)
                        {
                            return;
                        }
                  

                        if (dto.tmp.billtype != 7 && dto.tmp.billtype != 8)
                        {

                            // Same ticket conditions as the empty-table branch: miniverflag 2 and
                            // a real table id.
                            if (CommBusiness.systemParam.StoreInfo.miniverflag == 2 && !String.IsNullOrWhiteSpace(dto.tmp.tableid) && dto.tmp.tableid != Constants.MachineDeskName && dto.tmp.tableid != Constants.NoPeopleMode && currentTable.tabledetaillist != null)
                            {
                                var currentLIst = currentTable.tabledetaillist.Where(g => g.tmp.type == (int)EnumProductType.
                                                                                           EnumPackage || g.tmp.type == (int)EnumProductType.EnumProduct).ToList();

                                if (currentLIst != null && currentLIst.Count > 0)
                                {
                                    object[] ss2 = { dto.tmp, currentTable.tabledetaillist.Where(g => g.tmp.type == (int)EnumProductType.
                                                                         EnumPackage || g.tmp.type == (int)EnumProductType.EnumProduct).ToList() };
                                    pvs4WgDoVQ.PrintAllTicketInfo(null, 15, null, null, ss2, 0);

                                }
                            }

                            // Label printing happens only when the order holds at least one
                            // member-card line.
                            if (currentTable.tabledetaillist?.Where(g => g.tmp.type == (int)EnumProductType.EnumMemberCard) != null)
                            { 
                                    if (currentTable.tabledetaillist.Where(g => g.tmp.type == (int)EnumProductType.EnumMemberCard).Count() > 0)
                                    { 
                                     //标签打印
                                     pvs4WgDoVQ.PrintLabelInfo(dto.tmp, currentTable.tabledetaillist.Where(g => g.tmp.type == (int)EnumProductType.EnumMemberCard).ToList());
                                    }
                            }

                        }

                    }
                }
            }
           }

        /// <summary>
        /// 退菜
        /// </summary>
        /// <param name="table"></param>
        void GoOnOrEndClickDeal(tableMasterTmpDto table)
        {
            
        }

        /// <summary>
        /// 优惠券
        /// </summary>
        /// <param name="table"></param>
        void CouponClickDeal(tableMasterTmpDto table)
        {
            
        }

        /// <summary>
        /// 样品单按钮
        /// </summary>
        /// <param name="table"></param>
        void YPDClickDeal(tableMasterTmpDto table)
        {
          
        }

        /// <summary>
        /// 赠送按钮
        /// </summary>
        /// <param name="table"></param>
        void ZSClickDeal(tableMasterTmpDto table)
        {        
            
        }

        /// <summary>
        /// 改单按钮
        /// </summary>
        /// <param name="table"></param>
        void GDClickDeal(tableMasterTmpDto table)
        {                      
         }


        /// <summary>
        /// 初始化页面按钮
        /// </summary>
        public void InitTableButton()
        {
            // Toolbar buttons with tableflag 1 and buttons with tableflag 2 go to separate lists;
            // both skip any deletestatus other than 0 and are ordered by seqno. A null
            // ButtonSortList makes both lists null.
            TablePageButtonList = CommBusiness.ButtonSortList?.Where(t => t.deletestatus == 0 && t.tableflag == 1)
            .OrderBy(h => h.seqno).ToObservableCollection();
            TablePageGDButtonList = CommBusiness.ButtonSortList?.Where(t => t.deletestatus == 0 && t.tableflag == 2)
           .OrderBy(h => h.seqno).ToObservableCollection();
        }

        /// <summary>
        /// 定时获取主机状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void KeepGetHostStatus(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs when the worker completes and calls CancelAsync on the worker that raised the
            // event.
            var bgworker = sender as BackgroundWorker;
            bgworker.CancelAsync();
        }

        /// <summary>
        /// 后台业务进程
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CurrentBackGroundService(object sender, DoWorkEventArgs e)
        {
            // The loop has no exit, so it holds its worker thread and repeats about once a second.
            while (true)
            {
                // A null sync time counts as a failed poll of the host.
                var sync = wsX40L0gq4.GetSyncDateTime();

                // Only a new, non-null time resets the failure count, marks the host online and
                // refreshes the page; an unchanged time leaves both the count and the status as
                // they were.
                if (bM847W7bL2 != sync)
                {
                    if (sync.HasValue)
                    {
                        bM847W7bL2 = sync.Value;
                        RefreshCurrentPage();
                        HostMachineLoseStatusCount = 0;
                        HostMachineStatus = true;
                        CommBusiness.systemParam.IsHostOnline = true;
                    }
                }

                if (!sync.HasValue) //网络失联
                {
                    HostMachineLoseStatusCount += 1;
                }

                // The host goes offline after more than three failed polls. Example: four polls in
                // a row return null, so the count reaches 4 after about four seconds. Failed polls
                // separated by polls that return an unchanged time keep adding up, because only a
                // changed time resets the count.
                if (HostMachineLoseStatusCount > 3)
                {
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                    }));
                    HostMachineStatus = false;
                    CommBusiness.systemParam.IsHostOnline = false;
                }

                //后台发送主机状态信息
                Messenger.Default.Send(HostMachineStatus, Constants.GetHostStatusMsg);
                // The one-second sleep sets both the polling rate and the time it takes to go
                // offline.
                System.Threading.Thread.Sleep(1000);               
            }
        }

        /// <summary>
        /// 同步任务
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void KeepGetMasterTableDataEvent(object sender, EventArgs e)
        {
            if (BindTableList != null)
            {
                foreach (var item in BindTableList)
                {
                    // The value is assigned back through its property setter on every call, so the
                    // table list is refreshed each time this handler runs.
                    item.tmp.billdate = item.tmp.billdate;//时间刷新后台任务需要计时的地方使用时间显示
                }
            }

            //判断是否需要桌台自动流转
            if (CommBusiness.tableParam.TableWaitClearStatus == "1" && CommBusiness.GetMachGetMallOrderFlag() == "1")
            {
                // Auto-clearing runs only when both settings are "1"; an exception is logged and
                // does not stop the reservation update or the upload below.
                try
                {
                    TableOperationHelper.TableWaitClear(BindTableList.ToList());//待清台清台
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("flow-wait-clear errors /r/n" + ex.Message);
                }
            }

            
            //更新预定订单桌台状态 
            UpdateResevreStatus(); 

            // The upload counter only advances while the flag is "1" and the system is online, so
            // offline calls do not count toward the five.
            if (CommBusiness.GetMachGetMallOrderFlag() == "1" && CommBusiness.systemParam.IsOnline)
            {
                //自动上传 桌台临时信息
                jYV42HcvVn += 1;
                // Uploads on the fifth counted call or whenever a batch upload was requested.
                // Example: calls 1 to 4 skip, call 5 uploads and the counter returns to 0.
                if (jYV42HcvVn >= 5 || CommBusiness.BatchUploadTableTmpDataFlag)
                {
                    // The counter and the request flag are reset before the upload, so a failed
                    // upload waits for the next cycle instead of being retried on the next call.
                    jYV42HcvVn = 0;
                    CommBusiness.BatchUploadTableTmpDataFlag = false;

                    try
                    {
                        TableOperationHelper.UploadTableTmpData();
                    }
                    catch (Exception ex)
                    {
                        Log4NetService.NotesToFile("upload master error /r/n" + ex.Message);
                    }
                }

            }

        }

        /// <summary>
        /// 更新预订订单数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void KeepGetResevreListEvent(object sender, EventArgs e)
        {
            UpdateResevreList();
        }

        /// <summary>
        /// 更新预订订单数据
        /// </summary>
        void UpdateResevreList()
        {
            // On success the shared reservation list is replaced; on failure the previous list
            // stays. Data of another type makes the list null.
            var resResult = zIu4wJ7osd.GetReserveList();
            if (resResult.Success)
            {
                CommBusiness.resevreList = resResult.Data as ObservableCollection<ResevreModelDto>;
            }
        }

        /// <summary>
        /// 接收页面转换的消息
        /// </summary>
        /// <param name="pageName"></param>
        void RecValChanged(string pageName)
        {
            Task.Factory.StartNew(() =>
            {
            });
        }

        /// <summary>
        /// 更新预订订单桌台状态
        /// </summary>
        private void UpdateResevreStatus()
        {
           
            // For each bound table, status 0 becomes 1 when some reservation names the table's
            // code, and status 1 returns to 0 when none does. Other values are left alone, and
            // nothing changes while the reservation list is null.
            foreach (var item in BindTableList)
            {
                if (CommBusiness.resevreList != null)
                {
                    if (CommBusiness.resevreList.Any(g => g.tablecode == item.tmp.code))
                    { 
                            if (item.tmp.resevrestatus == 0)  //空闲
                            { 
                                item.tmp.resevrestatus = 1; //预备
                            }
                    }
                    else  //其它状态
                    {
                            if (item.tmp.resevrestatus == 1) //非空闲
                            {
                                 item.tmp.resevrestatus = 0; //空闲
                            }
                    }      
                }
            }
        }


        /// <summary>
        /// 桌台页面宽度
        /// </summary>
        public void InitTableTypePageSize()
        {
            // The space left for tabs is the main width minus the left panel and fixed margins
            // totalling 272. Example: main width 1366 and left width 300 give 794.
            var tablewidthright = CommViewModel.MainWidth - 60 - StyleCommon.CommControls.XamlBindingHelper.TableManageViewLeftWidth - 102 - 50 - 50-10;

            // Each tab needs at least 112, so the example fits 794 / 112 = 7 tabs.
            var singherPageCount = (int)(tablewidthright / 112);

            // Each tab gets an equal share after a 4-unit gap per tab. Example: (794 − 7 × 4) / 7
            // is about 109.
            if (singherPageCount > 0)
            {
                TableTypeItemWidth = (tablewidthright - (singherPageCount) * 4) / singherPageCount;
            }
            xGS4nJhjeb = singherPageCount;
            // When no tab fits, the stored page count falls back to 4.
            if (xGS4nJhjeb == 0)
            {
                xGS4nJhjeb = 4;
            }
        }
    }
}
