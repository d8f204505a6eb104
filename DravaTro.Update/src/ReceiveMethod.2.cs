/*
 * Dispatches JSON commands pushed from the server by their action field and carries out each one
 * locally: recording sync time and server status as parameter rows, uploading logs, saving online
 * orders, forwarding table and voice commands to delegate hooks on MsgBusiness, and pulling whole
 * tables down from the cloud database. ReceiveData is the single entry point, and the other
 * methods are its handlers. They share the static service instances and the bPageUpdate flag
 * declared mid-class. Every parameter write builds a t_bi_parameter with sid and spid 0, and it
 * logs a failure rather than rethrowing it.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DBModels;
using SeviceLayer;
using System;
using System.Collections.Generic;

namespace DravaTro.Update
{
    /// <summary>
    /// 处理接收到的服务器端各种下发指令
    /// </summary>
    public static class ReceiveMethod
    {
        /// <summary>
        /// vertype and routingKey are not read here. action and time must be present, because
        /// calling ToString on a missing token throws before any dispatch happens; data is
        /// optional.
        /// </summary>
        public static void ReceiveData(int vertype, Newtonsoft.Json.Linq.JObject obj,string routingKey="")
        {
            var aciton = obj["action"].ToString();
            var time = obj["time"].ToString();
            var ss = obj["data"] != null ? obj["data"].ToString() : null;
            // Action "1" is left out of the log, and every other command is written to it with its
            // full JSON body.
            if (aciton != "1")
            {
                Log4NetService.NotesToFile("接收指令:" + aciton.ToString() + "内容:" + obj.ToString());
            }
            switch (aciton)
            {
                case "1":
                    if (obj["data"] != null && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
                    {
                        RequestSynDataTime(obj["data"].ToString());
                    }
                    // MachNo becomes the value of the parameter whose code is
                    // Constants.RabbitServerStatusFlag, in place of the default "1".
                    if (obj["MachNo"] != null && !string.IsNullOrWhiteSpace(obj["MachNo"].ToString()))
                    {
                        UpdateRabbitDataFlag(Constants.RabbitServerStatusFlag, obj["MachNo"].ToString());
                    }
                    break;
                case "uploadlog":
                    UpLoadLogFile(obj);
                    break;
                case "UpdateShopImage":
                    //下发图片不修改本地图片
                    return;
                case "saveOnLineOrder"://保存线上订单
                    //上传参数 "orderDetail": {"createTime":"2019-11-05 10:23:45","orderAmount":200.00,"orderSource":"MT"}||json格式数据体
                    if (CommBusiness.GetMachGetMallOrderFlag() == CommBusiness.Online)
                    {
                        // Orders whose server time is more than 24 hours old are dropped. For
                        // example, time 10:00 yesterday received at 11:00 today gives 25 hours, so
                        // the order is skipped. DateTime.Parse throws if time is not a date.
                        var browseTime = DateTime.Now - DateTime.Parse(time);
                        if (browseTime.TotalHours > 24)
                        {
                            break;
                        }
                        SaveOnlineOrder(obj);
                    }
                    break;
                case "ordering"://下发点菜数据
                    var or = obj["order"];
                    break;
                case "UpdateStoreVoice"://更新店铺语音通知
                    // vtype must be present whenever data is, or ToString throws. The hook runs
                    // only when vtype is "1" and a handler has been registered.
                    if (obj["data"] != null && obj["vtype"].ToString() == "1" && MsgBusiness.UpdateHostIpAction != null)
                    {
                        //启动创建服务端并发送点菜结果数据
                        MsgBusiness.UpdateHostIpAction();
                    }
                    break;
                case "clearDataNotBack":
                    ClearDataBusiness.Update(obj);
                    break;
                case "replaceTableTmp":
                    if (CommBusiness.GetMachGetMallOrderFlag() == CommBusiness.Online && MsgBusiness.ReplaceTableTmpAction != null)
                    {
                        // A handler failure is logged here, so it does not escape ReceiveData to
                        // its caller.
                        try
                        {
                            MsgBusiness.ReplaceTableTmpAction(obj);
                        } catch (Exception e)
                        {
                            Log4NetService.NotesToFile("替换桌台报异常：" + e.Message);
                        }
                    }
                    break;
                case "clearTableTmp":
                    if (CommBusiness.GetMachGetMallOrderFlag() == CommBusiness.Online && MsgBusiness.ClearTableTmpAction != null)
                    {
                        try
                        {
                            MsgBusiness.ClearTableTmpAction(obj);
                        } catch (Exception e)
                        {
                            Log4NetService.NotesToFile("清除临时餐桌信息报异常：" + e.Message);
                        }
                    }
                    break;
                case "UpdateVoiceCall":
                    // Unlike the two table commands, this one does not depend on the online
                    // mall-order flag.
                    if (MsgBusiness.RefreshVoiceCallAction != null)
                    {
                        try
                        {
                            MsgBusiness.RefreshVoiceCallAction(obj);
                        } catch (Exception e)
                        {
                            Log4NetService.NotesToFile("刷新语音配置文件报异常：" + e.Message);
                        }
                    }
                    break;
                //是启动给云数据库发送下载数据指令
                case "downProgram":
                    // Passing true switches DBDownTable into buffered mode by clearing the static
                    // bPageUpdate. This class never sets it back, so later downloads in the same
                    // process also buffer.
                    DBDownTable<t_must_master>("t_must_master", true);
                    DBDownTable<t_must_product>("t_must_product", true);
                    DBDownTable<t_must_tablearea>("t_must_tablearea", true);
                    break;
                default:
                    break;
            }
        }


        private static void RequestSynDataTime(string time)
        {
            // The time is kept in memory and also saved as the parameter with code
            // CommBusiness.Time. If the save fails, it is logged, but the in-memory value stays
            // set.
            CommBusiness.RequestSynDataTime = time;
            t_bi_parameter pa = new t_bi_parameter();
            pa.sid = 0; pa.spid = 0; pa.code = CommBusiness.Time;
            pa.value = time; pa.createtime = CommBusiness.GetNow(); pa.updatetime = CommBusiness.GetNow();
            try
            {
                paramService.UpdateParameter(pa);
            }
            catch (Exception er)
            {
                Log4NetService.NotesToFile("更新同步时的参数出错:" + er.Message);
            }
        }

        public static bool bCtrlAdvertImage = false;

        public static void UpdateRabbitFlag()
        {
            t_bi_parameter pa = new t_bi_parameter();
            pa.sid = 0; pa.spid = 0; pa.code =  CommBusiness.RabbitServerStatusFlag;
            pa.value = "1"; pa.createtime =CommBusiness.GetNow(); pa.updatetime = CommBusiness.GetNow();
            try
            {
                paramService.UpdateParameter(pa);
            }
            catch (Exception er)
            {
                Log4NetService.NotesToFile("更新服务器标记失败:" + er.Message);
            }
        }

        /// <summary>
        /// Static field initializers run before any of these fields is first read, so each handler
        /// finds its service instance ready. ServerUpLoadFlag copies CommUpLoadFlag once, at that
        /// moment.
        /// </summary>
        private static string ServerUpLoadFlag = CommBusiness.CommUpLoadFlag;
        private static IParamBusiness paramService = new ParamBusiness();
        private static IUpLogBusiness upLogService = new UpLogBusiness();
        private static IUpdateDataBusiness updateDataService = new UpdateDataBusiness();
        /// <summary>
        /// When true, each downloaded page is written as it arrives. When false, pages are gathered
        /// and written in one batch after the loop.
        /// </summary>
        private static bool bPageUpdate = true;

        /// <summary>
        /// 服务端发送指令：自动上传日志、指定店铺ID自动上传日志
        /// </summary>
        /// <param name="obj"></param>
        public static void UpLoadLogFile(Newtonsoft.Json.Linq.JObject obj)
        {
            // If no system parameters are loaded yet, a minimal set is built holding only the
            // store account and machine number from UpdateProgram, so both are filled before the
            // upload runs.
            if(CommBusiness.systemParam == null)
            {
                CommBusiness.systemParam = new Models.DtoModels.SystemParam();
                CommBusiness.systemParam.StoreInfo = new sys_store();
                CommBusiness.systemParam.StoreInfo.account = UpdateProgram.Account;
                CommBusiness.MachNo = UpdateProgram.MachNo;
            }
            IUpLogBusiness upLog = new UpLogBusiness();
            upLog.UpLoadDBLogALL();
            if (obj["data"] != null && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
            {
                // data must be a JSON object here, because a string or array fails the cast. Its
                // days value is passed on as text.
                var mach = (Newtonsoft.Json.Linq.JObject)obj["data"];
                if (mach["days"] != null && !string.IsNullOrWhiteSpace(mach["days"].ToString()))
                {
                    ClientSynBusiness.UpdateServerUpLoadFlag(mach["days"].ToString());
                }
            }
        }


        public static void UpdateRabbitDataFlag(string code,string value= "1")
        {
            t_bi_parameter pa = new t_bi_parameter();
            pa.sid = 0; pa.spid = 0; pa.code = code;
            pa.value = value; pa.createtime = CommBusiness.GetNow(); pa.updatetime = CommBusiness.GetNow();
            try
            {
                paramService.UpdateParameter(pa);
            }
            catch (Exception er)
            {
                Log4NetService.NotesToFile("保存准备归档时的参数出错:" + er.Message);
            }
        }

        /// <summary>
        /// 保存线上订单
        /// </summary>
        /// <param name="obj"></param>
        public static void SaveOnlineOrder(Newtonsoft.Json.Linq.JObject obj)
        {
            // orderDetail is only checked for presence. The whole message, not just orderDetail,
            // goes to scanCodeOrderBusiness.
            if (obj["orderDetail"] == null)
            {
                Log4NetService.NotesToFile("保存线上订单时数据JSON解析错误!");
                return;
            };
            CommBusiness.scanCodeOrderBusiness.Update(obj);
        }

        private static void DBDownTable<T>(string tablename, bool bFlag = false)
        {
            if (bFlag)
            {
                bPageUpdate = false;
            }
            // Pages are numbered from 1. A page of 5000 or more rows means another page may
            // follow, and a null result ends the loop. For pages of 5000, 5000 and 1200 rows,
            // three requests are made and 11200 rows are handled.
            int pageIndex = 0;
            bool bAgain = true;
            bool bCache = false;
            List<T> Downs = new List<T>();
            do
            {
                pageIndex++;
                List<T> DownList = updateDataService.CheckTableDown<T>(bPageUpdate, tablename, pageIndex);
                if (DownList == null)
                {
                    bAgain = false;
                    // bCache is reset by a null page and set by every non-null page in buffered
                    // mode. The single batch write after the loop therefore depends on the last
                    // request having returned a list.
                    bCache = false;
                }
                else
                {
                    bAgain = (DownList.Count >= 5000);
                    if (!bPageUpdate)
                    {
                        bCache = true;
                        Downs.AddRange(DownList);
                    }
                    else
                    {
                        // In page mode each page is written at once under the current SID and
                        // SPID, so only one page is held in memory at a time.
                        SeviceLayer.DbService.DbHelper.DbContext.From<T>().BatchUpdateList(DownList, ComBusinessLayer.BaseBusiness.CommBusiness.SID, ComBusinessLayer.BaseBusiness.CommBusiness.SPID);
                    }

                }
            } while (bAgain);
            if (!bPageUpdate)
            {
                if (bCache)
                {
                    SeviceLayer.DbService.DbHelper.DbContext.From<T>().BatchUpdateList(Downs, ComBusinessLayer.BaseBusiness.CommBusiness.SID, ComBusinessLayer.BaseBusiness.CommBusiness.SPID);
                }
            }
        }
        
        /// <summary>
        /// 测试保存订单
        /// </summary>
        public static void TextOrder()
        {
            // The path is relative to the current working directory. The file must hold a single
            // JSON object, or the cast fails.
            string jsonContent = System.IO.File.ReadAllText(@"logs\test.txt");
            var obj = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(jsonContent);
            SaveOnlineOrder(obj);
        }
    }
}
