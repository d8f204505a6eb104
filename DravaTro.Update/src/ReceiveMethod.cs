/*
 * Dispatches head-office queue messages to store-side actions. ReceiveData reads each message's
 * OperatorCode and routes it to parameter writes, a log upload, online order saving, MsgBusiness
 * callbacks, or paged table downloads. Every parameter write builds a t_bi_parameter row with sid
 * and spid 0, sends it through the shared pb instance, and logs failures rather than rethrowing
 * them. The UI-facing cases call MsgBusiness delegates only when those are set. CheckTableUpdate
 * relies on the static syncFlag, which a forced refresh switches off for that call and every later
 * one.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DBModels;
using Models.DtoModels;
using Models.PrintModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.IO;

namespace DravaTro.Update
{
    public static class ReceiveMethod
    {
        private static string baseServerIp = "192.168.1.102";

        /// <summary>
        /// These business objects are created once, when the type loads, and every handler shares
        /// them. pb writes the parameter rows for UpdateParameter, UpdateRabbitFlag and
        /// UpdateRabbitDataFlag.
        /// </summary>
        private static IParamBusiness pb = new ParamBusiness();
        private static IUpLogBusiness ulb = new UpLogBusiness();
        private static IUpdateDataBusiness udb = new UpdateDataBusiness();

        /// <summary>
        /// Passed to CheckTableDown, and also decides how CheckTableUpdate writes downloaded rows:
        /// true writes each page as it arrives, false collects all pages first. Only
        /// CheckTableUpdate changes it, and only ever to false.
        /// </summary>
        private static bool syncFlag = true; //修改为false方便跟踪区分集团服务器更新表

        public static bool bCtrlAdvertImage = false;
        /// <summary>
        /// 接收到的mq数据
        /// </summary>
        /// <param name="vertype"></param>
        /// <param name="obj"></param>
        /// <param name="routingKey"></param>
        public static void ReceiveData(int vertype, JObject obj, String routingKey = "")
        {
            // OperatorCode, SendTime and VericationCode are read with ToString on the indexer
            // result. A message missing any of them throws here before any dispatch, and the
            // exception leaves ReceiveData.
            var operateType = obj["OperatorCode"].ToString();
            var sendTime = obj["SendTime"].ToString();
            var vericationCode = obj["VericationCode"].ToString();//废弃
            // Messages with this code are not logged; every other code is logged together with its
            // full body.
            if (operateType != "123456")
            {
                Log4NetService.NotesToFile("接收到MQ消息，操作类型：" + operateType.ToString() + "，内容：" + obj.ToString());
            }
            switch (operateType)
            {
                //接收批量通知处理
                case "123456":
                    // A non-blank Data is stored as the request sync time, and a non-blank
                    // ExistsServer is stored under Constants.RabbitServerStatusFlag. One message
                    // may carry both, and each is handled on its own.
                    if (obj["Data"] != null && !string.IsNullOrWhiteSpace(obj["Data"].ToString()))
                    {
                        UpdateParameter(obj["Data"].ToString());
                    }

                    //DB 退出
                    if (obj["ExistsServer"] != null && !string.IsNullOrWhiteSpace(obj["ExistsServer"].ToString()))
                    {
                        UpdateRabbitDataFlag(Constants.RabbitServerStatusFlag, obj["ExistsServer"].ToString());
                    }

                    break;
                //后台主动触发上传日志
                case "RealTimeUploadLogFile":
                    UpLoadLogFile(obj);
                    break;
                //最近一天未处理订单，后台主动触发
                case "SaveOnlineOrder":
                    // Orders are taken only on terminals whose mall-order flag is the PC cash
                    // register, and only when SendTime is at most 24 hours old. For example, a
                    // message sent 30 hours ago gives TotalHours 30, so the order is dropped.
                    // DateTime.Parse throws on an unparsable SendTime.
                    if (CommBusiness.GetMachGetMallOrderFlag() == CommBusiness.MachGetMallOrder_PCCashRegister)
                    {
                        TimeSpan ts = DateTime.Now - DateTime.Parse(sendTime);
                        if (ts.TotalHours <= 24)
                        {
                            SaveOnlineOrder(obj);
                        }
                    }
                    break;
                case "ReceiveMQMessage":
                    if (obj["Data"] != null)
                    {
                        List<ReceivePrintInfoDto> forms = new List<ReceivePrintInfoDto>();
                        try
                        {
                            // A malformed payload does not throw here: it is logged and the print
                            // callback is not called.
                            forms = JsonConvert.DeserializeObject<List<ReceivePrintInfoDto>>(obj["Data"].ToString());
                        }
                        catch (Exception ex)
                        {
                            forms = null;
                            Log4NetService.NotesToFile("解析打印指令数据错误" + ex.Message);
                            break;
                        }
                        //收到打印指令的业务
                        if (MsgBusiness.PrintTicketAction != null)
                        {
                            MsgBusiness.PrintTicketAction(forms);
                        }
                    }
                    break;
                case "UpdateServerIp":
                    // Only ActionType "0" triggers the host refresh; a missing or different value
                    // is ignored.
                    if (obj["ActionType"] != null && obj["ActionType"].ToString() == "0")
                    {
                        if (MsgBusiness.UpdateHostIpAction != null)
                        {
                            MsgBusiness.UpdateHostIpAction();
                        }
                    }
                    break;
                case "StoreIpSync":
                    ClearDataBusiness.Update(obj);
                    break;

                case "ReplaceTable":
                    // Table swaps, and the clears below, run only on PC cash register terminals.
                    // Callback errors are logged, so they do not propagate out of ReceiveData.
                    if (CommBusiness.GetMachGetMallOrderFlag() == CommBusiness.MachGetMallOrder_PCCashRegister && MsgBusiness.ReplaceTableTmpAction != null)
                    {
                        try
                        {
                            MsgBusiness.ReplaceTableTmpAction(obj);
                        }
                        catch (Exception ex)
                        {
                            Log4NetService.NotesToFile("执行换台事件错误" + ex.Message);
                        }
                    }
                    break;
                case "ClearTable":
                    if (CommBusiness.GetMachGetMallOrderFlag() == CommBusiness.MachGetMallOrder_PCCashRegister && MsgBusiness.ClearTableTmpAction != null)
                    {
                        try
                        {
                            MsgBusiness.ClearTableTmpAction(obj);
                        }
                        catch (Exception ex)
                        {
                            Log4NetService.NotesToFile("执行清台事件错误" + ex.Message);
                        }
                    }
                    break;
                //刷新后厨叫号展示图片
                case "RefershVoiceCall":
                    if (MsgBusiness.RefreshVoiceCallAction != null)
                    {
                        try
                        {
                            MsgBusiness.RefreshVoiceCallAction(obj);
                        }
                        catch (Exception ex)
                        {
                            Log4NetService.NotesToFile("执行UpdateDataMethod_RefershVoiceCall错误" + ex.Message);
                        }
                    }
                    break;
                //扫码点单开台
                case "ScanToBeginTable":
                    UpdateScanToBeginTable();
                    break;
                //刷新买单促销
                case "RefreshPricePromotion":
                    // Forced refresh of three tables, one after another; each call pages through
                    // its whole table before the next call starts.
                    CheckTableUpdate<t_must_master>(ConstDefine.DBMaster, true);
                    CheckTableUpdate<t_must_product>(ConstDefine.DBProduct, true);
                    CheckTableUpdate<t_must_tablearea>(ConstDefine.DBArea, true);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 扫码点单开台事件
        /// </summary>
        private static void UpdateScanToBeginTable()
        {
            // The save runs first and UpdateTableAction is raised only after it, so the table view
            // is refreshed after the save.
            CommBusiness.scanCodeOrderBusiness.SaveSanCodePaySaleMaster();

            if (MsgBusiness.UpdateTableAction != null)
            {
                MsgBusiness.UpdateTableAction();
            }
        }

        public static void TextOrder()
        {
            String orderJson = System.IO.File.ReadAllText("e://OrderRes.txt");

            SaveOnlineOrder((JObject)JsonConvert.DeserializeObject(orderJson));
        }

        /// <summary>
        /// 处理门店更新通知
        /// </summary>
        /// <param name="parm"></param>
        private static void UpdateParameter(string parm)
        {
            // The value is kept in memory on CommBusiness and also saved as the RequestSynDataTime
            // parameter. If the database write fails, the in-memory value has still been updated.
            CommBusiness.RequestSynDataTime = parm;

            t_bi_parameter param = new t_bi_parameter();
            param.sid = 0;
            param.spid = 0;
            param.code = "RequestSynDataTime";
            param.value = parm;
            param.createtime = CommBusiness.GetNow();
            param.updatetime = CommBusiness.GetNow();
            try
            {
                pb.UpdateParameter(param);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("处理门店更新信号量时发生异常" + ex.Message);
            }
        }
        /// <summary>
        /// Sets SaaSRabbitMQDownLoadDone to "1"; failures are logged, not rethrown.
        /// </summary>
        public static void UpdateRabbitFlag()
        {
            t_bi_parameter param = new t_bi_parameter();
            param.sid = 0;
            param.spid = 0;
            param.code = "SaaSRabbitMQDownLoadDone";
            param.value = "1";
            param.createtime = CommBusiness.GetNow();
            param.updatetime = CommBusiness.GetNow();
            try
            {
                pb.UpdateParameter(param);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("更新Rabbit服务器下载完成信号量时发生异常" + ex.Message);
            }
        }

        /// <summary>
        /// 上传日志文件
        /// </summary>
        public static void UpLoadLogFile(JObject obj)
        {
            // When no system parameters are loaded yet, a minimal set is built from
            // UpdateProgram's account and machine number before the upload runs.
            if (CommBusiness.systemParam == null)
            {
                CommBusiness.systemParam = new SystemParam();
                CommBusiness.systemParam.StoreInfo = new sys_store();
                CommBusiness.systemParam.StoreInfo.account = UpdateProgram.Account;
                CommBusiness.MachNo = UpdateProgram.MachNo;
            }
            //更新LOG表的机器名为Model的机器名
            IUpLogBusiness logBusiness = new UpLogBusiness();
            logBusiness.UpLoadDBLogALL();
            // Data must be a JSON object here, because the cast throws if it is a plain string.
            // The optional Flag inside it goes to ClientSynBusiness only after the log upload has
            // run.
            if (obj["Data"] != null && !string.IsNullOrWhiteSpace(obj["Data"].ToString()))
            {
                JObject uoj = (JObject)obj["Data"];

                if (uoj["Flag"] != null && !string.IsNullOrWhiteSpace(uoj["Flag"].ToString()))
                {
                    ClientSynBusiness.UpdateServerUpLoadFlag(uoj["Flag"].ToString());
                }

            }
        }

        /// <summary>
        /// 更新标志
        /// </summary>
        /// <param name="code"></param>
        /// <param name="value"></param>
        public static void UpdateRabbitDataFlag(string code, string value = "1")
        {
            // Same parameter write as UpdateParameter, but for any code; value defaults to "1".
            t_bi_parameter param = new t_bi_parameter();
            param.sid = 0;
            param.spid = 0;
            param.code = code;
            param.value = value;
            param.createtime = CommBusiness.GetNow();
            param.updatetime = CommBusiness.GetNow();
            try
            {
                pb.UpdateParameter(param);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("更新标志时发生异常" + ex.Message);
            }
        }

        /// <summary>
        /// 保存线上
        /// </summary>
        /// <param name="obj"></param>
        public static void SaveOnlineOrder(JObject obj)
        {
            // Only checks that Data exists; its content is passed to scanCodeOrderBusiness.Update
            // as it is.
            if (obj["Data"] == null)
            {
                Log4NetService.NotesToFile("接收到的数据为空");
                return;
            }
            //扫码点单 收到饿了么美团MQ外卖推送
            CommBusiness.scanCodeOrderBusiness.Update(obj);
        }

        /// <summary>
        /// 查看表是否更新
        /// </summary>
        /// <param name="tableName">t_must_master</param>
        /// <param name="forceUpdate">是否表要强制更新</param>
        private static void CheckTableUpdate<T>(String tableName, bool forceUpdate = false)
        {
            // A forced call clears syncFlag, and nothing here sets it back. From then on, every
            // call, forced or not, collects all pages and writes them once at the end.
            if (forceUpdate)
            {
                syncFlag = false;
            }
            int totalPage = 0;
            bool bContinue = true;
            bool doData = false;
            List<T> alist = new List<T>();
            do
            {
                totalPage++;
                // Pages are numbered from 1. A null result ends the loop at once.
                List<T> data = udb.CheckTableDown<T>(syncFlag, tableName, totalPage);
                if (data == null)
                {
                    bContinue = false;
                    doData = false;
                }
                else
                {
                    // A page of 5000 or more rows means more may follow. For example, 12000 rows
                    // arrive as 5000, 5000 and 2000, so three requests are made and the loop stops
                    // after the third.
                    bContinue = data.Count >= 5000 ? true : false;
                    //双线连锁才在这里处理表数据
                    if (!syncFlag)
                    {
                        doData = true;
                        alist.AddRange(data);
                    }
                    else
                    {
                        //saas在这里处理表数据
                        DbHelper.DbContext.From<T>().BatchUpdateList(data, CommBusiness.SID, CommBusiness.SPID);
                    }
                }
            } while (bContinue);

            //双线连锁才在这里处理表数据
            if (!syncFlag && doData)
            {
                // One BatchUpdateList call writes all collected rows, scoped to the current SID
                // and SPID.
                DbHelper.DbContext.From<T>().BatchUpdateList(alist, CommBusiness.SID, CommBusiness.SPID);
            }
        }
    }
}
