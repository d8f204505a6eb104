/*
 * Sends each table operation (listing tables, locking, opening, ordering, clearing, cancelling,
 * changing and uniting tables, and updating temporary sale masters) either to the local database
 * layer or to a web API client. Every method first calls HostCommBusiness.MainMachFlag(). When it
 * is true, the work goes to _Business inside a try/catch that turns any exception into a failed
 * BusinessResult. Otherwise the method returns the client's result directly, with no catch, so
 * client exceptions reach the caller. The three fields are created once per instance and shared by
 * all methods, and no call order between methods is required.
 */
using Models.DtoModels;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.HostBusiness
{
    public class HostTableMasterTmpBusiness : IHostBusiness.IHostTableMasterTmpBusiness
    {
        /// <summary>
        /// 客户端
        /// </summary>
        IClientWebApiBusiness.ITableClientWebApiBusiness _ClientTableClientWebApiBusiness = new ClientWebApiBusiness.TableClientWebApiBusiness();

        /// <summary>
        /// Used only by GetSyncDateTime, when this machine is not the main one, to ask the host for
        /// its sync time.
        /// </summary>
        private IClientWebApiBusiness.ISyncClientWebApiBusiness _SyncClientBusiness = new ClientWebApiBusiness.SyncClientWebApiBusiness();

        /// <summary>
        /// 数据库操作
        /// </summary>
        private IHostBusiness.ITableMasterTmpBusiness _Business = new TableMasterTmpBusiness();

        /// <summary>
        /// 获取本地更新时间
        /// </summary>
        /// <returns></returns>
        public DateTime? GetSyncDateTime()
        {
            // The main machine holds the data, so it reads the time from its own database layer
            // and returns it directly, including a null it may get back.
            if (HostCommBusiness.MainMachFlag())
            {
                return _Business.GetSyncDateTime();
            }
            else
            {
                var customerid = "";
                // The empty customerid is sent unchanged; nothing here fills it in.
                var result = _SyncClientBusiness.GetHostSyncTime(customerid);
                if (result.Success)
                {
                    // Convert.ToDateTime(object) returns DateTime.MinValue when Data is null and
                    // throws FormatException when the text cannot be parsed. That exception is not
                    // caught here.
                    return Convert.ToDateTime(result.Data);
                }
                // A failed remote call is only logged. Control then falls through to the null
                // return, so callers see null rather than an error message.
                SeviceLayer.Log4NetService.NotesToFile("本机通讯错误信息：" + result.Message);
            }
            // This line is reached only from the failed remote branch, because the main branch
            // returns earlier.
            return null;
        }


        /// <summary>
        /// tablestatus defaults to 99 and is passed on unchanged on both paths. The remote call
        /// always passes false as its trailing flag.
        /// </summary>
        public BusinessResult GetTableInfoList(string areaid, string code, int pagesize, int page, int tablestatus = 99)
        {
            // This stays null on the main path only if _Business itself returns null, because the
            // catch always assigns a value.
            BusinessResult result = null;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    result = _Business.GetMasterTableList(areaid, code, pagesize, page, tablestatus);
                }
                catch (Exception ex)
                {
                    // The exception text is written twice: to the log with an "@1" prefix and into
                    // the returned failure message with an "@2" prefix. This shows whether a
                    // message came from the log or from the result.
                    SeviceLayer.Log4NetService.NotesToFile("@1本机通讯错误信息：" + ex.Message);
                    result = new BusinessResult(false, "@2本机通讯错误信息：" + ex.Message);
                }
            }
            else
            {
                // The remote path returns early with no try/catch, so the method's final return is
                // reached only on the main path.
                return _ClientTableClientWebApiBusiness.GetMasterTableList(areaid, code, pagesize, page, tablestatus, false);
            }
            return result;
        }

        /// <summary>
        /// Reads the lock status of the given table. The remote call passes false as its trailing
        /// flag.
        /// </summary>
        public BusinessResult GetLockStatus(tableMasterTmpDto tableMaster)
        {
            BusinessResult result = null;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    result = _Business.GetLockStatus(tableMaster);
                }
                catch (Exception ex)
                {
                    SeviceLayer.Log4NetService.NotesToFile("@1本机通讯错误信息：" + ex.Message);
                    result = new BusinessResult(false, "@2本机通讯错误信息：" + ex.Message);
                }
            }
            else
            {
                return _ClientTableClientWebApiBusiness.GetTableLockStatus(tableMaster, false);
            }
            return result;
        }

        /// <summary>
        /// flag is forwarded as is on both paths. showloading reaches only the remote call, because
        /// the local TableLock takes just the table and the flag.
        /// </summary>
        public BusinessResult TableLock(tableMasterTmpDto tableMaster, int flag, bool showloading = true)
        {
            BusinessResult result = null;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    result = _Business.TableLock(tableMaster, flag);
                }
                catch (Exception ex)
                {
                    SeviceLayer.Log4NetService.NotesToFile("@1本机通讯错误信息：" + ex.Message);
                    result = new BusinessResult(false, "@2本机通讯错误信息：" + ex.Message);
                }
            }
            else
            {
                return _ClientTableClientWebApiBusiness.TableLock(tableMaster, flag,showloading);
            }
            return result;
        }

        /// <summary>
        /// showloading is forwarded to both the local and the remote TableOpeFull.
        /// </summary>
        public BusinessResult TableOpeFull(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            BusinessResult result = null;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    result = _Business.TableOpeFull(tableMaster, showloading);
                }
                catch (Exception ex)
                {
                    SeviceLayer.Log4NetService.NotesToFile("@1本机通讯错误信息：" + ex.Message);
                    result = new BusinessResult(false, "@2本机通讯错误信息：" + ex.Message);
                }
            }
            else
            {
                return _ClientTableClientWebApiBusiness.TableOpeFull(tableMaster, showloading);
            }
            return result;
        }

        /// <summary>
        /// Opens a table together with a dish list and a target EnumTableStatus. The log and error
        /// texts include the method name so they can be told apart from the other methods'
        /// messages. The remote call always passes true as its trailing flag.
        /// </summary>
        public BusinessResult TableOpeFullOrderDishes(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, EnumTableStatus tablestatus)
        {
            BusinessResult result = null;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    result = _Business.TableOpeFullOrderDishes(tableMaster, detailList, tablestatus);
                }
                catch (Exception ex)
                {
                    SeviceLayer.Log4NetService.NotesToFile("@1TableOpeFullOrderDishes本机通讯错误信息：" + ex.Message);
                    result = new BusinessResult(false, "@2TableOpeFullOrderDishes本机通讯错误信息：" + ex.Message);
                }
            }
            else
            {
                return _ClientTableClientWebApiBusiness.TableOpeFullOrderDishes(tableMaster, detailList, tablestatus, true);
            }
            return result;
        }

        public BusinessResult upSaleMasterTmp(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool showloading = true)
        {
            BusinessResult result = null;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    // The local call always passes true, whatever showloading is. The caller's
                    // showloading value affects only the remote call.
                    result = _Business.upSaleMasterTmp(tableMaster, detailList, true);
                }
                catch (Exception ex)
                {
                    SeviceLayer.Log4NetService.NotesToFile("@1本机通讯错误信息：" + ex.Message);
                    result = new BusinessResult(false, "@2本机通讯错误信息：" + ex.Message);
                }
            }
            else
            {
                return _ClientTableClientWebApiBusiness.UpSaleMasterTmp(tableMaster, detailList, showloading);
            }
            return result;
        }

        public BusinessResult TableClear(tableMasterTmpDto tableMaster,bool showloading=true)
        {
            BusinessResult result = null;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    // showloading is forwarded on both paths.
                    result = _Business.TableClear(tableMaster, showloading);
                }
                catch (Exception ex)
                {
                    SeviceLayer.Log4NetService.NotesToFile("@1本机通讯错误信息：" + ex.Message);
                    result = new BusinessResult(false, "@2本机通讯错误信息：" + ex.Message);
                }
            }
            else
            {
                return _ClientTableClientWebApiBusiness.TableClear(tableMaster, showloading);
            }
            return result;
        }

        public BusinessResult TableCancel(tableMasterTmpDto tableMaster)
        {
            BusinessResult result = null;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    // The local cancel is given true while the remote cancel gets false. The same
                    // pair of calls is also used by DishGuQing.
                    result = _Business.TableCancel(tableMaster, true);
                }
                catch (Exception ex)
                {
                    SeviceLayer.Log4NetService.NotesToFile("@1本机通讯错误信息：" + ex.Message);
                    result = new BusinessResult(false, "@2本机通讯错误信息：" + ex.Message);
                }
            }
            else
            {
                return _ClientTableClientWebApiBusiness.TableCancel(tableMaster, false);
            }
            return result;
        }

     

        /// <summary>
        /// inTableDto defaults to null and is forwarded unchanged to both paths. Any handling of
        /// the null case happens in the called layers.
        /// </summary>
        public BusinessResult updateSaleMasterTmp(tableMasterTmpDto masterTmpDto, tableMasterTmpDto inTableDto = null)
        {
            BusinessResult result = null;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    result = _Business.updateSaleMasterTmp(masterTmpDto, inTableDto);
                }
                catch (Exception ex)
                {
                    SeviceLayer.Log4NetService.NotesToFile("@1本机通讯错误信息：" + ex.Message);
                    result = new BusinessResult(false, "@2本机通讯错误信息：" + ex.Message);
                }
            }
            else
            {
                return _ClientTableClientWebApiBusiness.UpdateSaleMasterTmp(masterTmpDto, inTableDto, false);
            }
            return result;
        }

   

        /// <summary>
        /// Moves data from outTable to inTable by delegating both DTOs, with no checks here. The
        /// remote call passes false as its trailing flag.
        /// </summary>
        public BusinessResult TableChange(tableMasterTmpDto outTable, tableMasterTmpDto inTable)
        {
            BusinessResult result = null;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    result = _Business.TableChange(outTable, inTable);
                }
                catch (Exception ex)
                {
                    SeviceLayer.Log4NetService.NotesToFile("@1本机通讯错误信息：" + ex.Message);
                    result = new BusinessResult(false, "@2本机通讯错误信息：" + ex.Message);
                }
            }
            else
            {
                return _ClientTableClientWebApiBusiness.TableChange(outTable, inTable, false);
            }
            return result;
        }

        /// <summary>
        /// The local call takes only the table, and the remote call always passes true. The
        /// showloading argument therefore reaches neither path.
        /// </summary>
        public BusinessResult TableToBeClear(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            BusinessResult result = null;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    result = _Business.TableToBeClear(tableMaster);
                }
                catch (Exception ex)
                {
                    SeviceLayer.Log4NetService.NotesToFile("@1本机通讯错误信息：" + ex.Message);
                    result = new BusinessResult(false, "@2本机通讯错误信息：" + ex.Message);
                }
            }
            else
            {
                return _ClientTableClientWebApiBusiness.TableToBeClear(tableMaster,true);
            }
            return result;
        }

        /// <summary>
        /// The remote call always passes true as its trailing flag. No showloading parameter is
        /// exposed here.
        /// </summary>
        public BusinessResult TableToBePrePaid(tableMasterTmpDto tableMaster)
        {
            BusinessResult result = null;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    result = _Business.TableToBePrePaid(tableMaster);
                }
                catch (Exception ex)
                {
                    SeviceLayer.Log4NetService.NotesToFile("@1本机通讯错误信息：" + ex.Message);
                    result = new BusinessResult(false, "@2本机通讯错误信息：" + ex.Message);
                }
            }
            else
            {
                return _ClientTableClientWebApiBusiness.TableToBePrePaid(tableMaster,true);
            }
            return result;
        }
    
        
        /// <summary>
        /// Both lists are optional and default to null; they are forwarded unchanged. dicList is
        /// passed through as raw key/value maps rather than typed DTOs.
        /// </summary>
        public BusinessResult upUnionSaleMasterTmp(List<Dictionary<object, object>> dicList, List<t_sale_detail_tmpDto> detailList = null, List<Models.DtoModels.WabApi.UpUnionPrnDto> prnDataTmpDtolist = null)
        {
            BusinessResult result = null;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    result = _Business.upUnionSaleMasterTmp(dicList, detailList, prnDataTmpDtolist);
                }
                catch (Exception ex)
                {
                    SeviceLayer.Log4NetService.NotesToFile("@1本机通讯错误信息：" + ex.Message);
                    result = new BusinessResult(false, "@2本机通讯错误信息：" + ex.Message);
                }
            }
            else
            {
                return _ClientTableClientWebApiBusiness.UpUnionSaleMasterTmp(dicList, detailList, prnDataTmpDtolist, true);
            }
            return result;
        }

        /// <summary>
        /// Same routing as TableLock, calling the union-specific lock. showloading reaches only the
        /// remote call.
        /// </summary>
        public BusinessResult TableLockByUnion(tableMasterTmpDto tableMaster, int flag, bool showloading = true)
        {
            BusinessResult result = null;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    result = _Business.TableLockByUnion(tableMaster, flag);
                }
                catch (Exception ex)
                {
                    SeviceLayer.Log4NetService.NotesToFile("@1本机通讯错误信息：" + ex.Message);
                    result = new BusinessResult(false, "@2本机通讯错误信息：" + ex.Message);
                }
            }
            else
            {
                return _ClientTableClientWebApiBusiness.TableLockByUnion(tableMaster, flag, showloading);
            }
            return result;
        }
     
        /// <summary>
        /// The local path needs only masterTable.tableid, but the remote path sends the whole DTO.
        /// A null masterTable throws inside the try on the main path and comes back as a failed
        /// result. On the remote path the object is handed to the client as is.
        /// </summary>
        public BusinessResult GetCanUniTables(string areaid, string code, int pagesize, int page, t_table_infoDto masterTable)
        {
            BusinessResult result = null;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    result = _Business.GetCanUniTables(areaid, code, pagesize, page,masterTable.tableid);
                }
                catch (Exception ex)
                {
                    SeviceLayer.Log4NetService.NotesToFile("@1本机通讯错误信息：" + ex.Message);
                    result = new BusinessResult(false, "@2本机通讯错误信息：" + ex.Message);
                }
            }
            else
            {
                return _ClientTableClientWebApiBusiness.GetCanUniTables(areaid, code, pagesize, page, masterTable, false);
            }
            return result;
        }

        public BusinessResult TableUnion(string tableid, List<tableMasterTmpDto> unionList, List<tableMasterTmpDto> cancelList)
        {
            BusinessResult result = null;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    // The local call always passes true as its last argument, and the remote call
                    // does the same.
                    result = _Business.TableUnion(tableid,unionList, cancelList, true);
                }
                catch (Exception ex)
                {
                    SeviceLayer.Log4NetService.NotesToFile("@1本机通讯错误信息：" + ex.Message);
                    result = new BusinessResult(false, "@2本机通讯错误信息：" + ex.Message);
                }
            }
            else
            {
                return _ClientTableClientWebApiBusiness.TableUnion(tableid, unionList, cancelList, true);
            }
            return result;
        }

        /// <summary>
        /// Both paths pass true as the trailing argument with the same table DTO.
        /// </summary>
        public BusinessResult TableDaTai(tableMasterTmpDto table)
        {
            BusinessResult result = null;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    result = _Business.TableDaTai(table, true);
                }
                catch (Exception ex)
                {
                    SeviceLayer.Log4NetService.NotesToFile("@1本机通讯错误信息：" + ex.Message);
                    result = new BusinessResult(false, "@2本机通讯错误信息：" + ex.Message);
                }
            }
            else
            {
                return _ClientTableClientWebApiBusiness.TableDaTai(table, true);
            }
            return result;
        }

        /// <summary>
        /// Calls exactly the same TableCancel methods, with the same arguments, as TableCancel
        /// above. So on both paths its result is the same as a table cancel.
        /// </summary>
        public BusinessResult DishGuQing(tableMasterTmpDto tableMaster)
        {
            BusinessResult result = null;
            if (HostCommBusiness.MainMachFlag())
            {
                try
                {
                    result = _Business.TableCancel(tableMaster, true);
                }
                catch (Exception ex)
                {
                    // Unlike most methods in this class, this catch does not log. The exception
                    // text appears only in the returned failure message.
                    result = new BusinessResult(false, "@2本机通讯错误信息：" + ex.Message);
                }
            }
            else
            {
                return _ClientTableClientWebApiBusiness.TableCancel(tableMaster, false);
            }
            return result;
        }
    }
}
