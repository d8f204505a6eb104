/*
 * Creates and updates customer table deposit records on the server through HTTP form requests and
 * reads deposit history back. Every server call follows the same pattern: parameters are packed
 * into a string dictionary, the reply is parsed as a JObject and checked with
 * ClientSynBusiness.isSuccess. Any exception is logged and turned into a failed BusinessResult
 * carrying its message. Only successful adds and updates are copied into the local store held in
 * depositBusiness. A refund is built as a negated copy of an existing record and sent through Add,
 * so it becomes a new deposit row rather than an edit.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Models.ReportModels;
using Models.SysModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiDepositBusiness : IApiDepositBusiness
    {
        /// <summary>
        /// Local store that receives a copy of each record the server has accepted; each instance
        /// of this class creates its own.
        /// </summary>
        private IDepositBusiness depositBusiness = new DepositBusiness();

        /// <summary>
        /// Builds an unsaved deposit for a table, filled only with identity and operator data; the
        /// caller still has to set the amounts before calling Add.
        /// </summary>
        public t_deposit_flowDto NewDeposit(tableMasterTmpDto table)
        {
            t_deposit_flowDto depositDto = new t_deposit_flowDto()
            {
                spid = CommBusiness.GetSPID(),
                sid = CommBusiness.GetSID(),
                billno = CommBusiness.systemParam.StoreInfo.code + CommBusiness.GetMachNo() + DateTime.Now.ToString("yyyyMMddHHmmssfff") + CommBusiness.GetRandomNumber().ToString(),
                saleid = table.tmp?.saleid,
                tableid = table.tableid,
                tablename = table.name,
                operid = CommBusiness.systemParam.SysUserModel.userid,
                opername = CommBusiness.systemParam.SysUserModel.name,
                machno = CommBusiness.GetMachNo(),
            };
            return depositDto;
        }

        /// <summary>
        /// An empty or whitespace loadingText falls back to a default message; RefundDeposit passes
        /// its own text.
        /// </summary>
        public BusinessResult Add(t_deposit_flowDto depositDto, string loadingText = "")
        {
            bool success = false;
            string message = "";
            try
            {
                Dictionary<string, string> reqParam = new Dictionary<string, string>();
                // The whole record travels as one JSON string, with billno also sent as a separate
                // field.
                reqParam.Add("depositDto", JsonConvert.SerializeObject(depositDto));
                reqParam.Add("billno", depositDto.billno);
                string baseUrl = Constants.SERVER_URL + "/api/Deposit/Add";
                if (string.IsNullOrWhiteSpace(loadingText))
                {
                    loadingText = "正在添加客户押金信息...";
                }
                string result = ClientSynBusiness.ZMHttpRequestLoading(baseUrl, reqParam, loadingText, 10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    success = ClientSynBusiness.isSuccess(jobj);
                    if (success)
                    {
                        // The server-assigned onlyID is written back onto the caller's object and
                        // the record is stored locally only when it is present; a successful reply
                        // without it still returns success but stores nothing locally.
                        if (jobj["data"] != null && jobj["data"]["onlyID"] != null && !string.IsNullOrWhiteSpace(jobj["data"]["onlyID"].ToString()))
                        {
                            depositDto.onlyid = jobj["data"]["onlyID"].ToString();
                            depositBusiness.Add(depositDto, false);
                        }
                    }
                    else
                    {
                        // A failed reply without a message key throws here, and the catch below
                        // turns that into the error message.
                        message = jobj["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                Log4NetService.NotesToFile("ApiPayBusiness.Add  Exception  " + e.ToString());
            }
            // success stays false when the reply is empty or an exception occurs, so callers only
            // need to check this result.
            return new BusinessResult(success, message);
        }

        public BusinessResult Update(t_deposit_flowDto depositDto)
        {
            bool success = false;
            string message = "";
            try
            {
                Dictionary<string, string> reqParam = new Dictionary<string, string>();
                reqParam.Add("depositDto", JsonConvert.SerializeObject(depositDto));
                reqParam.Add("billno", depositDto.billno);
                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/Deposit/Update", reqParam, "正在更新押金信息...", 10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    success = ClientSynBusiness.isSuccess(jobj);
                    if (success)
                    {
                        // The local copy is updated from the caller's object as sent, not from
                        // anything the server returned.
                        depositBusiness.Update(depositDto, false);
                    }
                    else
                    {
                        message = jobj["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                Log4NetService.NotesToFile("ApiPayBusiness.Update  Exception  " + e.ToString());
            }
            return new BusinessResult(success, message);
        }

        /// <summary>
        /// Paged search; the result carries the total count, the total page count and the page of
        /// records, with 0, 0 and null when the server omits them.
        /// </summary>
        public BusinessResult GetDepositList(QueryCriteriaModel query, int pagesize, int page)
        {
            bool success = false;
            string message = "";
            int totalcount = 0;
            int totalpage = 0;
            ObservableCollection<t_deposit_flowDto> depositList = null;
            try
            {
                Dictionary<string, string> reqParam = new Dictionary<string, string>();
                reqParam.Add("inputcode", query.InputCode);
                // Only the date part is sent, so the time of day in StartTime and EndTime has no
                // effect.
                reqParam.Add("starttime", query.StartTime.ToString("yyyy-MM-dd"));
                reqParam.Add("endtime", query.EndTime.ToString("yyyy-MM-dd"));
                reqParam.Add("opertype", query.OperType.ToString());
                // A Status of 0 is sent as an empty string instead of "0".
                reqParam.Add("status", query.Status == 0 ? "" : query.Status.ToString());
                reqParam.Add("pagesize", pagesize.ToString());
                reqParam.Add("page", page.ToString());
                reqParam.Add("IsSearch", "1");
                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/Deposit/GetDepositList", reqParam, "正在查询押金信息...", 10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    success = ClientSynBusiness.isSuccess(jobj);
                    if (success)
                    {
                        if (jobj["data"] != null && !string.IsNullOrWhiteSpace(jobj["data"].ToString()))
                        {
                            if (jobj["data"]["DepositList"] != null && !string.IsNullOrWhiteSpace(jobj["data"]["DepositList"].ToString()))
                            {
                                depositList = JsonConvert.DeserializeObject<ObservableCollection<t_deposit_flowDto>>(jobj["data"]["DepositList"].ToString());
                            }
                            if (jobj["data"]["TotalCount"] != null && !string.IsNullOrWhiteSpace(jobj["data"]["TotalCount"].ToString()))
                            {
                                // Each paging value is read only when its key exists and is not
                                // blank; otherwise it stays 0.
                                totalcount = Convert.ToInt32(jobj["data"]["TotalCount"]);
                            }
                            if (jobj["data"]["TotalPage"] != null && !string.IsNullOrWhiteSpace(jobj["data"]["TotalPage"].ToString()))
                            {
                                totalpage = Convert.ToInt32(jobj["data"]["TotalPage"]);
                            }
                        }
                    }
                    else
                    {
                        message = jobj["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                Log4NetService.NotesToFile("ApiPayBusiness.Add  Exception  " + e.ToString());
            }
            return new BusinessResult(success, message, totalcount, totalpage, depositList);
        }

        /// <summary>
        /// Looks up the deposits of one order and returns the first one still in NORMAL status, or
        /// null when there is none or the call failed.
        /// </summary>
        public BusinessResult GetDepositListBySaleID(string saleid)
        {
            bool success = false;
            string message = "";
            List<t_deposit_flowDto> depositList = null;
            try
            {
                Dictionary<string, string> reqParam = new Dictionary<string, string>();
                reqParam.Add("saleid", saleid);
                // The request asks the server for NORMAL records only, and the filter below picks
                // NORMAL records again on the client.
                reqParam.Add("status", ((int)t_deposit_flowDto.STATUS.NORMAL).ToString());
                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/Deposit/GetDepositList", reqParam, "正在查询押金信息...", 10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    success = ClientSynBusiness.isSuccess(jobj);
                    if (success)
                    {
                        if (jobj["data"] != null && !string.IsNullOrWhiteSpace(jobj["data"].ToString()))
                        {
                            if (jobj["data"]["DepositList"] != null && !string.IsNullOrWhiteSpace(jobj["data"]["DepositList"].ToString()))
                            {
                                depositList = JsonConvert.DeserializeObject<List<t_deposit_flowDto>>(jobj["data"]["DepositList"].ToString());
                            }
                            if (jobj["data"]["TotalCount"] != null && !string.IsNullOrWhiteSpace(jobj["data"]["TotalCount"].ToString()))
                            {
                                Convert.ToInt32(jobj["data"]["TotalCount"]);
                            }
                            if (jobj["data"]["TotalPage"] != null && !string.IsNullOrWhiteSpace(jobj["data"]["TotalPage"].ToString()))
                            {
                                Convert.ToInt32(jobj["data"]["TotalPage"]);
                            }
                        }
                    }
                    else
                    {
                        message = jobj["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                Log4NetService.NotesToFile("ApiPayBusiness.Add  Exception  " + e.ToString());
            }
            // Runs after the try/catch, so depositList is still null here after any failure and
            // the result then carries a null deposit.
            t_deposit_flowDto depositFlow = null;
            if (depositList != null)
            {
                if (depositList.Any(c => c.status == (int)t_deposit_flowDto.STATUS.NORMAL))
                {
                    depositFlow = depositList.FirstOrDefault(c => c.status == (int)t_deposit_flowDto.STATUS.NORMAL);
                }
            }
            return new BusinessResult(success, message, depositFlow);
        }

        /// <summary>
        /// Turns the amount to refund on an existing deposit into a new negative deposit row; the
        /// original record is left unchanged.
        /// </summary>
        public BusinessResult RefundDeposit(t_deposit_flowDto depositDto)
        {
            t_deposit_flowDto refundDto = depositDto.DeepClone();
            // For example, refundamt 50 with rate 0.8 gives payamt -50 and rramt -40.00;
            // Math.Round to 2 places uses banker's rounding by default.
            refundDto.payamt = depositDto.refundamt * -1;
            refundDto.rramt = Math.Round((refundDto.payamt * depositDto.rate), 2);
            // The new row itself is not a refund target, so its refund amount starts at zero.
            refundDto.refundamt = 0;
            // Cleared so that Add stores the onlyID the server returns for the new row.
            refundDto.onlyid = "";
            refundDto.operid = CommBusiness.systemParam.SysUserModel.userid;
            refundDto.opername = CommBusiness.systemParam.SysUserModel.name;
            refundDto.machno = CommBusiness.GetMachNo();
            refundDto.createtime=CommBusiness.GetDateTimeNow();
            refundDto.updatetime=CommBusiness.GetDateTimeNow();
            // Success, failure and the local save all follow Add's rules.
            return Add(refundDto, "正在退押金...");
        }
    }
}
