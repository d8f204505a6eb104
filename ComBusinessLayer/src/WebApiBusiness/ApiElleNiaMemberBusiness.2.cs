/*
 * Wraps the member-card server endpoints for charging a card, reversing a charge, and looking
 * members up by code or by id. Each method builds a string dictionary of form parameters and posts
 * it through ClientSynBusiness to an .ashx handler under Constants.SERVER_URL. It then parses the
 * reply as a JObject and returns a BusinessResult holding a success flag, a message and, for
 * lookups, the data. Operator and store details come from the shared CommBusiness.systemParam, so
 * it must be filled before any call. When a charge's outcome is unknown, OneCardMemberPay starts
 * OneCardMemberUnPay on a background thread with the charge's own arguments.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiElleNiaMemberBusiness : IApiElleNiaMemberBusiness
    {
        /// <summary>
        /// 一卡通扣款，
        /// </summary>
        /// <param name="vipid">
        /// 会员ID
        /// </param>
        /// <param name="vipno">
        /// 会员号
        /// </param>
        /// <param name="payid">
        /// 付款ID
        /// </param>
        /// <param name="payname">
        /// 付款名称
        /// </param>
        /// <param name="payamt">
        /// 付款金额
        /// </param>
        /// <param name="billno">
        /// 订单号
        /// </param>
        /// <returns></returns>
        public BusinessResult OneCardMemberPay(string vipid, string vipno, string payid, string payname, decimal payamt, string billno,string remark = "")
        {
            bool isSuccess = false;
            // Stays empty on success; on failure it holds the server's ReturnMessage or an
            // exception message.
            string result = "";

            // A server reply that reports failure does not set this, since the charge is then
            // known not to have happened; only an empty reply or an exception leaves the outcome
            // unknown and leads to a reversal.
            bool isNew = false;//网络或服务器返回错误时，此值为true
            try
            {
                // Time of day in the form 14:03:27.1234567, so a mark reads like "Main
                // 14:03:27.1234567 remark" when a remark is given.
                var time = DateTime.Now.TimeOfDay.ToString();
                

                Dictionary<string, string> paramDic = new Dictionary<string, string>();
                paramDic.Add("vipid", vipid);
                paramDic.Add("vipno", vipno);
                paramDic.Add("payid", payid);
                paramDic.Add("payname", payname);
                paramDic.Add("userid", CommBusiness.systemParam.SysUserModel.userid);
                paramDic.Add("username", CommBusiness.systemParam.SysUserModel.name);
                paramDic.Add("billno", billno);
                // Sent as given, for example "25.50"; the reversal sends the same value negated.
                paramDic.Add("payamt", payamt.ToString());

                string mark = CommBusiness.systemParam.StoreInfo.name.Trim() + " " + time;
                if (!string.IsNullOrWhiteSpace(remark))
                {
                    mark += " " + remark;
                }
                paramDic.Add("mark", mark);


                paramDic.Add("SynID", ClientSynBusiness.GetSynQueryResultID());
                paramDic.Add("type", "Pay");

                // An empty or whitespace reply is taken as no answer, so isNew is set below and
                // the charge gets reversed.
                string resultJson = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "ElleNiaMemberApi.ashx", paramDic, "1.0", 0);
                if (!string.IsNullOrWhiteSpace(resultJson))
                {
                    // Any exception from here on goes to the catch, which also sets isNew and
                    // triggers a reversal: malformed JSON, a root that is not an object so the
                    // cast fails, or a missing ReturnMessage.
                    JObject resultJObject = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(resultJson, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJObject))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        result = resultJObject["ReturnMessage"].ToString();
                    }
                }
                else
                {
                    isNew = true;
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
                isNew = true;
            }
            // The reversal runs on its own thread, so this method returns at once with isSuccess
            // false. The reversal's outcome is only logged by OneCardMemberUnPay and never reaches
            // this caller. Because the thread is a background thread, the process can exit without
            // waiting for it.
            if (isNew)
            {
                Log4NetService.NotesToFile("一卡通扣款异常，执行撤销");
                System.Threading.Thread th = new System.Threading.Thread(delegate ()
                {
                    // Passes the original positive amount, since OneCardMemberUnPay negates it
                    // itself; the optional remark is not carried over.
                    this.OneCardMemberUnPay(vipid, vipno, payid, payname, payamt, billno);
                });
                th.SetApartmentState(System.Threading.ApartmentState.STA);
                th.IsBackground = true;
                th.Start();
            }
            return new BusinessResult(isSuccess, result);
        }

        /// <summary>
        /// 一卡通的撤销扣款;
        /// </summary>
        /// <param name="vipid">会员ID</param>
        /// <param name="vipno">会员号</param>
        /// <param name="payid">付款ID</param>
        /// <param name="payname">付款名称</param>
        /// <param name="payamt">付款金额</param>
        /// <param name="billno">订单号</param>
        /// <returns></returns>
        public BusinessResult OneCardMemberUnPay(string vipid, string vipno, string payid, string payname, decimal payamt, string billno)
        {
            bool isSuccess = false;
            string result = "";
            try
            {
                Dictionary<string, string> paramDic = new Dictionary<string, string>();
                paramDic.Add("vipid", vipid);
                paramDic.Add("vipno", vipno);
                paramDic.Add("payid", payid);
                paramDic.Add("payname", payname);
                paramDic.Add("userid", CommBusiness.systemParam.SysUserModel.userid);
                paramDic.Add("username", CommBusiness.systemParam.SysUserModel.name);
                // Forces a negative amount whatever the sign passed in: 25.50 becomes -25.50, and
                // -25.50 also stays -25.50.
                paramDic.Add("payamt", (Math.Abs(payamt) * -1).ToString());
                paramDic.Add("billno", billno);
                // The mark is the trimmed store name followed by a fixed reversal note, with no
                // timestamp, unlike the charge's mark.
                string mark = CommBusiness.systemParam.StoreInfo.name.Trim() + " 撤销扣款";
                paramDic.Add("mark", mark);

                string resultJson = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "ElleNiaMemberApi.ashx", paramDic, "1.0", 0);
                if (!string.IsNullOrWhiteSpace(resultJson))
                {
                    JObject resultJObject = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(resultJson, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJObject))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        result = resultJObject["ReturnMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            // Both outcomes are logged with billno and vipno, because when this runs on the
            // background thread from OneCardMemberPay, the log is the only record of whether the
            // reversal took effect.
            if (isSuccess)
            {
                Log4NetService.NotesToFile(billno + " " + vipno + " 一卡通撤销成功");
            }
            else
            {
                Log4NetService.NotesToFile(billno + " " + vipno + " 一卡通撤销失败 " + result);
            }
            return new BusinessResult(isSuccess, result);
        }


        /// <summary>
        /// Looks up members by code through OCMWebService.ashx. A successful reply with an empty or
        /// missing Result still counts as success and returns an empty list, so callers can get
        /// success with zero members. On failure the list stays empty rather than null.
        /// </summary>
        public BusinessResult GetOneCardMemberList(string code)
        {
            bool isSuccess = false;
            string result = "";
            List<t_vip_infoDto> lists = new List<t_vip_infoDto>();
            try
            {
                Dictionary<string, string> paramDic = new Dictionary<string, string>();
                paramDic.Add("code", code);
                paramDic.Add("type", "GetList");
                string resultJson = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "OCMWebService.ashx", paramDic, "1.0",0);
                if (!string.IsNullOrWhiteSpace(resultJson))
                {
                    JObject resultJObject = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(resultJson, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJObject))
                    {
                        isSuccess = true;
                        // Deserializes only when Result is present and non-blank, so an empty
                        // success keeps the empty list created above.
                        if (resultJObject["Result"] != null && !string.IsNullOrWhiteSpace(resultJObject["Result"].ToString()))
                        {
                            lists = Newtonsoft.Json.JsonConvert.DeserializeObject<List<t_vip_infoDto>>(resultJObject["Result"].ToString());
                        }
                    }
                    else
                    {
                        result = resultJObject["ReturnMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return new BusinessResult(isSuccess, result, lists);
        }

        /// <summary>
        /// Fetches one member by id through CommQueryWebService.ashx and succeeds only when the
        /// Result array holds exactly one entry.
        /// </summary>
        public BusinessResult GetOneCardMemberInfo(string vipid)
        {
            bool isSuccess = false;
            string result = "";
            t_vip_infoDto oneInfo = null;
            try
            {
                Dictionary<string, string> paramDic = new Dictionary<string, string>();
                paramDic.Add("vipid", vipid);
                paramDic.Add("type", "QueryVipInfoByID2");
                string resultJson = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "CommQueryWebService.ashx", paramDic,0);
                if (!string.IsNullOrWhiteSpace(resultJson))
                {
                    JObject resultJObject = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(resultJson, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJObject))
                    {
                        if (resultJObject["Result"] != null && !string.IsNullOrWhiteSpace(resultJObject["Result"].ToString()))
                        {
                            List<t_vip_infoDto> lists = Newtonsoft.Json.JsonConvert.DeserializeObject<List<t_vip_infoDto>>(resultJObject["Result"].ToString());
                            // Zero or several matches leave isSuccess false with an empty message
                            // and null data. This differs from a server-reported failure, which
                            // fills the message from ReturnMessage.
                            if (lists != null && lists.Count() == 1)
                            {
                                isSuccess = true;
                                oneInfo = lists[0];
                            }
                        }
                    }
                    else
                    {
                        result = resultJObject["ReturnMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return new BusinessResult(isSuccess, result, oneInfo);
        }


    }
}
