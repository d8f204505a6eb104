/*
 * Runs table checks and batch jobs for the point-of-sale client, using shared static
 * business-layer instances. CheckIsLockTable and ProductChangeTableCheck decide whether dishes may
 * be moved: they return 1 to go ahead, or -1 after showing a message box. TableWaitClear and
 * UploadTableTmpData are periodic jobs. The first frees paid tables once the configured wait has
 * passed; the second sends headers whose upflag marks them as not yet uploaded. TableUnionOrder
 * copies newly added dishes (id 0) to every joined table and sends them in one batch.
 * GetUnionSaleDetailList gathers the unpaid dishes of all joined tables under the clicked table's
 * saleid to build a combined bill.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using Newtonsoft.Json;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DravaTro.ViewModelHelper
{
    public static class TableOperationHelper
    {
        #region --接口引入--
        /// <summary>
        /// Each business object is created once when the class is first used, and every static
        /// method here shares that single instance.
        /// </summary>
        public static IApiSaleMasterTmpBusiness apiSaleMasterTmpBusiness = new ApiSaleMasterTmpBusiness();
        public static IApiSaleDetailTmpBusiness apiSaleDetailTmpBusiness = new ApiSaleDetailTmpBusiness();

        public static ISaleMasterTmpBusiness saleMasterTmpBusiness = new SaleMasterTmpBusiness();
        public static ISaleDetailTmpBusiness saleDetailTmpBusiness = new SaleDetailTmpBusiness();

        public static ComBusinessLayer.IHostBusiness.IHostTableMasterTmpBusiness hostTableMasterTmpBusiness = new ComBusinessLayer.HostBusiness.HostTableMasterTmpBusiness();
        public static ComBusinessLayer.IHostBusiness.IHostTableDetailTmpBusiness hostTableDetailTmpBusiness = new ComBusinessLayer.HostBusiness.HostTableDetailTmpBusiness();

        public static IPrnModelBusiness prnModelBusiness = new PrnModelBusiness();
        public static IPrintService printService = new PrintService();
        #endregion
        #region --自助点餐平板驱动--


        /// <summary>
        /// 自助点餐餐台检查（等待结账完成的对象，不加锁）
        /// </summary>
        /// <returns>检查是否具备上菜资格</returns>
        public static int CheckIsLockTable(tableMasterTmpDto tableMaster, string operType)
        {
            // A failed lookup and a locked table both end the check with -1. Only iRetValue 1
            // counts as locked; any other value lets the check pass.
            var result = hostTableMasterTmpBusiness.GetLockStatus(tableMaster);
            if (!result.Success)
            {
                CMessageBox.Show("正在获取台位信息，请稍后再试。提示：" + result.Message, 3, "");
                return -1;
            }
            if (result.iRetValue == 1)
            {
                // operType is appended to the message as given. ProductChangeTableCheck, for
                // example, passes a label for the dish or table move.
                CMessageBox.Show("正在锁定" + tableMaster.name + "，" + "请等待下一位顾客" + operType, 3, "");
                return -1;
            }
            //没有锁定
            return 1;
        }

        #endregion
        #region --定时清台--

        /// <summary>
        /// 定时清台（等待结账完成的对象）
        /// </summary>
        public static void TableWaitClear(List<tableMasterTmpDto> tableList)
        {
            int intWaitClearTime = 0;
            // If the setting is missing or not a number, TryParse leaves 0. That, or any negative
            // value, turns automatic clearing off through the return below.
            int.TryParse(CommBusiness.tableParam.TableWaitClearTime, out intWaitClearTime);

            if (intWaitClearTime <= 0) { return; }

            // A table qualifies only if it is waiting to be cleared and has a pay time set. Tables
            // with no pay time are never cleared automatically.
            var clearList = tableList.FindAll(c => (c.tmp != null && c.tmp.tablestatus == EnumTableStatus.ToBeCleared && c.tmp.paytime != default(DateTime)));
            foreach (var table in clearList)
            {
                // Example: a table paid 25 minutes ago with a wait of 20 gives 25 >= 20, so it is
                // cleared. Paid 15 minutes ago, it stays until a later call.
                var actSpanMin = (DateTime.Now - table.tmp.paytime).TotalMinutes;
                if (actSpanMin >= intWaitClearTime)
                {
                    //增加自动清台接口调用
                    var rsult = hostTableMasterTmpBusiness.TableClear(table, false);
                    // The table's status and amount are changed in memory only when the clear call
                    // succeeds. A failed clear leaves the table as it was, so the next run tries
                    // again.
                    if (rsult.Success)
                    {
                        table.tmp.tablestatus = EnumTableStatus.Free;
                        table.tmp.amt = 0;
                        //写日志
                        Log4NetService.NotesToFile("[清台]：长时间未清台，系统开启了自动清台！" + table.name + "台位清台完毕."); //record log
                    }
                }
            }
        }
        #endregion
        #region --合单--
        /// <summary>
        /// 合并订单
        /// </summary>
        /// <param name="tableMasterTmp">点击的台位对象</param>
        /// <param name="detailList">(可能)含有未下单的明细</param>
        /// <returns>-1=失败；1=成功
        /// </returns>
        public static int TableUnionOrder(tableMasterTmpDto tableMasterTmp, List<t_sale_detail_tmpDto> detailList)
        {
            //没有新增菜品则无需合单
            if (!detailList.Any(c => c.id == 0)) { return 1; }

            //新增菜品
            var newDetailList = detailList.FindAll(c => c.id == 0);

            //1.根据单头获取所有的合并台位信息
            var tableListResult = apiSaleMasterTmpBusiness.GetUnionTableInfoList(tableMasterTmp.tmp.unitableid);
            // Getting the joined tables is the only step that stops the whole merge before any
            // table is updated.
            if (!tableListResult.Success)
            {
                CMessageBox.Show("合并台位时出现异常,提示：" + tableListResult.Message, 3, "");
                return -1;
            }

            // An empty list means no joined table is in a state that can take dishes.
            var tableList = (List<tableMasterTmpDto>)tableListResult.Data;
            if (tableList.Count <= 0)
            {
                CMessageBox.Show("台位处于其他状态（取消、结账中），无法合并台位", 3, "");
                return -1;
            }
            List<Dictionary<object, object>> upAllList = new List<Dictionary<object, object>>();
            List<UpUnionPrnDto> upAllPrnList = new List<UpUnionPrnDto>();
            // This object is replaced at the start of every pass, so each table adds its own print
            // entry.
            UpUnionPrnDto upUnion = new UpUnionPrnDto();
            foreach (var table in tableList)
            {
                 upUnion = new UpUnionPrnDto();
                tableMasterTmpDto updateTable = null;
                // A fresh clone is taken per table because the branch below rewrites saleid,
                // onlyid and the cook ids for each joined table.
                List<t_sale_detail_tmpDto> newCloneDetailList = newDetailList.DeepClone();

                Dictionary<object, object> dicDisc = new Dictionary<object, object>();
              //是主台
                if (table.tmp.saleid.Equals(tableMasterTmp.tmp.saleid))
                {
                    updateTable = tableMasterTmp.DeepClone();
                }
                else
                {
                    // If one joined table fails here, only that table is skipped. The others are
                    // still collected and uploaded in the batch.
                    var getResult = hostTableDetailTmpBusiness.GetDetailList(table, true);
                    if (!getResult.Success)
                    {
                        string strErr = $"[{table.name}]台位，获取追单信息异常，提示：{getResult.Message}";
                        Log4NetService.NotesToFile(strErr);
                        CMessageBox.Show(strErr, 3, "");
                        continue;
                    }
                    if (getResult.Data == null)
                    {
                        string strErr = $"[{table.name}]台位，追单成功，未检索到台位信息！";
                        Log4NetService.NotesToFile(strErr);
                        CMessageBox.Show(strErr, 3, "");
                        continue;
                    }
                    UpSaleMasterTmpParmDto updateTableInfo = getResult.Data as UpSaleMasterTmpParmDto;
                    updateTable = updateTableInfo.tableMaster;
                    var upDetailList = updateTableInfo.detailList;
                    //刷新非主台位数据
                    foreach (var item in newCloneDetailList)
                    {
                        //赋值相同设备待结单信息
                        item.saleid = table.tmp.saleid;
                        //重新赋值主键ID
                        item.onlyid = CommBusiness.GetPrimaryID();
                        //赋值做法信息
                        if (item.cooklist != null)
                        {
                            foreach (var cook in item.cooklist)
                            {
                                cook.cookonlyid = CommBusiness.GetPrimaryID();
                                cook.saleid = item.saleid;
                                cook.onlyid = item.onlyid;
                            }
                        }
                    }
                    //追加新增菜品
                    upDetailList.AddRange(newCloneDetailList);
                    // Recalculates this table's header over its existing dishes plus the ones just
                    // appended.
                    saleMasterTmpBusiness.MasterCalc(updateTable, upDetailList,false);
                }

                /*更新台位单头*/
                updateTable.tmp.lockflag = 0;
                updateTable.tmp.upflag = 0;//设置为未上传
                // Uses the full detailList, not the clone: the table is marked as held if any dish
                // is held and has not been called.
                updateTable.tmp.hangflag = detailList.Any(c => c.hangflag == 1 && c.callflag != 1) ? 1 : 0;
                /*结束*/

                //桌台如果为待收银状态，则改为已下单
                if (updateTable.tmp.tablestatus == EnumTableStatus.ToBeOrder) { updateTable.tmp.tablestatus = EnumTableStatus.ToBePay; }

                dicDisc = new Dictionary<object, object>();
                // The header and the new dishes are serialised to JSON strings. Only the new
                // dishes are sent, not the table's whole dish list.
                dicDisc.Add("apiSaleMasterTmp", JsonConvert.SerializeObject(updateTable.tmp));          //订单单头信
                dicDisc.Add("apiSaleDetailTmpList", JsonConvert.SerializeObject(newCloneDetailList));        //新菜信息

                upUnion.PrnMaster = updateTable;
                upUnion.PrndetailList = newCloneDetailList;

                upAllList.Add(dicDisc); 
                upAllPrnList.Add(upUnion);
            }

            //批量更新台位数据
            var result = hostTableMasterTmpBusiness.upUnionSaleMasterTmp(upAllList, detailList, upAllPrnList);

            if (!result.Success)
            {
                Log4NetService.NotesToFile($"批量合并台位数据失败-丢失日志，提示：" + result.Message);
                CMessageBox.Show(result.Message, 3, "");
                return -1;
            }

            return 1;
        }


        /// <summary>
        /// 获取需要结账菜品的合单数据
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        public static List<t_sale_detail_tmpDto> GetUnionSaleDetailList(tableMasterTmpDto tableMaster)
        {
            //获取所有的合单台位
            var tableResult = hostTableDetailTmpBusiness.GetUnionALLDetailList(tableMaster, true);

            // Returns null on every failure after showing a message, so callers must check for
            // null before billing.
            if (!tableResult.Success)
            {
                CMessageBox.Show("批量获取合台信息失败：" + tableResult.Message, 3, "");
                return null;
            }
            if (tableResult.ArrayData == null)
            {
                CMessageBox.Show("批量获取合台信息异常：" + tableResult.Message, 3, "");
                return null;
            }
            // ArrayData holds two entries: index 0 is the list of joined headers and index 1 is
            // their unpaid dishes. The guest count is the sum over the headers, so tables of 4 and
            // 2 guests give 6.
            List<t_sale_master_tmpDto> unionTableList = (List<t_sale_master_tmpDto>)tableResult.ArrayData[0];
            int intPayNumber = unionTableList.Sum(c => c.personnum);
            List<t_sale_detail_tmpDto> saleDetailTmpList = (List<t_sale_detail_tmpDto>)tableResult.ArrayData[1];
            if (saleDetailTmpList.Count <= 0)
            {
                CMessageBox.Show("获取合台未结账菜品信息失败", 3, "");
                return null;
            }
            //创建一张虚拟单头
            foreach (var item in saleDetailTmpList)
            {
                // Every dish is moved under the clicked table's saleid, together with its cooking
                // options. This makes the bill a single virtual order, which MasterCalc then
                // totals.
                item.saleid = tableMaster.tmp.saleid;
                //重新处理做法信息
                if (item.cooklist != null)
                {
                    foreach (var cook in item.cooklist)
                    {
                        cook.saleid = item.saleid;
                    }
                }
            }
            saleMasterTmpBusiness.MasterCalc(tableMaster, saleDetailTmpList, false);
            tableMaster.unionPayFlag = 1;
            tableMaster.tmp.personnum = intPayNumber;


            #region 计算合单订单信息
            string tableIds = "";
            string tableCodes = "";
            string tableNames = "";
            string unionSaleIds = "";
            foreach (var unionItem in unionTableList)
            {
                tableIds += unionItem.tableid + ",";
                tableCodes += unionItem.tablecode + ",";
                tableNames += unionItem.tablename + ",";
                unionSaleIds += unionItem.saleid + ",";
            }
            // Each string is joined with a trailing comma that is then cut off. For tables 3 and 7
            // the ids become "3,7". With no headers all four fields stay untouched.
            if (!string.IsNullOrWhiteSpace(tableIds))
            {
                tableMaster.unionTableIds = tableIds.Substring(0, tableIds.Length - 1);
                tableMaster.unionTableCodes = tableCodes.Substring(0, tableCodes.Length - 1);
                tableMaster.unionTablNames = tableNames.Substring(0, tableNames.Length - 1);
                tableMaster.unionSaleIds = unionSaleIds.Substring(0, unionSaleIds.Length - 1);
            }
            #endregion

            return saleDetailTmpList;
        }


        #endregion
        #region --台位数据上传--

        /// <summary>
        ///  主要用作台位数据补传【顺带审核清退的台位】(30分钟扫描一次本地未上传的点单信息)，多台同时操作不影响
        /// </summary>
        /// <returns></returns>
        public static void UploadTableTmpData()
        {
            // Only headers whose upflag marks them as not uploaded are picked up. TableUnionOrder
            // sets that flag to 0 on every table it changes.
            var saleMasterTmpList = saleMasterTmpBusiness.QueryNotUpFlagList();
            if (saleMasterTmpList == null || saleMasterTmpList.Count() <= 0)
                return;
            //组装同步参数
            List<Dictionary<object, object>> objDetailTmpDic = new List<Dictionary<object, object>>();  
            foreach (var saleMasterTmp in saleMasterTmpList)
            {
                Dictionary<object, object> dicDisc = new Dictionary<object, object>();
                //获取相关台位的菜品信息
                var saleDetailTmpList = saleDetailTmpBusiness.QuerySaleDetailList(saleMasterTmp.saleid);
                //获取做法数据
                var saleCookTmpList = saleDetailTmpBusiness.QuerySaleCookList(saleMasterTmp.saleid);
                // Each dish gets the cooking options that share its onlyid. If the dish query
                // returns null, the entry holds only the header.
                if (saleDetailTmpList != null)
                {
                    foreach (var detail in saleDetailTmpList)
                    {
                        //重新赋值订单做法信息
                        detail.cooklist = saleCookTmpList.FindAll(c => c.onlyid == detail.onlyid)?.ToList();
                    }
                    dicDisc.Add("apiSaleDetailTmpList", saleDetailTmpList);
                }
                dicDisc.Add("apiSaleMasterTmp", saleMasterTmp);
                objDetailTmpDic.Add(dicDisc);
            }
            //获取3天前清台台位【清退台位】
            var dtThreeBefore = DateTime.Now.AddDays(-3);
            // Tables cleared within the last three days are sent in the same batch.
            var listTableClear = saleMasterTmpBusiness.QueryLocalSaleTableClearList(dtThreeBefore);

            //同步本地台位数据
            CommBusiness.upLoadTableTmpDataMutex.WaitOne();
            // The shared mutex lets only one upload run at a time. WaitOne has no timeout, so a
            // second caller blocks until the first finishes. Releasing in finally frees it even if
            // the upload throws.
            try
            {
                apiSaleMasterTmpBusiness.batchUpLoadSaleMasterTmp(saleMasterTmpList, objDetailTmpDic, listTableClear);
            }
            finally
            {
                CommBusiness.upLoadTableTmpDataMutex.ReleaseMutex();
            }
        }
        #endregion

        #region --转菜转台入口--
        /// <summary>
        /// 转菜环节
        /// </summary>
        /// <param name="table">源台位信息</param>
        /// <returns>-1=验证失败；1=成功</returns>
        public static int ProductChangeTableCheck(tableMasterTmpDto table)
        {
            //台位判断
            if(table == null)
            {
                // Checks run in a fixed order: null, lock, free table, then clearing. The first
                // one that fails shows its message and returns -1.
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show("请选择有效的台位！", 3, "");
                return -1;
            }
            //检验是否锁台
            if (CheckIsLockTable(table, "2转菜转台") < 0)
            {
                // CheckIsLockTable has already shown its own message, so nothing more is shown
                // here.
                return -1;
            }

            //检验是否空台
            if (saleMasterTmpBusiness.isFreeTable(table))
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show("当前为空台，请开台后再进行转菜转台、操作", 3, "");
                return -1;
            }
            //清台中判断
            if (table.tmp.tablestatus == EnumTableStatus.ToBeCleared)
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show("当前处于清台状态、无法操作", 3, "");
                return -1;
            }
            return 1;
        }
        #endregion
    }
}
