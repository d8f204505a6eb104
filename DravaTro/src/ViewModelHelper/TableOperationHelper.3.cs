/*
 * Static helper for restaurant table operations, with every method using the shared business and
 * print service instances below. CheckIsLockTable returns 1 or -1 and shows a message on failure.
 * TableWaitClear clears, on a background task, tables that have waited past a configured time
 * after payment. TableUnionOrder copies newly added order lines onto every table of a union group
 * and saves them in one batch call. GetUnionSaleDetailList gathers all union tables into one bill,
 * and UploadTableTmpData pushes orders not yet uploaded to the cloud.
 */
using ComBusinessLayer;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using Models;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using Newtonsoft.Json;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using StyleCommon.FrmManage;
using StyleCommon.UserControlHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DravaTro.ViewModelHelper
{
    public static class TableOperationHelper
    {
        /// <summary>
        /// Shared business objects are created once when the type initialises and are reused by
        /// every caller, including the background tasks below.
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
        /// 检查是否已被锁定
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        public static int CheckIsLockTable(tableMasterTmpDto tableMaster, string operType)
        {
            // The lock status comes back in iRetValue, and a value of 1 means another employee
            // holds the table.
            BusinessResult result = hostTableMasterTmpBusiness.GetLockStatus(tableMaster);
            if (!result.Success)
            {
                CMessageBox.Show("查询桌台时出错：" + result.Message, 3);
                return -1;
            }

            if (result.iRetValue == 1)
            {
                // operType is appended to the message to describe the blocked action.
                CMessageBox.Show("【" + tableMaster.name + "】已被其他员工锁定" + operType, 3);
                return -1;
            }
            // Callers test for 1 as success and -1 as refusal or error; a message box has already
            // been shown in the -1 case.
            return 1;
        }


        /// <summary>
        /// 等待自动清台
        /// </summary>
        public static Task TableWaitClear(List<tableMasterTmpDto> tableList)
        {
            return Task.Run(() =>
            {
                int waitTimer = 0;
                // TryParse leaves waitTimer at 0 for unparsable text, so a missing, invalid, zero
                // or negative setting turns auto-clear off.
                int.TryParse(CommBusiness.tableParam.TableWaitClearTime, out waitTimer);
                if (waitTimer <= 0)
                {
                    return;
                }

                // Only tables with a temp record, WaitClear status and a real payment time are
                // checked, so an unset paytime never triggers a clear.
                foreach (var item in tableList.FindAll(c => c.tmp != null && c.tmp.tablestatus == EnumTableStatus.WaitClear && c.tmp.paytime!=DateTime.MinValue))
                {
                    // Example: with a setting of 10 and a payment made 12 minutes ago, 12 >= 10,
                    // so the table is cleared.
                    if ((DateTime.Now - item.tmp.paytime).TotalMinutes >= waitTimer)
                    {
                        BusinessResult busResult_2 = hostTableMasterTmpBusiness.TableClear(item, false);
                        if (busResult_2.Success)
                        {
                            //设置为空台
                            item.tmp.tablestatus = EnumTableStatus.Empty;
                            item.tmp.amt = 0.00M;

                            SeviceLayer.Log4NetService.NotesToFile("【自动清台】" + item.name + "清台成功");
                        }
                    }
                }
            });
        }


        /// <summary>
        /// 桌台并台
        /// </summary>
        /// <param name="tableMasterTmp">主台</param>
        /// <param name="detailList">主台订单列表</param>
        /// <returns></returns>
        public static int TableUnionOrder(tableMasterTmpDto tableMasterTmp, List<t_sale_detail_tmpDto> detailList)
        {
            // A detail id of 0 marks a line not yet saved, and only such lines are spread across
            // the union tables.
            if (!detailList.Any(c => c.id == 0))
            {
                //没有新增的商品明细,无需合并
                return 1;
            }

            //新增的商品明细
            List<t_sale_detail_tmpDto> addDetailList = detailList.FindAll(c => c.id == 0);

            //获取联台台桌列表
            BusinessResult busResult = apiSaleMasterTmpBusiness.GetUnionTableInfoList(tableMasterTmp.tmp.unitableid);
            // On failure nothing is written and -1 is returned.
            if (!busResult.Success)
            {
                CMessageBox.Show("获取台桌列表出错：" + busResult.Message, 3);
                return -1;
            }

            List<tableMasterTmpDto> tableMasterTmpNew = (List<tableMasterTmpDto>)busResult.Data;

            // An empty union list is treated as an error, since the primary table itself should be
            // among the results.
            if (tableMasterTmpNew.Count <= 0)
            {
                CMessageBox.Show("数据抓取出错", 3);
                return -1;
            }

            List<Dictionary<object, object>> paramaList = new List<Dictionary<object, object>>();
            List<UpUnionPrnDto> unionPrnList = new List<UpUnionPrnDto>();
            // A fresh print entry is created at the top of each loop pass, so this first instance
            // is never added.
            UpUnionPrnDto itemuPrn = new UpUnionPrnDto();
            foreach (var item in tableMasterTmpNew)
            {
                itemuPrn = new UpUnionPrnDto();

                tableMasterTmpDto tableMaster = null;
                //合并到本台的新增明细
                List<t_sale_detail_tmpDto> newlist = ObjectCopierExtensions.DeepClone(addDetailList);

                // The primary table uses a clone of its own master as the caller already computed
                // it, and its new lines keep their saleid and onlyid.
                if (item.tmp.saleid.Equals(tableMasterTmp.tmp.saleid))
                {
                    tableMaster = ObjectCopierExtensions.DeepClone(tableMasterTmp);
                }
                else
                {
                   
                    //获取桌台的订单信息
                    BusinessResult detailListResult = hostTableDetailTmpBusiness.GetDetailList(item, true);
                    // A table whose details cannot be read is logged, reported and skipped, while
                    // the remaining tables are still processed and saved.
                    if (!detailListResult.Success)
                    {
                        string msg = "查询【" + item.name + "】数据未成功，请联系管理员!";
                        Log4NetService.NotesToFile(msg);
                        CMessageBox.Show(msg, 3);
                        continue;
                    }
                    if (detailListResult.Data == null)
                    {
                        string msg = "查询【" + item.name + "】数据未成功2，请联系管理员!";
                        Log4NetService.NotesToFile(msg);
                        CMessageBox.Show(msg,3);
                        continue;
                    }

                    UpSaleMasterTmpParmDto upSaleMasterTmp = detailListResult.Data as UpSaleMasterTmpParmDto;

                    tableMaster = upSaleMasterTmp.tableMaster;
                    //订单合并（其他台）
                    List<t_sale_detail_tmpDto> detailList_oth = upSaleMasterTmp.detailList;

                    // Each cloned line is moved to this table's sale and given a new onlyid, and
                    // its cooking items get new cook ids plus the parent's keys, so copies on
                    // different tables never share keys.
                    foreach (var item_2 in newlist)
                    {
                        item_2.saleid = item.tmp.saleid;
                        item_2.onlyid = CommBusiness.GetPrimaryID();
                        if (item_2.cooklist != null)
                        {
                            foreach (var item3 in item_2.cooklist)
                            {
                                item3.cookonlyid = CommBusiness.GetPrimaryID();
                                item3.saleid = item_2.saleid;
                                item3.onlyid = item_2.onlyid;
                            }
                        }
                    }
                    // Totals for the other table are recalculated over its existing lines plus the
                    // copied ones.
                    detailList_oth.AddRange(newlist);
                    //并台商品明细
                    saleMasterTmpBusiness.MasterCalc(tableMaster, detailList_oth);
                }

                // The saved master is unlocked and marked not uploaded, and it is flagged as hung
                // if any line in the primary's full list is hung.
                tableMaster.tmp.lockflag = 0;
                tableMaster.tmp.upflag = 0;//入库种表示未上传状态
                tableMaster.tmp.hangflag = detailList.Any(c => c.hangflag == 1) ? 1 : 0;
                // A table still shown as Lock is turned back to HaveFood once its order is saved.
                if (tableMaster.tmp.tablestatus == EnumTableStatus.Lock)
                    tableMaster.tmp.tablestatus = EnumTableStatus.HaveFood;

                var dict = new Dictionary<object, object>();
                // Each table contributes one entry holding its serialized master and only the
                // lines newly merged into it.
                dict.Add("tableMaster", Newtonsoft.Json.JsonConvert.SerializeObject(tableMaster.tmp));
                dict.Add("unionOrderDetailList", Newtonsoft.Json.JsonConvert.SerializeObject(newlist));

                // The same master and new lines are kept for printing the union bill.
                itemuPrn.PrnMaster = tableMaster;            //将联台主桌数据 转为账单数据
                itemuPrn.PrndetailList = newlist;   //将联台主台 账单商品数据 转为账单数据

                paramaList.Add(dict);//参数集合
                unionPrnList.Add(itemuPrn);   //账单数据集合
            }

            // All tables are saved in one call together with the primary's full detail list and
            // the print data.
            BusinessResult busResult4 = hostTableMasterTmpBusiness.upUnionSaleMasterTmp(paramaList, detailList, unionPrnList);
            if (!busResult4.Success)
            {
                Log4NetService.NotesToFile("合并桌台出错：" + busResult4.Message);
                CMessageBox.Show(busResult4.Message, 3);
                return -1;
            }
            return 1;
        }
        /// <summary>
        /// 获取桌台联台订单列表
        /// </summary>
        public static List<t_sale_detail_tmpDto> GetUnionSaleDetailList(tableMasterTmpDto tableMaster)
        {
            //获取桌台的订单信息
            BusinessResult detailListResult = hostTableDetailTmpBusiness.GetUnionALLDetailList(tableMaster, true);
            // Any failure shows a message and returns null, which callers must handle.
            if (!detailListResult.Success)
            {
                CMessageBox.Show("查询订单出错：" + detailListResult.Message, 3);
                return null;
            }
            // ArrayData holds the union masters at index 0 and all their detail lines at index 1.
            object[] arrayData = (object[])detailListResult.ArrayData;
            if (arrayData == null)
            {
                CMessageBox.Show("查询订单出错：" + detailListResult.Message, 3);
                return null;
            }


            List<t_sale_master_tmpDto> tmpstList = (List<t_sale_master_tmpDto>)arrayData[0];
            //对应人数
            int persionNum = tmpstList.Sum(c => c.personnum);
            List<t_sale_detail_tmpDto> detailList = (List<t_sale_detail_tmpDto>)arrayData[1];
            if (detailList.Count<=0)
            {
                CMessageBox.Show("该桌是空台", 3);
                return null;
            }
            // Every line and cooking item is re-pointed to the primary's saleid so MasterCalc
            // totals them as one bill.
            foreach (var item in detailList)
            {
                item.saleid = tableMaster.tmp.saleid;
                if (item.cooklist != null)
                {
                    foreach (var item1 in item.cooklist)
                    {
                        item1.saleid = item.saleid;
                    }
                }
            }

            //计算商品明细
            saleMasterTmpBusiness.MasterCalc(tableMaster, detailList);
            // The flag marks the primary master as paying for the whole union group at once.
            tableMaster.unionPayFlag = 1;//统一收款联台桌

            tableMaster.tmp.personnum = persionNum;

            string tableIds = "";
            string tableCodes = "";
            string saleIds = "";

            // Ids are joined with a trailing comma that is trimmed below; for tables 3 and 7 the
            // ids become "3,7".
            foreach (t_sale_master_tmpDto saleMaster in tmpstList)
            {
                tableIds += saleMaster.tableid + ",";
                tableCodes += saleMaster.tablecode + ",";
                saleIds += saleMaster.saleid + ",";
            }
            // With no masters the strings stay empty and the union fields are left unchanged.
            if (!string.IsNullOrWhiteSpace(tableIds))
            {
                tableMaster.unionTableIds = tableIds.Substring(0, tableIds.Length - 1);
                tableMaster.unionTableCodes = tableCodes.Substring(0, tableCodes.Length - 1);
                tableMaster.unionSaleIds = saleIds.Substring(0, saleIds.Length - 1);
            }

            return detailList;
        }



        /// <summary>
        /// 未上传订单推单到云端
        /// </summary>
        public static Task UploadTableTmpData()
        {
            return Task.Run(() =>
            {
                // Only orders whose upload flag is still unset are returned here.
                List<t_sale_master_tmpDto> saleMasterList = TableOperationHelper.saleMasterTmpBusiness.QueryNotUpFlagList();

                if (saleMasterList == null || saleMasterList.Count() <= 0)
                {
                    return;
                }

                List<Dictionary<object, object>> upBillingParmaList = new List<Dictionary<object, object>>();

                foreach (t_sale_master_tmpDto t_sale_master_tmpDto in saleMasterList)
                {

                    Dictionary<object, object> upBillingParma = new Dictionary<object, object>();

                    // Detail lines and cooking items are read separately for each order.
                    List<t_sale_detail_tmpDto> detailList = saleDetailTmpBusiness.QuerySaleDetailList(t_sale_master_tmpDto.saleid);

                    List<t_sale_cook_tmpDto> cookList = TableOperationHelper.saleDetailTmpBusiness.QuerySaleCookList(t_sale_master_tmpDto.saleid);
                    if (detailList != null)
                    {
                        foreach (var detail in detailList)
                        {
                            // Cooking items are attached to their detail line by matching onlyid.
                            detail.cooklist = cookList.FindAll(c => c.onlyid == detail.onlyid).ToList();
                        }

                        // The detail key is only added when details were found, while the master
                        // key is always added.
                        upBillingParma.Add("t_sale_detail_tmp", detailList);
                    }

                    upBillingParma.Add("t_sale_master_tmp", t_sale_master_tmpDto);
                    upBillingParmaList.Add(upBillingParma);
                }

                // Table-clear records from the last three days go up in the same batch.
                DateTime upTime = DateTime.Now.AddDays(-3);

                List<t_sale_table_clear> tableClearList = TableOperationHelper.saleMasterTmpBusiness.QueryLocalSaleTableClearList(upTime);

                TableOperationHelper.apiSaleMasterTmpBusiness.batchUpLoadSaleMasterTmp(saleMasterList, upBillingParmaList, tableClearList);
            });
        }
    }
}
