/*
 * Routes every table-service operation to one of two back ends. When
 * HostCommBusiness.MainMachFlag() marks this till as the main one, the call goes to a local
 * TableMasterTmpBusiness; otherwise it goes to TableClientWebApiBusiness, which sends it to the
 * main till. The flag is read again on every call, so each request follows the current setting. On
 * the local path an exception becomes a failed BusinessResult carrying its message, and it is
 * usually also written to the log. Remote results are returned unchanged and are not wrapped, so
 * their exceptions reach the caller. The class keeps no state besides its three collaborators.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using AutoMapper;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.ClientWebApiBusiness;

using SeviceLayer;

using ComBusinessLayer.IClientWebApiBusiness;

namespace ComBusinessLayer.HostBusiness
{
    /// <summary>
    /// Each method pairs one local call with one remote call that serve the same operation. A
    /// change to an operation therefore usually needs both branches kept in step, including the
    /// extra boolean each branch passes.
    /// </summary>
    public class HostTableMasterTmpBusiness : IHostTableMasterTmpBusiness
    {
        /// <summary>
        /// Remote table operations, used only when this till is not the main one. It is created
        /// with the instance, so every instance holds its own client.
        /// </summary>
        ITableClientWebApiBusiness clientTableBiz = new TableClientWebApiBusiness();
        /// <summary>
        /// Used only by GetSyncDateTime, to ask the main till for its sync time.
        /// </summary>
        ISyncClientWebApiBusiness clientSyncBiz = new SyncClientWebApiBusiness();
        /// <summary>
        /// Local table operations, used only when this till is the main one.
        /// </summary>
        ITableMasterTmpBusiness hostTableBiz = new TableMasterTmpBusiness();

        /// <summary>
        /// Unlike the other methods, the local call here is not inside a try block, so its
        /// exceptions reach the caller. A null return only ever means the remote request reported
        /// failure.
        /// </summary>
        public DateTime? GetSyncDateTime()
        {
            if (HostCommBusiness.MainMachFlag())
            {
                return hostTableBiz.GetSyncDateTime();
            }
            // Asks the main till with an empty argument. On success, Data is expected to hold the
            // text of a JSON object.
            var result = clientSyncBiz.GetHostSyncTime("");
            if (result.Success)
            {
                // Data is converted to a string and parsed. Text that is not a JSON object makes
                // the cast throw, and nothing here catches that exception.
                JObject dataJson = (JObject)JsonConvert.DeserializeObject(result.Data.ToString());
                // A missing synctime key gives DateTime.MinValue rather than null, because
                // Convert.ToDateTime maps a null object to that value.
                return Convert.ToDateTime(dataJson["synctime"]);
            }
            else
            {
                // The failure is logged, and null tells the caller that no time is known.
                Log4NetService.NotesToFile("获取主机同步时间异常：" + result.Message);
                return null;
            }
        }


        /// <summary>
        /// tablestatus defaults to "99" and pagetype to 0 on both paths. The remote call receives
        /// an extra false between those two arguments.
        /// </summary>
        public BusinessResult GetTableInfoList(string areaid, string code, int pagesize, int page, string tablestatus = "99", int pagetype = 0)
        {
            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.GetMasterTableList(areaid, code, pagesize, page, tablestatus, pagetype);
                }
                catch (Exception e)
                {
                    // The message is logged and then returned with the same prefix, so the caller
                    // sees the failure text without reading the log.
                    Log4NetService.NotesToFile("获取餐桌列表异常：" + e.Message);
                    businessResult = new BusinessResult(false, "获取餐桌列表异常：" + e.Message);
                }
            }
            else
            {
                // Returned as is: a remote failure arrives inside the result and leaves no log
                // entry here.
                return clientTableBiz.GetMasterTableList(areaid, code, pagesize, page, tablestatus, false, pagetype);
            }

            return businessResult;
        }
        /// <summary>
        /// Asks for the lock state of the given table. The remote request adds false as its last
        /// argument, and on the local path a failure is logged and returned.
        /// </summary>
        public BusinessResult GetLockStatus(tableMasterTmpDto tableMaster)
        {
            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.GetLockStatus(tableMaster);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("获取锁定异常：" + e.Message);
                    businessResult = new BusinessResult(false, "获取锁定异常：" + e.Message);
                }
            }
            else
            {
                return clientTableBiz.GetTableLockStatus(tableMaster, false);
            }

            return businessResult;
        }


        /// <summary>
        /// 锁餐厅信息
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="flag">0取消锁1加锁</param>
        /// <returns></returns>
        public BusinessResult TableLock(tableMasterTmpDto tableMaster, int flag, bool showloading = true)
        {
            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.TableLock(tableMaster, flag);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("锁定异常：" + e.Message);
                    businessResult = new BusinessResult(false, "锁定异常：" + e.Message);
                }
            }
            else
            {
                return clientTableBiz.TableLock(tableMaster, flag, showloading);
            }

            return businessResult;
        }


        /// <summary>
        /// 敞开口点餐 
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        public BusinessResult TableOpeFull(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.TableOpeFull(tableMaster, showloading);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("敞开口点餐异常：" + e.Message);
                    businessResult = new BusinessResult(false, "敞开口点餐异常：" + e.Message);
                }
            }
            else
            {
                return clientTableBiz.TableOpeFull(tableMaster, showloading);
            }
            return businessResult;
        }



        /// <summary>
        /// The table, the detail list and the status value are passed through unchanged to
        /// whichever path runs. On both paths the last argument is given as true.
        /// </summary>
        public BusinessResult TableOpeFullOrderDishes(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, EnumTableStatus tablestatus, bool isasync = true)
        {
            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.TableOpeFullOrderDishes(tableMaster, detailList, tablestatus, true);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("敞开口点餐异常2：" + e.Message);
                    businessResult = new BusinessResult(false, "敞开口点餐异常2：" + e.Message);
                }
            }
            else
            {
                return clientTableBiz.TableOpeFullOrderDishes(tableMaster, detailList, tablestatus, true);
            }

            return businessResult;
        }


        /// <summary>
        /// The local call always receives true as its last argument. Only the remote call receives
        /// the caller's showloading.
        /// </summary>
        public BusinessResult KuiCanPrintTmp(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool showloading = true)
        {
            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.KuiCanPrintTmp(tableMaster, detailList, true);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("敞开口点餐异常：" + e.Message);
                    businessResult = new BusinessResult(false, "敞开口点餐异常：" + e.Message);
                }
            }
            else
            {
                return clientTableBiz.KuiCanPrintTmp(tableMaster, detailList, showloading);
            }

            return businessResult;
        }


        /// <summary>
        /// 保存已会餐的临时消费信息
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public BusinessResult upSaleMasterTmp(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool showloading = true)
        {
            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.upSaleMasterTmp(tableMaster, detailList, true);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("保存已会餐的临时消费信息异常：" + e.Message);
                    businessResult = new BusinessResult(false, "保存已会餐的临时消费信息异常：" + e.Message);
                }
            }
            else
            {
                return clientTableBiz.UpSaleMasterTmp(tableMaster, detailList, showloading);
            }

            return businessResult;
        }

        /// <summary>
        /// 餐桌清台
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        public BusinessResult TableClear(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.TableClear(tableMaster, showloading);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("餐桌清台异常：" + e.Message);
                    businessResult = new BusinessResult(false, "餐桌清台异常：" + e.Message);
                }
            }
            else
            {
                return clientTableBiz.TableClear(tableMaster, showloading);
            }

            return businessResult;
        }


        /// <summary>
        /// 撤台
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        public BusinessResult TableCancel(tableMasterTmpDto tableMaster)
        {
            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.TableCancel(tableMaster, true);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("撤台异常：" + e.Message);
                    businessResult = new BusinessResult(false, "撤台异常：" + e.Message);
                }
            }
            else
            {
                return clientTableBiz.TableCancel(tableMaster, false);
            }

            return businessResult;
        }


        /// <summary>
        /// inTableDto is optional and is forwarded as null when omitted. The remote call adds false
        /// as its last argument.
        /// </summary>
        public BusinessResult updateSaleMasterTmp(tableMasterTmpDto masterTmpDto, tableMasterTmpDto inTableDto = null)
        {
            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.updateSaleMasterTmp(masterTmpDto, inTableDto);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("验证时间异常：" + e.Message);
                    businessResult = new BusinessResult(false, "验证时间异常：" + e.Message);
                }
            }
            else
            {
                return clientTableBiz.UpdateSaleMasterTmp(masterTmpDto, inTableDto, false);
            }

            return businessResult;
        }



        /// <summary>
        /// 换台
        /// </summary>
        /// <param name="outTable"></param>
        /// <param name="inTable"></param>
        /// <returns></returns>
        public BusinessResult TableChange(tableMasterTmpDto outTable, tableMasterTmpDto inTable)
        {
            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.TableChange(outTable, inTable);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("换台异常：" + e.Message);
                    businessResult = new BusinessResult(false, "换台异常：" + e.Message);
                }
            }
            else
            {
                return clientTableBiz.TableChange(outTable, inTable, false);
            }

            return businessResult;
        }



        /// <summary>
        /// The local call takes no showloading, and the remote call is always given true whatever
        /// the caller passed.
        /// </summary>
        public BusinessResult TableToBeClear(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.TableToBeClear(tableMaster);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("主机置为待清台异常：" + e.Message);
                    businessResult = new BusinessResult(false, "主机置为待清台异常：" + e.Message);
                }
            }
            else
            {
                return clientTableBiz.TableToBeClear(tableMaster, true);
            }
            return businessResult;
        }

        /// <summary>
        /// There is no showloading parameter; the remote call is always given true. A local failure
        /// is logged and returned as a failed result.
        /// </summary>
        public BusinessResult TableToBePrePaid(tableMasterTmpDto tableMaster)
        {
            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.TableToBePrePaid(tableMaster);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("主机置为待结账异常：" + e.Message);
                    businessResult = new BusinessResult(false, "主机置位待结账异常：" + e.Message);
                }
            }
            else
            {
                return clientTableBiz.TableToBePrePaid(tableMaster, true);
            }
            return businessResult;
        }


        /// <summary>
        /// 合并餐桌
        /// </summary>
        /// <param name="dicList"></param>
        /// <returns></returns>
        public BusinessResult upUnionSaleMasterTmp(List<Dictionary<object, object>> dicList, List<t_sale_detail_tmpDto> detailList = null, List<UpUnionPrnDto> prnDataTmpDtolist = null)
        {
            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.upUnionSaleMasterTmp(dicList, detailList, prnDataTmpDtolist);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("合并餐桌异常：" + e.Message);
                    businessResult = new BusinessResult(false, "合并餐桌异常：" + e.Message);
                }
            }
            else
            {
                return clientTableBiz.UpUnionSaleMasterTmp(dicList, detailList, prnDataTmpDtolist, true);
            }

            return businessResult;
        }


        /// <summary>
        /// 餐桌锁定
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="flag">0取消锁1加锁</param>
        /// <returns></returns>
        public BusinessResult TableLockByUnion(tableMasterTmpDto tableMaster, int flag, bool showloading = true)
        {
            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.TableLockByUnion(tableMaster, flag);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("餐桌锁定异常：" + e.Message);
                    businessResult = new BusinessResult(false, "餐桌锁定异常：" + e.Message);
                }
            }
            else
            {
                return clientTableBiz.TableLockByUnion(tableMaster, flag, showloading);
            }

            return businessResult;
        }


        /// <summary>
        /// 获取可合并餐台
        /// </summary>
        /// <param name="areaid"></param>
        /// <param name="code"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <param name="masterTable"></param>
        /// <returns></returns>
        public BusinessResult GetCanUniTables(string areaid, string code, int pagesize, int page, t_table_infoDto masterTable)
        {
            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.GetCanUniTables(areaid, code, pagesize, page, masterTable.tableid);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("获取可合并餐台异常：" + e.Message);
                    businessResult = new BusinessResult(false, "获取可合并餐台异常：" + e.Message);
                }
            }
            else
            {
                return clientTableBiz.GetCanUniTables(areaid, code, pagesize, page, masterTable, false);
            }
            return businessResult;
        }


        /// <summary>
        /// 合并餐桌
        /// </summary>
        /// <param name="tableid"></param>
        /// <param name="unionList"></param>
        /// <param name="cancelList"></param>
        /// <returns></returns>
        public BusinessResult TableUnion(string tableid, List<tableMasterTmpDto> unionList, List<tableMasterTmpDto> cancelList)
        {
            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.TableUnion(tableid, unionList, cancelList, true);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("合并餐桌异常：" + e.Message);
                    businessResult = new BusinessResult(false, "合并餐桌异常：" + e.Message);
                }
            }
            else
            {
                return clientTableBiz.TableUnion(tableid, unionList, cancelList, true);
            }

            return businessResult;
        }

        /// <summary>
        /// There is no showloading parameter; both paths receive true as the last argument.
        /// </summary>
        public BusinessResult TableDaTai(tableMasterTmpDto table)
        {
            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.TableDaTai(table, true);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("打台异常：" + e.Message);
                    businessResult = new BusinessResult(false, "打台异常：" + e.Message);
                }
            }
            else
            {
                return clientTableBiz.TableDaTai(table, true);
            }

            return businessResult;
        }

        /// <summary>
        /// Runs the same cancel calls as TableCancel, with the same arguments: true on the local
        /// path and false on the remote one. Only the failure text differs, and the local failure
        /// is not written to the log.
        /// </summary>
        public BusinessResult DishGuQing(tableMasterTmpDto tableMaster)
        {

            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.TableCancel(tableMaster, true);
                }
                catch (Exception e)
                {
                    businessResult = new BusinessResult(false, "估清异常：" + e.Message);
                }
            }
            else
            {
                return clientTableBiz.TableCancel(tableMaster, false);
            }

            return businessResult;
        }

        /// <summary>
        /// 换台界面   获取可以继续添加的餐台（台桌状态改变）
        /// </summary>
        /// <param name="areaid"></param>
        /// <param name="code"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <param name="masterTable"></param>
        /// <returns></returns>
        public BusinessResult GetCanAddTables(string areaid, string code, int pagesize, int page, t_table_infoDto masterTable)
        {
            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.GetCanAddTables(areaid, code, pagesize, page, masterTable.tableid);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("可合并餐台异常：" + e.Message);
                    businessResult = new BusinessResult(false, "可合并餐台异常：" + e.Message);
                }
            }
            else
            {
                return clientTableBiz.GetCanAddTables(areaid, code, pagesize, page, masterTable, false);
            }

            return businessResult;
        }

        /// <summary>
        /// 菜品下单
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="detailList"></param>
        /// <param name="unionFlag"></param>
        /// <returns></returns>
        public BusinessResult SaveProduct(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool unionFlag = false, bool showloading = true)
        {
            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.SaveProduct(tableMaster, detailList, unionFlag, true);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("菜品下单异常：" + e.Message);
                    businessResult = new BusinessResult(false, "菜品下单异常：" + e.Message);
                }
            }
            else
            {
                return clientTableBiz.SaveProduct(tableMaster, detailList, unionFlag, showloading);
            }
            return businessResult;
        }


        /// <summary>
        /// 批量更新临时消费数据
        /// </summary>
        /// <param name="tableDtos"></param>
        /// <returns></returns>
        public BusinessResult BatchUpdateSaleTmpData(List<UpSaleMasterTmpParmDto> tableDtos, bool showloading = true)
        {
            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.BatchUpdateSaleTmpData(tableDtos);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("批量更新临时消费数据异常：" + e.Message);
                    businessResult = new BusinessResult(false, "批量更新临时消费数据异常：" + e.Message);
                }
            }
            else
            {
                return clientTableBiz.BatchUpdateSaleTmpData(tableDtos, showloading);
            }

            return businessResult;
        }

        /// <summary>
        /// 退菜
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public BusinessResult CancelReturnList(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool showloading = true)
        {
            BusinessResult businessResult;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    businessResult = hostTableBiz.CancelReturnList(tableMaster, detailList);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("退菜异常：" + e.Message);
                    businessResult = new BusinessResult(false, "退菜异常：" + e.Message);
                }
            }
            else
            {
                return clientTableBiz.CancelReturnList(tableMaster, detailList, showloading);
            }

            return businessResult;
        }

    }
}
