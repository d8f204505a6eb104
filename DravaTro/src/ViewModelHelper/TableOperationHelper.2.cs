/*
 * Static helpers for table operations. They check a lock before an action, copy newly ordered
 * dishes to every table of a joined group and save them in one batch, build one combined bill for
 * a joined group, clear paid tables after a configured wait, and send unsent sale data to the
 * server. Every method uses the same static business objects declared at the top. The synchronous
 * methods show a message box and return -1 or null on failure. The two Task methods run on the
 * thread pool and return no result.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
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
using System.Threading.Tasks;

namespace DravaTro.ViewModelHelper
{
    public static class TableOperationHelper
    {
        /// <summary>
        /// These are static instances shared by every call in this class. apiSaleMasterTmpBusiness
        /// serves the joined-table lookup and the batch upload. The Host objects serve the lock
        /// check, detail reads, clearing and the joined save.
        /// </summary>
        public static IApiSaleMasterTmpBusiness apiSaleMasterTmpBusiness = new ApiSaleMasterTmpBusiness();
        public static IApiSaleDetailTmpBusiness apiSaleDetailTmpBusiness = new ApiSaleDetailTmpBusiness();

        public static ISaleMasterTmpBusiness saleMasterTmpBusiness = new SaleMasterTmpBusiness();
        public static ISaleDetailTmpBusiness saleDetailTmpBusiness = new SaleDetailTmpBusiness();


        public static IHostTableMasterTmpBusiness hostTableMasterTmpBusiness = new HostTableMasterTmpBusiness();
        public static IHostTableDetailTmpBusiness hostTableDetailTmpBusiness = new HostTableDetailTmpBusiness();

        public static IPrnModelBusiness prnModelBusiness = new PrnModelBusiness();
        public static IPrintService printService = new PrintService();

        /// <summary>
        /// 检查当前工作机是否允许锁台
        /// </summary>
        public static int CheckIsLockTable(tableMasterTmpDto tableMaster, string operType)
        {
            // Returns 1 when the table may be locked. A failed query, or an iRetValue of 1, tells
            // the user and returns -1. operType only appears in the message text.
            BusinessResult br = hostTableMasterTmpBusiness.GetLockStatus(tableMaster);

            if (br.Success == false)
            {
                CMessageBox.Show("锁台失败" + br.Message, 3);
                return -1;
            }

            // A successful query can still refuse. An iRetValue of 1 means the operation is not
            // allowed, so the caller must stop.
            if (br.iRetValue == 1)
            {
                CMessageBox.Show("锁台失败:桌台【" + tableMaster.name + "】不允许" + operType, 3);
                return -1;
            }

            return 1;
        }


        /// <summary>
        /// 已结账桌台超时自动清台
        /// </summary>
        public static Task TableWaitClear(List<tableMasterTmpDto> tableList)
        {
            // Runs on the thread pool and changes the passed table objects in place. The returned
            // Task only signals completion.
            return Task.Run(() =>
            {
                int waitMinutes = 0;
                // An empty, non-numeric, zero or negative setting leaves waitMinutes at 0 or
                // below, which turns automatic clearing off.
                int.TryParse(CommBusiness.tableParam.TableWaitClearTime, out waitMinutes);
                if (waitMinutes <= 0)
                {
                    return;
                }

                // Only tables in waitClear status with a recorded pay time qualify. Tables without
                // tmp are skipped, so the later paytime read cannot fail.
                List<tableMasterTmpDto> waitList = tableList.FindAll(c => c.tmp != null && c.tmp.tablestatus == EnumTableStatus.waitClear && c.tmp.paytime != default(DateTime));

                foreach (tableMasterTmpDto table in waitList)
                {
                    // Because of the && order, TableClear is only called once the wait has passed.
                    // With waitMinutes 5, a table paid 6 minutes ago is cleared, and one paid 4
                    // minutes ago is left for a later call. Local status and amount are reset only
                    // when the clear succeeds.
                    if ((DateTime.Now - table.tmp.paytime).TotalMinutes >= waitMinutes && hostTableMasterTmpBusiness.TableClear(table, false).Success)
                    {
                        table.tmp.tablestatus = EnumTableStatus.empty;
                        table.tmp.amt = 0;
                        Log4NetService.NotesToFile("桌台【" + table.name + "】自动清台");
                    }
                }
            });
        }


        /// <summary>
        /// 联台订单合并算菜
        /// </summary>
        /// <returns></returns>
        public static int TableUnionOrder(tableMasterTmpDto tableMasterTmp, List<t_sale_detail_tmpDto> detailList)
        {
            // Only detail rows with id 0 are copied to the joined tables. If there are none, the
            // method returns 1 without any server call.
            if (detailList.Any(c => c.id == 0) == false)
                return 1;

            List<t_sale_detail_tmpDto> newdetailList = detailList.FindAll(c => c.id == 0);

            // The joined group is found through the current table's unitableid. Any entry whose
            // saleid matches the current table is handled below as the current table.
            BusinessResult postbr = apiSaleMasterTmpBusiness.GetUnionTableInfoList(tableMasterTmp.tmp.unitableid);
            if (postbr.Success == false)
            {
                CMessageBox.Show("查询联台桌台信息出错" + postbr.Message, 3);
                return -1;
            }
            List<tableMasterTmpDto> unionTableMasterList = (List<tableMasterTmpDto>)postbr.Data;

            if (unionTableMasterList.Count <= 0)
            {
                CMessageBox.Show("联台桌台信息为空", 3);
                return -1;
            }

            //构建本地事务
            List<Dictionary<object, object>> dataList = new List<Dictionary<object, object>>();

            // Each table that gets through the loop adds one save entry and one print entry, so
            // both lists stay in step. A table skipped by continue gets neither.
            List<UpUnionPrnDto> unionPrnList = new List<UpUnionPrnDto>();
            UpUnionPrnDto unionPrn = new UpUnionPrnDto();

            foreach (tableMasterTmpDto tableMaster in unionTableMasterList)
            {
                //构建本地事务
                unionPrn = new UpUnionPrnDto();
                tableMasterTmpDto saleMaster = null;
                // Each table gets its own deep copy of the new rows, because the loop below
                // rewrites saleid and onlyid. The copies also become that table's save and print
                // data.
                List<t_sale_detail_tmpDto> saveSaleDetails = newdetailList.DeepClone();
                // For the current table, a clone of the caller's master is used, and the new rows
                // keep their own saleid and onlyid. No recalculation happens on this branch.
                if (tableMaster.tmp.saleid.Equals(tableMasterTmp.tmp.saleid))
                {
                    saleMaster = tableMasterTmp.DeepClone();
                }
                else
                {
                    // Other tables load their stored master and details. A failed or empty result
                    // is logged and shown, and that table is left out of the batch while the loop
                    // moves on.
                    BusinessResult getBr = hostTableDetailTmpBusiness.GetDetailList(tableMaster, true);
                    if (getBr.Success == false)
                    {
                        string msg = "桌台【" + tableMaster.name + "】计算出错";
                        Log4NetService.NotesToFile(msg);
                        CMessageBox.Show(msg, 3);
                        continue;
                    }

                    if (getBr.Data == null)
                    {
                        string msg = "桌台【" + tableMaster.name + "】计算出错";
                        Log4NetService.NotesToFile(msg);
                        CMessageBox.Show(msg, 3);
                        continue;
                    }

                    UpSaleMasterTmpParmDto parm = getBr.Data as UpSaleMasterTmpParmDto;
                    saleMaster = parm.tableMaster;
                    List<t_sale_detail_tmpDto> sourceDetails = parm.detailList;
                    
                    foreach (t_sale_detail_tmpDto saleDetail in saveSaleDetails)
                    {
                        // The copies are moved onto the target table's sale, and each gets a new
                        // onlyid. Each cooking note gets a new cookonlyid and is relinked to its
                        // dish's saleid and onlyid, so notes stay attached to the right dish.
                        saleDetail.saleid = tableMaster.tmp.saleid;

                        saleDetail.onlyid = CommBusiness.GetPrimaryID();

                        if (saleDetail.cooklist != null)
                        {
                            foreach (t_sale_cook_tmpDto cook in saleDetail.cooklist)
                            {
                                cook.cookonlyid = CommBusiness.GetPrimaryID();
                                cook.saleid = saleDetail.saleid;
                                cook.onlyid = saleDetail.onlyid;
                            }
                        }
                    }
                    // The other table's totals are recomputed over its stored rows plus the new
                    // ones, but only the new rows are saved below.
                    sourceDetails.AddRange(saveSaleDetails);

                    saleMasterTmpBusiness.MasterCalc(saleMaster, sourceDetails);
                }

                saleMaster.tmp.lockflag = 0;
                saleMaster.tmp.upflag = 0;

                // hangflag comes from the whole detailList the caller passed, not just the new
                // rows. It is 1 if any row has hangflag 1 and a callflag other than 1.
                saleMaster.tmp.hangflag = detailList.Any(c => c.hangflag == 1 && c.callflag != 1) ? 1 : 0;

                // A free table that receives dishes becomes open. Other statuses are kept.
                if (saleMaster.tmp.tablestatus == EnumTableStatus.free)
                {
                    saleMaster.tmp.tablestatus = EnumTableStatus.open;
                }

                //构建更新本地
                Dictionary<object, object> parmdic = new Dictionary<object, object>();
                // The save entry holds the JSON of the master's tmp and the JSON of the new rows
                // only.
                parmdic.Add("master", JsonConvert.SerializeObject(saleMaster.tmp));
                parmdic.Add("detaillist", JsonConvert.SerializeObject(saveSaleDetails));

                unionPrn.PrnMaster = saleMaster;
                unionPrn.PrndetailList = saveSaleDetails;

                dataList.Add(parmdic);
                unionPrnList.Add(unionPrn);
            }

            // All tables are saved in one call. It receives the per-table entries, the caller's
            // full detailList and the print entries. On failure the message is logged and shown,
            // and -1 is returned.
            BusinessResult br = hostTableMasterTmpBusiness.upUnionSaleMasterTmp(dataList, detailList, unionPrnList);
            if (br.Success == false)
            {
                Log4NetService.NotesToFile("上传本地出错:" + br.Message);
                CMessageBox.Show(br.Message, 3);
                return -1;
            }

            return 1;
        }


        /// <summary>
        /// 获取联台菜列表
        /// </summary>
        public static List<t_sale_detail_tmpDto> GetUnionSaleDetailList(tableMasterTmpDto tableMaster)
        {
            // Loads the whole joined group in one result. ArrayData[0] holds the sale masters and
            // ArrayData[1] the detail rows.
            BusinessResult br = hostTableDetailTmpBusiness.GetUnionALLDetailList(tableMaster, true);
            if (br.Success == false)
            {
                CMessageBox.Show("计算订单失败:" + br.Message, 3);
                return null;
            }

            if (br.ArrayData == null)
            {
                CMessageBox.Show("计算订单失败:ArrayData为空" + br.Message, 3);
                return null;
            }


            List<t_sale_master_tmpDto> saleMasterList = (List<t_sale_master_tmpDto>)br.ArrayData[0];
            // The guest count of the combined bill is the sum over all joined tables. For example,
            // 4 and 6 give 10.
            int customPersonNum = saleMasterList.Sum(c => c.personnum);

            List<t_sale_detail_tmpDto> detailList = (List<t_sale_detail_tmpDto>)br.ArrayData[1];

            if (detailList.Count <= 0)
            {
                CMessageBox.Show("计算订单失败:detailList长度是0", 3);
                return null;
            }

            // All rows and their cooking notes are moved onto the current table's saleid, so the
            // combined bill is computed as one sale.
            foreach (t_sale_detail_tmpDto item in detailList)
            {
                item.saleid = tableMaster.tmp.saleid;
                if (item.cooklist != null)
                {
                    foreach (t_sale_cook_tmpDto cook in item.cooklist)
                    {
                        cook.saleid = item.saleid;
                    }
                }
            }

            // Totals are computed over all rows. unionPayFlag is then set to 1, and personnum is
            // overwritten with the summed guest count.
            saleMasterTmpBusiness.MasterCalc(tableMaster, detailList);
            tableMaster.unionPayFlag = 1;

            tableMaster.tmp.personnum = customPersonNum;

            string tableids = "";
            string tablecodes = "";
            string saleids = "";
            string tableNames = "";
            // Builds comma-separated lists in the order of saleMasterList, then cuts off the
            // trailing comma, so tables 3 and 5 give "3,5". With no masters, the strings stay
            // empty and the union fields are left unchanged.
            foreach (t_sale_master_tmpDto item in saleMasterList)
            {
                tableids = tableids + item.tableid + ",";
                tablecodes = tablecodes + item.tablecode + ",";
                tableNames = tableNames + item.tablename + ",";
                saleids = saleids + item.saleid + ",";
            }
            if (string.IsNullOrWhiteSpace(tableids) == false)
            {
                tableMaster.unionTableIds = tableids.Substring(0, tableids.Length - 1);
                tableMaster.unionTableCodes = tablecodes.Substring(0, tablecodes.Length - 1);
                tableMaster.unionTablNames = tableNames.Substring(0, tableNames.Length - 1);
                tableMaster.unionSaleIds = saleids.Substring(0, saleids.Length - 1);
            }

            return detailList;
        }

        /// <summary>
        /// 上传本地桌台数据到服务器上
        /// </summary>
        public static Task UploadTableTmpData()
        {
            return Task.Run(() =>
            {
                // Only the masters returned by QueryNotUpFlagList are sent. With none, the method
                // ends before any server call, and table clear records are not sent either.
                List<t_sale_master_tmpDto> saleMasterList = saleMasterTmpBusiness.QueryNotUpFlagList();

                if (saleMasterList == null || saleMasterList.Count() <= 0)
                {
                    return;
                }

                List<Dictionary<object, object>> parmDicList = new List<Dictionary<object, object>>();


                foreach (t_sale_master_tmpDto item in saleMasterList)
                {
                    Dictionary<object, object> dic = new Dictionary<object, object>();

                    // Cooking notes are loaded once per sale and attached to each detail by
                    // matching onlyid. A sale without detail rows is still sent, with its master
                    // alone.
                    List<t_sale_detail_tmpDto> saveList = saleDetailTmpBusiness.QuerySaleDetailList(item.saleid);

                    List<t_sale_cook_tmpDto> cooklist = saleDetailTmpBusiness.QuerySaleCookList(item.saleid);

                    if (saveList != null)
                    {
                        foreach (t_sale_detail_tmpDto detail in saveList)
                        {
                            detail.cooklist = cooklist.FindAll(c => c.onlyid == detail.onlyid).ToList();
                        }
                        dic.Add("detailList", saveList);
                    }
                    dic.Add("wx_master", item);
                    parmDicList.Add(dic);
                }


                //table clear
                DateTime start = DateTime.Now.AddDays(-3);
                // Table clear records from the last three days are sent along with the sales.
                List<t_sale_table_clear> tableClearList = saleMasterTmpBusiness.QueryLocalSaleTableClearList(start);

                // The shared mutex lets only one upload run at a time. It is released in finally
                // on the thread that took it, so a failed upload does not leave later uploads
                // waiting forever.
                CommBusiness.upLoadTableTmpDataMutex.WaitOne();

                try
                {
                    apiSaleMasterTmpBusiness.batchUpLoadSaleMasterTmp(saleMasterList, parmDicList, tableClearList);
                }
                finally
                {
                    CommBusiness.upLoadTableTmpDataMutex.ReleaseMutex();
                }
            });
        }
    }
}
