/*
 * Wraps the server's member web API for the point-of-sale client. Every public method packs its
 * arguments into a string-to-string dictionary and posts it to SERVER_URL plus an /api/ApiMember
 * route through ClientSynBusiness. It then turns the JSON reply into a BusinessResult (or
 * BusunessResult) holding a success flag, a message and an optional payload. Replies share one
 * shape: ClientSynBusiness.isSuccess decides the outcome, "message" carries the server's error
 * text, and "data" holds an object, a plain string, or a block with dataList, totalPage and
 * totalRecords for paged queries. Methods that move stored value (sign-up, top-up, balance
 * adjustment, settlement) also record a local cash flow through PCMoneyDetailBusiness after the
 * server accepts them, and a member payment that gets no answer starts a background reversal. No
 * method lets an exception escape: exceptions become the result's message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Collections.ObjectModel;
using Models.DBModels;
using Models.DtoModels;
using Models.ClientModels;
using Models.ReportModels;
using ComBusinessLayer.IWebApiBusiness;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Web;
using SeviceLayer;
using System.Windows;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// Each method builds its own request and reads its own reply, so calls are independent and can
    /// come in any order. The only flows between methods are thin wrappers that delegate to a
    /// shared worker (ChangeMoney, UpdateCardStatus, ChangePwd, GetMemberFavDetailList) and
    /// MemberPay handing unanswered payments to ReverseMemberPay.
    /// </summary>
    public class ApiMemberBusiness : IApiMemberBusiness
    {
        #region   t_vip_info
        /// <summary>
        /// Lists members filtered by type, card status, free-text condition and store ids, all
        /// passed through exactly as given. The payload is an ObservableCollection of t_vip_infoDto
        /// read from data.vipList. It is null when the server succeeds but sends no list, and
        /// isSuccess is still true in that case, so callers must null-check the payload rather than
        /// rely on the flag alone.
        /// </summary>
        public BusinessResult GetList(string typeid,string cardstatus,string cond,string sids)
        {
            // Stays false unless the reply passes isSuccess, so an empty or whitespace reply gives
            // false with an empty message: a failure that carries no error text.
            bool isSuccess = false;
            string message = "";
            ObservableCollection<t_vip_infoDto> vipList = null;
            try
            {
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                requestDictionary.Add("typeid", typeid);
                requestDictionary.Add("cardstatus", cardstatus);
                requestDictionary.Add("sids", sids);
                requestDictionary.Add("cond", cond);
                // The request goes through ZMHttpRequestLoading with a tip text; a null or
                // whitespace reply is treated as no answer and skips all parsing below.
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/GetList", requestDictionary, "正在加载会员资料，请稍等......", 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    // The reply must be a JSON object: an array or other token makes the cast
                    // throw, and the catch block turns that into the result message.
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        isSuccess = true;
                        // Both the token and its text are checked, so a missing data member and a
                        // null or empty one are handled alike and the payload stays null.
                        if (responseJObject["data"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"].ToString()))
                        {
                            if (responseJObject["data"]["vipList"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"]["vipList"].ToString()))
                            {
                                vipList = JsonConvert.DeserializeObject<ObservableCollection<t_vip_infoDto>>(responseJObject["data"]["vipList"].ToString());
                            }
                        }
                    }
                    else
                    {
                        // If a failing reply has no message member, indexing yields null and
                        // ToString throws, so the catch block supplies the message text instead.
                        message = responseJObject["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure from the transport call through parsing ends here. isSuccess keeps
                // whatever value it had, so an exception thrown after the flag was set (for
                // instance while deserializing the list) returns success with the exception text
                // as message.
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("ApiMemberBusiness.GetList错误：" + e.ToString());
            }
            // The payload is only assigned after a successful parse, so it is null whenever
            // isSuccess is false.
            return new BusinessResult(isSuccess, message, vipList);
        }
        /// <summary>
        /// Searches by condition only, by calling GetList with empty type, status and store
        /// filters, so the same payload and null rules apply.
        /// </summary>
        public BusinessResult GetListByCond(string cond)
        {
            return GetList("", "", cond, "");
        }
        /// <summary>
        /// Fetches one page of a member's sales. Only the time range, InputCode and paging come
        /// from the caller; the other filters are sent empty and opertype is fixed at "1,3". The
        /// payload is object[] { totalPage, count, saleList } in that order, so callers must cast
        /// by position. The two numbers stay 0 and the list stays null whenever the matching data
        /// member is absent.
        /// </summary>
        public BusinessResult GetVipSaleDetailList(QueryCriteriaModel query, int pagesize, int page)
        {
            bool isSuccess = false;
            string message = "";
            int totalPage = 0;
            int count = 0;
            ObservableCollection<VipSaleDetailReportModel> saleList = null;
            try
            {
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                // Both ends of the range are formatted down to the second on a 24-hour clock, so a
                // time such as 2:05:09 PM is sent as 14:05:09 after the date part.
                requestDictionary.Add("startTime", query.StartTime.ToString("yyyy-MM-dd HH:mm:ss"));
                requestDictionary.Add("endTime", query.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                requestDictionary.Add("rangetype", "");
                requestDictionary.Add("inputCode", query.InputCode);
                requestDictionary.Add("vName", "");
                requestDictionary.Add("opertype", "1,3");
                requestDictionary.Add("operid", "");
                requestDictionary.Add("operName", "");
                requestDictionary.Add("sids", "");
                requestDictionary.Add("payNo", "");
                // page and pageSize go out unchecked; whatever page numbering the server uses is
                // passed straight through.
                requestDictionary.Add("pageSize", pagesize.ToString());
                requestDictionary.Add("page", page.ToString());
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/GetVipSaleDetailList", requestDictionary, "正在加载会员消费记录，请稍等......", 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        isSuccess = true;
                        if (responseJObject["data"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"].ToString()))
                        {
                            if (responseJObject["data"]["dataList"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"]["dataList"].ToString()))
                            {
                                saleList = JsonConvert.DeserializeObject<ObservableCollection<VipSaleDetailReportModel>>(responseJObject["data"]["dataList"].ToString());
                            }
                            if (responseJObject["data"]["totalPage"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"]["totalPage"].ToString()))
                            {
                                // totalPage and totalRecords are read independently of the list,
                                // so a reply with a list but no counts still fills the list and
                                // leaves both numbers at 0.
                                totalPage = Convert.ToInt32(responseJObject["data"]["totalPage"]);
                            }
                            if (responseJObject["data"]["totalRecords"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"]["totalRecords"].ToString()))
                            {
                                count = Convert.ToInt32(responseJObject["data"]["totalRecords"]);
                            }
                        }
                    }
                    else
                    {
                        message = responseJObject["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("ApiMemberBusiness.GetVipSaleDetailList错误：" + e.ToString());
            }
            return new BusinessResult(isSuccess, message, new object[] { totalPage,count, saleList });
        }
        /// <summary>
        /// Uses the same paging pattern as GetVipSaleDetailList, but for payment-level detail, with
        /// the operation type and bill number taken from the query. The payload is object[] {
        /// totalPage, count, saleList }.
        /// </summary>
        public BusinessResult GetVipSalePayDetailList(QueryCriteriaModel query, int pagesize, int page)
        {
            bool isSuccess = false;
            string message = "";
            int totalPage = 0;
            int count = 0;
            ObservableCollection<VipSalePayDetailReportModel> saleList = null;
            try
            {
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                requestDictionary.Add("startTime", query.StartTime.ToString("yyyy-MM-dd HH:mm:ss"));
                requestDictionary.Add("endTime", query.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                requestDictionary.Add("rangetype", "");
                requestDictionary.Add("inputCode", query.InputCode);
                requestDictionary.Add("vName", "");
                // An OperType of 0 is sent as an empty string rather than "0"; any other value is
                // sent as its number, so 2 becomes "2".
                requestDictionary.Add("opertype", query.OperType==0?"":query.OperType.ToString());
                requestDictionary.Add("operid", "");
                // BillNo goes in as is, and the dictionary accepts a null value here.
                requestDictionary.Add("billno", query.BillNo);
                requestDictionary.Add("rrbillno", "");
                requestDictionary.Add("sids", "");
                requestDictionary.Add("pageSize", pagesize.ToString());
                requestDictionary.Add("page", page.ToString());
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/GetVipSalePayDetailList", requestDictionary, "正在加载会员消费记录，请稍等......", 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        isSuccess = true;
                        if (responseJObject["data"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"].ToString()))
                        {
                            if (responseJObject["data"]["dataList"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"]["dataList"].ToString()))
                            {
                                saleList = JsonConvert.DeserializeObject<ObservableCollection<VipSalePayDetailReportModel>>(responseJObject["data"]["dataList"].ToString());
                            }
                            if (responseJObject["data"]["totalPage"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"]["totalPage"].ToString()))
                            {
                                totalPage = Convert.ToInt32(responseJObject["data"]["totalPage"]);
                            }
                            if (responseJObject["data"]["totalRecords"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"]["totalRecords"].ToString()))
                            {
                                count = Convert.ToInt32(responseJObject["data"]["totalRecords"]);
                            }
                        }
                    }
                    else
                    {
                        message = responseJObject["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("ApiMemberBusiness.GetVipSalePayDetailList错误：" + e.ToString());
            }
            return new BusinessResult(isSuccess, message, new object[] { totalPage,count, saleList });
        }
        /// <summary>
        /// Looks up one member by id and returns the DTO itself rather than a BusinessResult. It
        /// reads data.vipList as a list and returns its first element. An empty reply, a server
        /// refusal, an empty list or any exception all return null, so null is the only failure
        /// signal and the server's message is not passed on.
        /// </summary>
        public t_vip_infoDto GetMemberInfo(string vipid)
        {
            List<t_vip_infoDto> vipList = null;
            try
            {
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                requestDictionary.Add("vipid", vipid);
                // Uses ZMHttpRequest, the variant that takes no tip text, unlike most methods
                // here.
                string responseResult = ClientSynBusiness.ZMHttpRequest(ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/GetMemberInfo", requestDictionary, 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        if (responseJObject["data"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"].ToString()))
                        {
                            if (responseJObject["data"]["vipList"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"]["vipList"].ToString()))
                            {
                                vipList = JsonConvert.DeserializeObject<List<t_vip_infoDto>>(responseJObject["data"]["vipList"].ToString());
                            }
                        }
                    }
                    else
                    {
                        string message = responseJObject["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                string message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("ApiMemberBusiness.GetMemberInfo错误：" + e.ToString());
            }
            // If several members come back, only the first in the server's order is returned.
            if (vipList != null && vipList.Count > 0)
            {
                return vipList[0];
            }
            return null;
        }

        /// <summary>
        /// Charges or refunds a member's stored value for a bill; payamt is sent as amt with its
        /// sign. The optional rfbillno links the entry to another bill, and salecapitalmoney uses
        /// -1 to mean "not given". On success the payload is the member read from data, or null if
        /// data is empty. Only a missing reply or an exception before the server accepts the
        /// payment counts as a network failure and starts an automatic reversal; a reply in which
        /// the server refuses the payment does not.
        /// </summary>
        public BusinessResult MemberPay(string billno, string vipid, string vipno, string payid, string payname, decimal payamt, string rfbillno = "",decimal salecapitalmoney=-1)
        {
            bool isSuccess = false;
            string message = "";
            // Set only when no usable reply exists, that is, an empty response or an exception in
            // the try block before the server accepted the payment. It decides whether the
            // reversal below runs.
            bool isNetFail = false;
            t_vip_infoDto vipDto = null;
            try
            {
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                requestDictionary.Add("billno", billno);
                requestDictionary.Add("vipid", vipid);
                requestDictionary.Add("vipno", vipno);
                requestDictionary.Add("payid", payid);
                requestDictionary.Add("payname", payname);
                requestDictionary.Add("zid", "");
                requestDictionary.Add("uid", "");
                requestDictionary.Add("amt", payamt.ToString());
                requestDictionary.Add("rfbillno", rfbillno);
                // When a capital amount is given, the rest of the payment is sent as
                // rfdetailmoney: payamt 100 with salecapitalmoney 60 sends "60" and "40". With the
                // default -1 neither key is added, so a capital amount of exactly -1 cannot be
                // sent.
                if (salecapitalmoney != -1)
                {
                    requestDictionary.Add("salecapitalmoney", salecapitalmoney.ToString());
                    requestDictionary.Add("rfdetailmoney", (payamt-salecapitalmoney).ToString());
                }
                // querytime is the current time of day in hours, minutes and seconds only, for
                // example 14:05:09, with no date part.
                string tips = DateTime.Now.TimeOfDay.ToString(@"hh\:mm\:ss");
                requestDictionary.Add("querytime", tips);
                string url = ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/MemberPay";
                string responseResult = "";
                if (payamt<0)
                {
                    responseResult = ClientSynBusiness.ZMHttpRequestLoading(url, requestDictionary, "正在更新会员消费记录，请稍等......", 10);
                }
                else
                {
                    responseResult = ClientSynBusiness.ZMHttpRequestLoading(url, requestDictionary, "正在更新会员消费记录，请稍等......", 10);
                }
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        isSuccess = true;
                        if (responseJObject["data"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"].ToString()))
                        {
                            // The whole data block is read as the member, not a nested member
                            // inside it.
                            vipDto = JsonConvert.DeserializeObject<t_vip_infoDto>(responseJObject["data"].ToString());
                        }
                    }
                    else
                    {
                        message = responseJObject["message"].ToString();
                    }
                }
                else
                {
                    // An empty reply is treated as a lost connection, because the server may or
                    // may not have applied the payment.
                    isNetFail = true;
                }
            }
            catch (Exception e)
            {
                // Exceptions also count as network failure, including a reply that fails to parse,
                // so such a reply triggers a reversal as well, unless the server already accepted
                // the payment.
                isNetFail = !isSuccess;
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("ApiMemberBusiness.MemberPay错误：" + e.ToString());
            }

            // The reversal runs on a background STA thread, so this method returns at once.
            // Because IsBackground is set, the thread does not keep the process alive at exit. Its
            // BusinessResult is discarded, so the outcome appears only in the log lines written by
            // ReverseMemberPay.
            if (isNetFail)
            {
                SeviceLayer.Log4NetService.NotesToFile("会员消费:网络链接失败：更新对象会员消费失败!");
                Thread thread = new Thread(delegate ()
                {
                    // The bill number is passed both as billno and as rfbillno, along with the
                    // same payamt. ReverseMemberPay negates it, so a payment of 50 is reversed
                    // with -50. salecapitalmoney and the caller's own rfbillno are not carried
                    // over.
                    ReverseMemberPay(billno, vipid, vipno, payid, payname, payamt, billno);
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
            }

            // This returns before the reversal thread finishes, so a caller seeing a failed result
            // cannot tell whether the reversal has already been posted.
            return new BusinessResult(isSuccess, message, vipDto);
        }
        /// <summary>
        /// Posts a compensating entry to the same MemberPay endpoint with the amount's sign
        /// flipped; the first parameter, tablename, is sent as billno. It is private, reached only
        /// through MemberPay's background thread, and logs success or failure with the bill and
        /// member numbers. It returns a result that the thread discards.
        /// </summary>
        private BusinessResult ReverseMemberPay(string tablename, string vipid, string vipno, string payid, string payname, decimal amt, string rfbillno)
        {
            bool isSuccess = false;
            string message = "";
            // Multiplying by -1 flips the sign either way: 50 becomes -50, and a refund of -20
            // becomes 20.
            amt = amt * decimal.MinusOne;
            try
            {
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                requestDictionary.Add("billno", tablename);
                requestDictionary.Add("vipid", vipid);
                requestDictionary.Add("vipno", vipno);
                requestDictionary.Add("payid", payid);
                requestDictionary.Add("payname", payname);
                requestDictionary.Add("zid", "");
                requestDictionary.Add("uid", "");
                requestDictionary.Add("amt", amt.ToString());
                requestDictionary.Add("rfbillno", rfbillno);
                // A fresh time of day is taken, so the reversal's querytime differs from the one
                // sent with the original payment.
                string querytime = DateTime.Now.TimeOfDay.ToString(@"hh\:mm\:ss");
                requestDictionary.Add("querytime", querytime);
                // This call uses the plain ZMHttpRequest with 30 as its last argument, where
                // MemberPay passes 10.
                string responseResult = ClientSynBusiness.ZMHttpRequest(ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/MemberPay", requestDictionary, 30);
                // Only the success flag and message matter here; any member data in the reply is
                // ignored.
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        message = responseJObject["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("ApiMemberBusiness.ReverseMemberPay错误：" + e.ToString());
            }
            if (isSuccess)
            {
                SeviceLayer.Log4NetService.NotesToFile(tablename + "调用接口//api/ApiMember/MemberPay,更新会员消费:" + vipno + "成功！");
            }
            else
            {
                SeviceLayer.Log4NetService.NotesToFile(tablename + "调用接口//api/ApiMember/MemberPay,更新会员消费:" + vipno + "失败，原因：" + message);
            }
            return new BusinessResult(isSuccess, message);
        }
        /// <summary>
        /// Tops up a member's balance with change type "01", recording the pay method, salesperson,
        /// an empty memo, and any gift money and points. Because a pay method is passed,
        /// ChangeMoney also writes the local AddMoney cash flow on success.
        /// </summary>
        public BusinessResult MemberAddMoney(t_vip_infoDto member, t_bi_paywayDto payway, sys_user saleUser, string billno, decimal payamt,decimal givemoney,decimal givepoint)
        {
            return ChangeMoney("01", member, payway, saleUser, billno,"" , payamt, givemoney, givepoint, "正在保存会员充值记录，请稍等......");
        }
        /// <summary>
        /// Adjusts a balance with a caller-chosen change type and memo. It passes no pay method,
        /// salesperson or gift points, so those fields go out as null or 0 and ChangeMoney writes
        /// no local cash flow.
        /// </summary>
        public BusinessResult MemberChangeMoney(string changetype, t_vip_infoDto member, string billno, string memo, decimal payamt, decimal givemoney)
        {
            return ChangeMoney(changetype, member, null, null, billno, memo, payamt, givemoney, 0, "正在保存会员余额调整记录，请稍等......");
        }
        /// <summary>
        /// Shared worker for top-ups and balance adjustments. It posts to MemberChangeMoney and
        /// replaces member with the server's copy when data is present. Then, only if payway is not
        /// null, it records a local cash flow whose type and sign depend on changetype. The payload
        /// is the server's member on success with data, and otherwise the member passed in. tips is
        /// only the text handed to the loading request.
        /// </summary>
        public BusinessResult ChangeMoney(string changetype, t_vip_infoDto member, t_bi_paywayDto payway, sys_user saleUser, string billno, string memo, decimal payamt,decimal givemoney,decimal givepoint,string tips)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                requestDictionary.Add("changetype", changetype);
                // The null-conditional reads put null values into the dictionary instead of
                // throwing when member, payway or saleUser is null.
                requestDictionary.Add("vipid", (member?.vipid));
                requestDictionary.Add("vipno", (member?.vipno));
                requestDictionary.Add("payid", (payway?.payid));
                requestDictionary.Add("payname", (payway?.name));
                requestDictionary.Add("saleid", (saleUser?.userid));
                requestDictionary.Add("salename", (saleUser?.name));
                requestDictionary.Add("billno", billno);
                requestDictionary.Add("memo", memo);
                requestDictionary.Add("payamt", payamt.ToString());
                requestDictionary.Add("givemoney", givemoney.ToString());
                requestDictionary.Add("givepoint", givepoint.ToString());
                // pointmode is added only when the MemberManagePointMode parameter equals "1"; any
                // other value omits the key entirely rather than sending another value.
                if (ComBusinessLayer.BaseBusiness.CommBusiness.GetParameterValue("MemberManagePointMode","")=="1")
                {
                    requestDictionary.Add("pointmode", "1");
                }
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/MemberChangeMoney", requestDictionary, tips, 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        isSuccess = true;
                        if (responseJObject["data"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"].ToString()))
                        {
                            // The server's copy replaces the caller's member before the cash flow
                            // is saved, so SaveFlow receives the server's version whenever data is
                            // returned.
                            member = JsonConvert.DeserializeObject<t_vip_infoDto>(responseJObject["data"].ToString());
                        }
                        if (payway!=null)
                        {
                            // For change type "04" the amount is forced negative whatever sign the
                            // caller used, so 30 and -30 both become -30. Other types keep payamt
                            // as given.
                            decimal decamt = changetype == "04" ? Math.Abs(payamt) * decimal.MinusOne : payamt;
                            // AddMoney is the default flow type, so a top-up through "01" is
                            // recorded as AddMoney; "03" and "04" are recorded as AdjustNowMoney
                            // instead.
                            EnumPCMoneyType styleid=EnumPCMoneyType.AddMoney;
                            if (changetype == "03" || changetype== "04")
                            {
                                styleid = EnumPCMoneyType.AdjustNowMoney;
                            }
                            IPCMoneyDetailBusiness pCMoneyDetailBusiness = new PCMoneyDetailBusiness();
                            // SaveFlow runs after isSuccess is set, so if it throws, the result
                            // still reports success, with the exception text in message and member
                            // already replaced by the server's copy.
                            pCMoneyDetailBusiness.SaveFlow(styleid, member, billno, payway, decamt,givemoney);
                        }
                    }
                    else
                    {
                        message = responseJObject["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("ApiMemberBusiness.ChangeMoney错误：" + e.ToString());
            }
            // The returned member is either the server's copy or the caller's original, and the
            // result alone does not show which.
            return new BusinessResult(isSuccess, message, member);
        }

        /// <summary>
        /// Adjusts a member's points by the given amount, with a change type, salesperson, bill
        /// number and memo. The payload is the server's member when data is returned, and otherwise
        /// the member passed in. No local cash flow is written here.
        /// </summary>
        public BusinessResult MemberChangePoint(string changetype,t_vip_infoDto member,sys_user saleUser, decimal point,string billno,string memo)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                requestDictionary.Add("changetype", changetype);
                requestDictionary.Add("vipid", (member?.vipid));
                requestDictionary.Add("vipno", (member?.vipno));
                requestDictionary.Add("saleid", (saleUser?.userid));
                requestDictionary.Add("salename", (saleUser?.name));
                requestDictionary.Add("billno", billno);
                requestDictionary.Add("memo", memo);
                // point is a decimal sent in its default string form, so fractional points pass
                // through unchanged.
                requestDictionary.Add("point", point.ToString());
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/MemberChangePoint", requestDictionary, "正在保存积分调整记录，请稍等......", 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        isSuccess = true;
                        if (responseJObject["data"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"].ToString()))
                        {
                            member = JsonConvert.DeserializeObject<t_vip_infoDto>(responseJObject["data"].ToString());
                        }
                    }
                    else
                    {
                        message = responseJObject["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("ApiMemberBusiness.MemberChangePoint错误：" + e.ToString());
            }
            return new BusinessResult(isSuccess, message, member);
        }

        /// <summary>
        /// Sends a new card status for one member and returns the server's copy of the member, or
        /// the original when the reply carries no data. A null member sends a null vipid rather
        /// than failing locally. The four MemberCardStatus methods below call this with fixed
        /// codes.
        /// </summary>
        public BusinessResult UpdateCardStatus(string cardstatus,t_vip_infoDto member,string tips)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                requestDictionary.Add("cardstatus", cardstatus);
                requestDictionary.Add("vipid", member?.vipid);
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/UpdateCardStatus", requestDictionary, tips, 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        isSuccess = true;
                        if (responseJObject["data"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"].ToString()))
                        {
                            member = JsonConvert.DeserializeObject<t_vip_infoDto>(responseJObject["data"].ToString());
                        }
                    }
                    else
                    {
                        message = responseJObject["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("ApiMemberBusiness.UpdateCardStatus错误：" + e.ToString());
            }
            return new BusinessResult(isSuccess, message, member);
        }
        public BusinessResult MemberCardStatusOpen(t_vip_infoDto member)
        {
            // Sends status "01", with the tip text for opening a card.
            return UpdateCardStatus("01", member, "会员卡状态更新为【开卡】......");
        }
        public BusinessResult MemberCardStatusStop(t_vip_infoDto member)
        {
            // Sends status "02". The string beside it is only the text handed to the loading
            // request; only the code reaches the server.
            return UpdateCardStatus("02", member, "会员卡状态更新为【挂失】......");
        }
        public BusinessResult MemberCardStatusLoss(t_vip_infoDto member)
        {
            // Sends status "03"; as with the others, the tip text is not part of the request.
            return UpdateCardStatus("03", member, "会员卡状态更新为【停用】......");
        }
        public BusinessResult MemberCardStatusVoid(t_vip_infoDto member)
        {
            // Sends status "04".
            return UpdateCardStatus("04", member, "会员卡状态更新为【作废】......");
        }

        /// <summary>
        /// Saves edits to a member by serializing the whole DTO as JSON into the single model
        /// field. Only the success flag is read from the reply, so the payload is always the member
        /// object that was passed in, not a refreshed copy.
        /// </summary>
        public BusinessResult MemberUpdate(t_vip_infoDto member)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                requestDictionary.Add("model", JsonConvert.SerializeObject(member));
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/MemberUpdate", requestDictionary, "正在修改会员资料......", 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        message = responseJObject["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("ApiMemberBusiness.MemberUpdate错误：" + e.ToString());
            }
            return new BusinessResult(isSuccess, message, member);
        }
        /// <summary>
        /// Fetches the top-up gift rules that apply to a member, keyed by member id and member
        /// type.
        /// </summary>
        public BusinessResult GetDefaultAddMoneySet(t_vip_infoDto member)
        {
            bool isSuccess = false;
            string message = "";
            // Starts as an empty collection, so on failure, or when the server sends no data, the
            // payload is empty rather than null and can be bound without a null check.
            ObservableCollection<VipDefaultAddMoneySetDto> setList = new ObservableCollection<VipDefaultAddMoneySetDto>();
            try
            {
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                // member must be non-null. A null member throws here, and the exception becomes
                // the result message before any request is sent.
                requestDictionary.Add("vipid", member.vipid);
                requestDictionary.Add("typeid", member.typeid);
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/GetDefaultAddMoneySet", requestDictionary, "正在获取会员充值余额赠送设定，请稍等......", 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        isSuccess = true;
                        if (responseJObject["data"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"].ToString()))
                        {
                            // data itself is read as the list here, not a nested dataList member.
                            setList = JsonConvert.DeserializeObject<ObservableCollection<VipDefaultAddMoneySetDto>>(responseJObject["data"].ToString());
                        }
                    }
                    else
                    {
                        message = responseJObject["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("ApiMemberBusiness.GetDefaultAddMoneySet错误：" + e.ToString());
            }
            return new BusinessResult(isSuccess, message, setList);
        }
        /// <summary>
        /// Asks the server which gift applies to topping up amt for this member and type. It
        /// returns one VipDefaultAddMoneySetDto, or null when no data comes back. It uses
        /// ZMHttpRequest without tip text, unlike GetDefaultAddMoneySet.
        /// </summary>
        public BusinessResult GetGiveMoney(t_vip_infoDto member,decimal amt)
        {
            bool isSuccess = false;
            string message = "";
            VipDefaultAddMoneySetDto giveDto = null;
            try
            {
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                requestDictionary.Add("vipid", member.vipid);
                requestDictionary.Add("typeid", member.typeid);
                requestDictionary.Add("amt", amt.ToString());
                string responseResult = ClientSynBusiness.ZMHttpRequest(ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/GetGiveMoney", requestDictionary, 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        isSuccess = true;
                        if (responseJObject["data"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"].ToString()))
                        {
                            // A single object, not a list, is read from data.
                            giveDto = JsonConvert.DeserializeObject<VipDefaultAddMoneySetDto>(responseJObject["data"].ToString());
                        }
                    }
                    else
                    {
                        message = responseJObject["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("ApiMemberBusiness.GetGiveMoney错误：" + e.ToString());
            }
            return new BusinessResult(isSuccess, message, giveDto);
        }
        /// <summary>
        /// Changes the password with change type "01", sending the old and new passwords together.
        /// </summary>
        public BusinessResult MemberChangePwd(t_vip_infoDto member,string orgpassword,string password)
        {
            return ChangePwd(member, orgpassword, password, "01");
        }
        /// <summary>
        /// Clears the password with change type "02", sending both password fields as empty
        /// strings.
        /// </summary>
        public BusinessResult MemberClearPwd(t_vip_infoDto member)
        {
            return ChangePwd(member, "", "", "02");
        }
        /// <summary>
        /// Shared worker for password changes. member must be non-null, since its vipid and vipno
        /// are read directly; otherwise the exception becomes the message and nothing is sent. On
        /// success with data, the member is replaced by the server's copy.
        /// </summary>
        public BusinessResult ChangePwd(t_vip_infoDto member,string orgpassword,string password,string changetype)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                requestDictionary.Add("vipid", member.vipid);
                requestDictionary.Add("vipno", member.vipno);
                requestDictionary.Add("orgpassword", orgpassword);
                requestDictionary.Add("password", password);
                requestDictionary.Add("changetype", changetype);
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/MemberChangePwd", requestDictionary, "正在修改会员档案密码，请稍等......", 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        isSuccess = true;
                        if (responseJObject["data"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"].ToString()))
                        {
                            member = JsonConvert.DeserializeObject<t_vip_infoDto>(responseJObject["data"].ToString());
                        }
                    }
                    else
                    {
                        message = responseJObject["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("ApiMemberBusiness.ChangePwd错误：" + e.ToString());
            }
            return new BusinessResult(isSuccess, message, member);
        }

        /// <summary>
        /// Registers a new member, sending the whole DTO as JSON in member, along with pay method,
        /// salesperson, bill number and the amount paid. After the server accepts it, and only when
        /// a pay method is given, an Issue cash flow is saved for payamt with no gift money. That
        /// flow uses the server's copy of the member when one was returned.
        /// </summary>
        public BusinessResult MemberAdd(t_vip_infoDto member, t_bi_paywayDto payway, sys_user saleUser, string billno, decimal payamt)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                // The member goes out as a single JSON string, so fields added to t_vip_infoDto
                // are carried along without changing this method.
                requestDictionary.Add("member", JsonConvert.SerializeObject(member));
                requestDictionary.Add("payid", (payway?.payid));
                requestDictionary.Add("payname", (payway?.name));
                requestDictionary.Add("saleid", (saleUser?.userid));
                requestDictionary.Add("salename", (saleUser?.name));
                requestDictionary.Add("billno", billno);
                requestDictionary.Add("payamt", payamt.ToString());
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/MemberAdd", requestDictionary, "正在新增会员档案，请稍等......", 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        isSuccess = true;
                        if (responseJObject["data"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"].ToString()))
                        {
                            member = JsonConvert.DeserializeObject<t_vip_infoDto>(responseJObject["data"].ToString());
                        }
                        if (payway!=null)
                        {
                            IPCMoneyDetailBusiness pCMoneyDetailBusiness = new PCMoneyDetailBusiness();
                            // SaveFlow runs after isSuccess is set, so an exception from it leaves
                            // the result successful, with the exception text as message.
                            pCMoneyDetailBusiness.SaveFlow(EnumPCMoneyType.Issue, member, billno, payway, payamt,0);
                        }
                    }
                    else
                    {
                        message = responseJObject["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("ApiMemberBusiness.MemberAdd错误：" + e.ToString());
            }
            return new BusinessResult(isSuccess, message, member);
        }
        #endregion

        #region t_vip_favourable_info
        /// <summary>
        /// Pages through a member's discount records, with store ids left empty. The payload is
        /// object[] { totalPage, count, dataList }, holding 0, 0 and null for any part the reply
        /// leaves out.
        /// </summary>
        public BusinessResult GetVipFavList(string vipid,int pagesize,int page)
        {
            bool isSuccess = false;
            string message = "";
            int totalPage = 0;
            int count = 0;
            ObservableCollection<VipFavourableDto> dataList = null;
            try
            {
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                requestDictionary.Add("vipid", vipid);
                requestDictionary.Add("sids", "");
                requestDictionary.Add("pageSize", pagesize.ToString());
                requestDictionary.Add("page", page.ToString());
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/GetVipFavList", requestDictionary, "正在加载会员优惠记录，请稍等......", 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        isSuccess = true;
                        if (responseJObject["data"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"].ToString()))
                        {
                            if (responseJObject["data"]["dataList"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"]["dataList"].ToString()))
                            {
                                dataList = JsonConvert.DeserializeObject<ObservableCollection<VipFavourableDto>>(responseJObject["data"]["dataList"].ToString());
                            }
                            if (responseJObject["data"]["totalPage"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"]["totalPage"].ToString()))
                            {
                                totalPage = Convert.ToInt32(responseJObject["data"]["totalPage"]);
                            }
                            if (responseJObject["data"]["totalRecords"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"]["totalRecords"].ToString()))
                            {
                                count = Convert.ToInt32(responseJObject["data"]["totalRecords"]);
                            }
                        }
                    }
                    else
                    {
                        message = responseJObject["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                 SeviceLayer.Log4NetService.NotesToFile("ApiMemberBusiness.GetVipFavList错误：" + e.ToString());
            }
            return new BusinessResult(isSuccess, message, new object[] { totalPage, count, dataList });
        }
        /// <summary>
        /// Pages through the discounts that can be used for a sale in progress. The sale master and
        /// its detail lines are sent along, and fno goes out under the key FNo. The payload is
        /// object[] { totalPage, count, dataList }.
        /// </summary>
        public BusinessResult GetMemberFavPayList(string vipid,t_sale_master_tmpDto masterDto,List<t_sale_detail_tmpDto> detailList, int pagesize, int page, string fno="")
        {
            bool isSuccess = false;
            string message = "";
            int totalPage = 0;
            int count = 0;
            ObservableCollection<VipFavourableDto> dataList = null;
            try
            {
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                requestDictionary.Add("vipid", vipid);
                // masterDto and detailList are embedded as JSON strings inside the form fields. A
                // null argument is serialized as the JSON text null, unlike
                // GetMemberFavDetailList, which sends "" for null.
                requestDictionary.Add("masterDto", JsonConvert.SerializeObject(masterDto));
                requestDictionary.Add("detailList", JsonConvert.SerializeObject(detailList));
                requestDictionary.Add("pageSize", pagesize.ToString());
                requestDictionary.Add("page", page.ToString());
                requestDictionary.Add("FNo", fno);
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/GetMemberFavPayList", requestDictionary, "正在加载会员优惠记录，请稍等......", 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        isSuccess = true;
                        if (responseJObject["data"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"].ToString()))
                        {
                            if (responseJObject["data"]["dataList"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"]["dataList"].ToString()))
                            {
                                dataList = JsonConvert.DeserializeObject<ObservableCollection<VipFavourableDto>>(responseJObject["data"]["dataList"].ToString());
                            }
                            if (responseJObject["data"]["totalPage"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"]["totalPage"].ToString()))
                            {
                                totalPage = Convert.ToInt32(responseJObject["data"]["totalPage"]);
                            }
                            if (responseJObject["data"]["totalRecords"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"]["totalRecords"].ToString()))
                            {
                                count = Convert.ToInt32(responseJObject["data"]["totalRecords"]);
                            }
                        }
                    }
                    else
                    {
                        message = responseJObject["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("ApiMemberBusiness.GetMemberFavPayList错误：" + e.ToString());
            }
            return new BusinessResult(isSuccess, message, new object[] { totalPage, count, dataList });
        }
        /// <summary>
        /// Gets the detail lines of one discount for a member view, with searchtype "0" and no sale
        /// attached.
        /// </summary>
        public BusinessResult GetVipFavDetailList(string vipid,VipFavourableDto fav)
        {
            return GetMemberFavDetailList(vipid, "0", null, null, fav);
        }
        /// <summary>
        /// Gets the detail lines of one discount checked against a sale, with searchtype "1" and
        /// the sale master and lines included.
        /// </summary>
        public BusinessResult GetMemberFavPayDetailList(string vipid, t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList, VipFavourableDto fav)
        {
            return GetMemberFavDetailList(vipid, "1", masterDto, detailList, fav);
        }
        /// <summary>
        /// Shared worker for discount details. masterDto, detailList and fav are each sent as an
        /// empty string when null, and as JSON otherwise. The payload is a plain List rather than
        /// an ObservableCollection, and there is no paging.
        /// </summary>
        public BusinessResult GetMemberFavDetailList(string vipid, string searchtype, t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList, VipFavourableDto fav)
        {
            bool isSuccess = false;
            string message = "";
            List<VipFavourableDto> dataList = null;
            try
            {
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                requestDictionary.Add("vipid", vipid);
                requestDictionary.Add("sids", "");
                requestDictionary.Add("searchtype", searchtype);
                requestDictionary.Add("masterDto", masterDto==null?"": JsonConvert.SerializeObject(masterDto));
                requestDictionary.Add("detailList", detailList == null ? "" : JsonConvert.SerializeObject(detailList));
                requestDictionary.Add("model", fav == null ? "" : JsonConvert.SerializeObject(fav));
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/GetMemberFavDetailList", requestDictionary, "正在加载会员优惠明细，请稍等......", 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        isSuccess = true;
                        if (responseJObject["data"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"].ToString()))
                        {
                            if (responseJObject["data"]["dataList"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"]["dataList"].ToString()))
                            {
                                dataList = JsonConvert.DeserializeObject<List<VipFavourableDto>>(responseJObject["data"]["dataList"].ToString());
                            }
                        }
                    }
                    else
                    {
                        message = responseJObject["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("ApiMemberBusiness.GetMemberFavDetailList错误：" + e.ToString());
            }
            return new BusinessResult(isSuccess, message, dataList);
        }
        #endregion

        #region 其它
        /// <summary>
        /// Extends a card's validity to the given date. Only the date part is sent, in
        /// year-month-day form, so any time of day in date is dropped; store, user and memo fields
        /// go out empty. The result has no payload, only the flag and message.
        /// </summary>
        public BusinessResult MemberRenewDate(t_vip_infoDto member, DateTime date)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                requestDictionary.Add("vipid", member.vipid);
                requestDictionary.Add("vipno", member.vipno);
                requestDictionary.Add("date", date.ToString("yyyy-MM-dd"));
                requestDictionary.Add("sids", "");
                requestDictionary.Add("userid", "");
                requestDictionary.Add("username", "");
                requestDictionary.Add("memo", "");
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/MemberRenewDate", requestDictionary, "正在续卡服务，请稍等......", 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        message = responseJObject["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("ApiMemberBusiness.MemberRenewDate错误：" + e.ToString());
            }
            return new BusinessResult(isSuccess, message);
        }
        /// <summary>
        /// Replaces a member's card with newvipno, sending the old number, rfcode and the member's
        /// password. member must be non-null. On success with data the payload is the server's
        /// copy; otherwise it is the member passed in.
        /// </summary>
        public BusinessResult MemberReplacement(t_vip_infoDto member,string newvipno,string rfcode)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                requestDictionary.Add("vipid", member.vipid);
                requestDictionary.Add("vipno", member.vipno);
                requestDictionary.Add("newvipno", newvipno);
                requestDictionary.Add("rfcode", rfcode);
                // The password is read from the member object, so member.password must already be
                // filled in before this is called.
                requestDictionary.Add("password", member.password);
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/MemberReplacement", requestDictionary, "正在补卡业务，请稍等......", 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        isSuccess = true;
                        if (responseJObject["data"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"].ToString()))
                        {
                            member = JsonConvert.DeserializeObject<t_vip_infoDto>(responseJObject["data"].ToString());
                        }
                    }
                    else
                    {
                        message = responseJObject["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("ApiMemberBusiness.MemberReplacement错误：" + e.ToString());
            }
            return new BusinessResult(isSuccess, message,member);
        }
        /// <summary>
        /// Converts points into stored money for a member and records the salesperson. A null
        /// member or saleUser sends null fields rather than failing locally. The payload is the
        /// server's member when data is returned.
        /// </summary>
        public BusinessResult MemberPointToMoney(t_vip_infoDto member,sys_user saleUser,decimal point)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                requestDictionary.Add("vipid", (member?.vipid));
                requestDictionary.Add("vipno", (member?.vipno));
                requestDictionary.Add("saleid", (saleUser?.userid));
                requestDictionary.Add("salename", (saleUser?.name));
                requestDictionary.Add("point", point.ToString());
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/MemberPointToMoney", requestDictionary, "正在兑换会员积分，请稍等......", 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        isSuccess = true;
                        if (responseJObject["data"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"].ToString()))
                        {
                            member = JsonConvert.DeserializeObject<t_vip_infoDto>(responseJObject["data"].ToString());
                        }
                    }
                    else
                    {
                        message = responseJObject["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("ApiMemberBusiness.MemberPointToMoney错误：" + e.ToString());
            }
            return new BusinessResult(isSuccess, message, member);
        }
        /// <summary>
        /// Resets a member's password. Only the success flag is read, so the payload is the member
        /// passed in, unchanged.
        /// </summary>
        public BusinessResult MemberResetPwd(t_vip_infoDto member)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                requestDictionary.Add("vipid", member?.vipid);
                requestDictionary.Add("vipno", member?.vipno);
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/MemberResetPwd", requestDictionary, "正在重置会员密码，请稍等......", 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        message = responseJObject["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("ApiMemberBusiness.MemberResetPwd错误：" + e.ToString());
            }
            return new BusinessResult(isSuccess, message,member);
        }

        /// <summary>
        /// Posts a balance settlement for a member and bill, and returns a BusunessResult holding
        /// only the flag and message. querytime comes from ClientSynBusiness.GetSynQueryResultID
        /// instead of the time of day, and rfcode is fixed at "3". Exceptions set the message but,
        /// unlike most methods here, are not written to the log.
        /// </summary>
        public BusunessResult MemberOverMoney(string vipid, string vipno, decimal payamt, string billno, string billid)
        {
            bool isSuccess = false;
            string message = "";
            try
            {
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                requestDictionary.Add("vipid", vipid);
                requestDictionary.Add("vipno", vipno);
                requestDictionary.Add("amt", payamt.ToString());
                requestDictionary.Add("billno", billno);
                requestDictionary.Add("billid", billid);
                requestDictionary.Add("zid", "");
                requestDictionary.Add("uid", "");
                requestDictionary.Add("querytime", ClientSynBusiness.GetSynQueryResultID());
                requestDictionary.Add("rfcode", "3");
                // This call passes 0 as its last argument, where most requests here pass 10.
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/MemberOverMoney", requestDictionary, "正在处理会员余额，请稍等......", 0);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        message = responseJObject["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
            }
            return new BusunessResult(isSuccess, message);
        }
        #endregion

        #region   会员储值清算
        /// <summary>
        /// Pages through stored-value settlement records; the page size goes out as rowCount, not
        /// pageSize. When member is null, vipid and typeid are sent empty. OperType is always sent
        /// as its number, so 0 goes out as "0", unlike in GetVipSalePayDetailList. The payload is
        /// object[] { totalPage, count, memberList }.
        /// </summary>
        public BusinessResult GetVipBillSettleDetailList(QueryCriteriaModel query, int pagesize, int page, t_vip_infoDto member = null)
        {
            bool isSuccess = false;
            string message = "";
            int totalPage = 0;
            int count = 0;
            ObservableCollection<VipBillSettleDetailModel> memberList = null;
            try
            {
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                requestDictionary.Add("rowCount", pagesize.ToString());
                requestDictionary.Add("page", page.ToString());
                requestDictionary.Add("sids", "");
                requestDictionary.Add("vipno", "");
                requestDictionary.Add("vipname", "");
                requestDictionary.Add("vipid", member==null?"":member.vipid);
                requestDictionary.Add("typeid", member == null ? "" : member.typeid);
                requestDictionary.Add("starttime", query.StartTime.ToString("yyyy-MM-dd HH:mm:ss"));
                requestDictionary.Add("endtime", query.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                // A null InputCode or BillNo is sent as "", so these two keys never carry null.
                requestDictionary.Add("inputcode", query.InputCode == null ? "" : query.InputCode);
                requestDictionary.Add("billno", query.BillNo == null ? "" : query.BillNo);
                requestDictionary.Add("opertype", query.OperType.ToString());
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/GetVipBillSettleDetailList", requestDictionary, "会员储值清算记录加载中......", 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        isSuccess = true;
                        if (responseJObject["data"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"].ToString()))
                        {
                            if (responseJObject["data"]["dataList"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"]["dataList"].ToString()))
                            {
                                memberList = JsonConvert.DeserializeObject<ObservableCollection<VipBillSettleDetailModel>>(responseJObject["data"]["dataList"].ToString());
                            }
                            if (responseJObject["data"]["totalPage"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"]["totalPage"].ToString()))
                            {
                                totalPage = Convert.ToInt32(responseJObject["data"]["totalPage"]);
                            }
                            if (responseJObject["data"]["totalRecords"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"]["totalRecords"].ToString()))
                            {
                                count = Convert.ToInt32(responseJObject["data"]["totalRecords"]);
                            }
                        }
                    }
                    else
                    {
                        message = responseJObject["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("ApiMemberBusiness.GetVipBillSettleDetailList错误：" + e.ToString());
            }
            return new BusinessResult(isSuccess, message, new object[] { totalPage, count, memberList });
        }
        /// <summary>
        /// Settles a member's stored value against a pay method. member and Payway must be
        /// non-null, since their fields are read before any request; a null one throws, the catch
        /// turns it into the message, and nothing is sent. Exceptions are not logged. After the
        /// server accepts the settlement, a BillSettle cash flow is saved for payamt, while decamt
        /// is only sent to the server. The payload is a dictionary that is always empty.
        /// </summary>
        public BusunessResult MemberBillSettle(t_vip_infoDto member, t_bi_paywayDto Payway, decimal payamt, decimal decamt, List<VipBillSettleDetailModel> list, sys_user saleUser, string billno)
        {
            bool isSuccess = false;
            string message = "";
            Dictionary<object, object> dic = new Dictionary<object, object>();
            try
            {
                // rftype is 1 when detail rows are supplied and 2 when list is null or empty, so
                // three rows give 1 and none give 2. It also decides below whether details carries
                // JSON.
                int rftype = (list == null || list.Count() == 0) ? 2 : 1;
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                requestDictionary.Add("vipid", member.vipid);
                requestDictionary.Add("vipno", member.vipno);
                requestDictionary.Add("vipname", member.vipname);
                requestDictionary.Add("payid", Payway.payid);
                requestDictionary.Add("payname", Payway.name);
                requestDictionary.Add("billno", billno);
                requestDictionary.Add("payamt", payamt.ToString());
                requestDictionary.Add("decamt", decamt.ToString());
                requestDictionary.Add("rftype", rftype.ToString());
                requestDictionary.Add("saleid", saleUser?.userid);
                requestDictionary.Add("salename", saleUser?.name);
                // With rftype 1 the detail rows go out as a JSON array. With 2 the details key is
                // still present but empty, so the key always exists.
                if (rftype == 1)
                {
                    requestDictionary.Add("details", Newtonsoft.Json.JsonConvert.SerializeObject(list));
                }
                else
                {
                    requestDictionary.Add("details", "");
                }
                // Uses the same querytime source and the same fixed rfcode as MemberOverMoney.
                requestDictionary.Add("querytime", ClientSynBusiness.GetSynQueryResultID());
                requestDictionary.Add("rfcode", "3");
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/MemberBillSettle", requestDictionary, "会员储值清算中......", 0);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        isSuccess = true;
                        if (Payway != null)
                        {
                            IPCMoneyDetailBusiness pCMoneyDetailBusiness = new PCMoneyDetailBusiness();
                            // SaveFlow runs after isSuccess is set, so if it throws, the result
                            // still reports success, with the exception text as message.
                            pCMoneyDetailBusiness.SaveFlow(EnumPCMoneyType.BillSettle, member, billno, Payway, payamt, 0);
                        }
                    }
                    else
                    {
                        message = responseJObject["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
            }
            return new BusunessResult(isSuccess, message, dic);
        }
        #endregion

        #region   会员卡编号获取、会员卡密码生成
        /// <summary>
        /// Asks the server for a new settlement bill number, sending no request fields. The payload
        /// is the data value as a string, or "" when the reply has no data or the call fails.
        /// </summary>
        public BusinessResult GetVipBillSettleNo()
        {
            bool isSuccess = false;
            string message = "";
            string billno = "";
            try
            {
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/GetVipBillSettleNo", requestDictionary, "会员储值清算编号获取中......", 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        isSuccess = true;
                        if (responseJObject["data"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"].ToString()))
                        {
                            // The whole data token is taken as text, so a non-string data value
                            // would come back as its JSON text.
                            billno = responseJObject["data"].ToString();
                        }
                    }
                    else
                    {
                        message = responseJObject["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("PCBusinessClientSet.ExportBillSettlePrintData错误：" + e.ToString());
            }
            return new BusinessResult(isSuccess, message, billno);
        }
        /// <summary>
        /// Requests a new member number for a member type code. The payload is the data value as a
        /// plain string, or "" when none comes back; only that one string is read from the reply.
        /// </summary>
        public BusinessResult GenerateVipCode(string typecode)
        {
            bool isSuccess = false;
            string message = "";
            string vipno = "";
            try
            {
                Dictionary<string, string> requestDictionary = new Dictionary<string, string>();
                requestDictionary.Add("typecode", typecode);
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(ComBusinessLayer.BaseBusiness.Constants.SERVER_URL + "/api/ApiMember/GenerateVipCode", requestDictionary, "正在生成会员编号和密码，请稍等......", 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject responseJObject = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJObject))
                    {
                        isSuccess = true;
                        if (responseJObject["data"] != null && !string.IsNullOrWhiteSpace(responseJObject["data"].ToString()))
                        {
                            vipno = responseJObject["data"].ToString();
                        }
                    }
                    else
                    {
                        message = responseJObject["message"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
                SeviceLayer.Log4NetService.NotesToFile("MemberBusiness.GenerateVipCode错误：" + e.ToString());
            }
            return new BusinessResult(isSuccess, message, vipno);
        }
        #endregion
        private IMemberBusinss memberBusinss = new MemberBusinss();
    }
}
