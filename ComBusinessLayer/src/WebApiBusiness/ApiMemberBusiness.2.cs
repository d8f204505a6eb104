/*
 * Wraps each member-card operation in one request to the central web service. A method packs its
 * inputs as strings into a parameter dictionary and posts them to a path under
 * Constants.SERVER_URL through ClientSynBusiness. It parses the reply as a JObject and, when
 * ClientSynBusiness.isSuccess accepts it, reads the payload under content: lists sit under
 * content.TableData, with TotalCount and TotalPage for paged calls. Every outcome comes back as a
 * BusinessResult of flag, message and data. Thin wrappers fix a code and delegate to shared
 * methods such as GetList, ChangeMoney, UpdateCardStatus and ChangePwd. No state is kept between
 * calls.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Models.ReportModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// All methods share one error contract. A blank reply gives flag false with an empty message.
    /// A rejected reply gives flag false with the server's message. An exception thrown before the
    /// reply is accepted gives flag false with the exception text, after the full exception is
    /// logged through Log4NetService. Each call builds a fresh parameter dictionary, so nothing
    /// carries over from one call to the next.
    /// </summary>
    public class ApiMemberBusiness : IApiMemberBusiness
    {
        IMemberBusinss memberBusinss = new MemberBusinss();

        #region 会员基本操作

        /// <summary>
        /// Looks members up by filter. The four strings go to vip/getlistbycond unchanged, and the
        /// reply's content.TableData array becomes an ObservableCollection of t_vip_infoDto. The
        /// data slot is null, not an empty collection, whenever the call fails, content is blank or
        /// TableData is absent, so callers that bind it must allow null. A reply accepted by
        /// isSuccess but lacking TableData returns flag true with null data.
        /// </summary>
        public BusinessResult GetList(string typeid, string cardstatus, string cond, string sids)
        {
            bool flag = false;
            string message = "";
            ObservableCollection<t_vip_infoDto> list = null;
            try
            {
                // Dictionary.Add throws on a repeated key, so each parameter name may appear only
                // once; null argument values are accepted by the dictionary and do not throw here.
                Dictionary<string, string> strDicParams = new Dictionary<string, string>();
                strDicParams.Add("typeid", typeid);
                strDicParams.Add("cardstatus", cardstatus);
                strDicParams.Add("sids", sids);
                strDicParams.Add("cond", cond);

                // The reply comes back as raw text, and nothing is parsed until it is known to be
                // non-blank.
                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + @"vip/getlistbycond", strDicParams, "请求数据中", 10);

                // A null, empty or whitespace reply skips all parsing and falls through with flag
                // false and message empty, so the caller gets a failure with no explanation text.
                if (!string.IsNullOrWhiteSpace(result))
                {
                    // The cast assumes the reply is a JSON object. A JSON array or bare value
                    // makes the cast throw InvalidCastException, and malformed text makes
                    // DeserializeObject throw; both land in the catch below.
                    JObject data = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data))
                    {
                        // flag is set before the payload is read. An exception while reading
                        // content, such as a TableData shape that does not match t_vip_infoDto,
                        // therefore still returns flag true, with list null and message holding
                        // the exception text.
                        flag = true;
                        // A missing content key gives null from the JObject indexer, and a JSON
                        // null or empty string renders as blank text; both skip deserialization.
                        if (data["content"] != null && !string.IsNullOrWhiteSpace(data["content"].ToString()))
                        {
                            if (data["content"]["TableData"] != null && !string.IsNullOrWhiteSpace(data["content"]["TableData"].ToString()))
                            {
                                list = JsonConvert.DeserializeObject<ObservableCollection<t_vip_infoDto>>(data["content"]["TableData"].ToString());
                            }
                        }
                    }
                    else
                    {
                        // When the reply is rejected, the server's message text is returned. If
                        // the reply has no message key, the indexer yields null, ToString throws
                        // NullReferenceException, and the catch replaces the message with the
                        // exception text.
                        message = data["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                // The full exception, including its stack trace, goes to the log under a fixed
                // prefix, while only ex.Message reaches the caller.
                SeviceLayer.Log4NetService.NotesToFile("会员获取" + ex.ToString());
            }
            // Uses the three-argument BusinessResult, so no paging totals are returned for this
            // query.
            return new BusinessResult(flag, message, list);
        }

        /// <summary>
        /// Searches by condition text only. typeid and cardstatus are sent as empty strings and
        /// sids as QueryCriteriaModel.QUERY_ALL_ID, so any other filter must go through GetList
        /// directly.
        /// </summary>
        public BusinessResult GetListByCond(string cond)
        {
            return GetList("", "", cond, QueryCriteriaModel.QUERY_ALL_ID);
        }

        /// <summary>
        /// Fetches one page of member sale detail lines from vipsale/getvipsaledetailpagelist for
        /// the date range and InputCode in query. Only the dates and InputCode come from query;
        /// shop scope is always QUERY_ALL_ID and the other filters are fixed, so other
        /// QueryCriteriaModel fields have no effect here. Paging totals start at 0 and stay 0 when
        /// the server omits them.
        /// </summary>
        public BusinessResult GetVipSaleDetailList(QueryCriteriaModel query, int pagesize, int page)
        {
            bool flag = false;
            string message = "";
            int totalcount = 0;
            int pagecount = 0;
            ObservableCollection<VipSaleDetailReportModel> list = null;
            try
            {
                Dictionary<string, string> strDicParams = new Dictionary<string, string>();
                // Only the date part is sent, as year-month-day text; any time of day in StartTime
                // or EndTime is discarded before the request.
                strDicParams.Add("start", query.StartTime.ToString("yyyy-MM-dd"));
                strDicParams.Add("end", query.EndTime.ToString("yyyy-MM-dd"));
                strDicParams.Add("sids", QueryCriteriaModel.QUERY_ALL_ID);
                strDicParams.Add("cond", query.InputCode);
                strDicParams.Add("typeid", "");
                // paytype is fixed at "1" and payway, billno, cardno and printtype are blank; none
                // of these are taken from query.
                strDicParams.Add("paytype", "1");
                strDicParams.Add("payway", "");
                strDicParams.Add("billno", "");
                strDicParams.Add("cardno", "");
                strDicParams.Add("printtype", "");

                // Page size and page number are passed through without range checks, so the server
                // decides how zero or negative values are handled.
                strDicParams.Add("pagesize", pagesize.ToString());
                strDicParams.Add("page", page.ToString());

                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + @"vipsale/getvipsaledetailpagelist", strDicParams, "请求数据中", 10);

                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject data = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data))
                    {
                        flag = true;
                        if (data["content"] != null && !string.IsNullOrWhiteSpace(data["content"].ToString()))
                        {
                            // TableData, TotalCount and TotalPage are each read independently, so
                            // a reply missing one of them still fills the others.
                            if (data["content"] != null && data["content"]["TableData"] != null && !string.IsNullOrWhiteSpace(data["content"]["TableData"].ToString()))
                            {
                                list = JsonConvert.DeserializeObject<ObservableCollection<VipSaleDetailReportModel>>(data["content"]["TableData"].ToString());
                            }
                            // Convert.ToInt32 goes through the token's IConvertible conversion. A
                            // value that is not numeric, or exceeds Int32, throws into the catch
                            // with flag already true and the list possibly already filled.
                            if (data["content"] != null && data["content"]["TotalCount"] != null && !string.IsNullOrWhiteSpace(data["content"]["TotalCount"].ToString()))
                            {
                                totalcount = Convert.ToInt32(data["content"]["TotalCount"]);
                            }
                            if (data["content"] != null && data["content"]["TotalPage"] != null && !string.IsNullOrWhiteSpace(data["content"]["TotalPage"].ToString()))
                            {
                                pagecount = Convert.ToInt32(data["content"]["TotalPage"]);
                            }
                        }
                    }
                    else
                    {
                        message = data["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("会员获取" + ex.ToString());
            }
            // The five-argument BusinessResult carries totalcount and pagecount alongside the
            // list. For example, 45 rows at pagesize 20 would come back as totalcount 45 and
            // pagecount 3 if the server reports them so.
            return new BusinessResult(flag, message, totalcount, pagecount, list);
        }

        /// <summary>
        /// Pages through the payment records behind member sales from
        /// vipsale/getvipsalepaypagelist. Unlike GetVipSaleDetailList, it also forwards
        /// query.OperType and query.BillNo, and sends paytype blank instead of fixed. Reply
        /// handling, totals and error behaviour are the same as in the sale-detail query.
        /// </summary>
        public BusinessResult GetVipSalePayDetailList(QueryCriteriaModel query, int pagesize, int page)
        {
            bool flag = false;
            string message = "";
            int totalcount = 0;
            int pagecount = 0;
            ObservableCollection<VipSalePayDetailReportModel> list = null;
            try
            {
                Dictionary<string, string> strDicParams = new Dictionary<string, string>();
                strDicParams.Add("start", query.StartTime.ToString("yyyy-MM-dd"));
                strDicParams.Add("end", query.EndTime.ToString("yyyy-MM-dd"));
                strDicParams.Add("sids", QueryCriteriaModel.QUERY_ALL_ID);
                strDicParams.Add("cond", query.InputCode);
                strDicParams.Add("typeid", "");
                // An OperType of 0 is sent as an empty string, so 0 means no filter; any other
                // value, such as 2, is sent as its digits, "2".
                strDicParams.Add("opertype", query.OperType == 0 ? "" : query.OperType.ToString());
                strDicParams.Add("saleuserid", "");
                // BillNo is forwarded as is; a null BillNo goes into the dictionary as a null
                // value.
                strDicParams.Add("billno", query.BillNo);
                strDicParams.Add("paytype", "");
                strDicParams.Add("payway", "");

                strDicParams.Add("pagesize", pagesize.ToString());
                strDicParams.Add("page", page.ToString());

                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + @"vipsale/getvipsalepaypagelist", strDicParams, "请求数据中", 10);

                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject data = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data))
                    {
                        flag = true;
                        if (data["content"] != null && !string.IsNullOrWhiteSpace(data["content"].ToString()))
                        {
                            if (data["content"] != null && data["content"]["TableData"] != null && !string.IsNullOrWhiteSpace(data["content"]["TableData"].ToString()))
                            {
                                list = JsonConvert.DeserializeObject<ObservableCollection<VipSalePayDetailReportModel>>(data["content"]["TableData"].ToString());
                            }
                            if (data["content"] != null && data["content"]["TotalCount"] != null && !string.IsNullOrWhiteSpace(data["content"]["TotalCount"].ToString()))
                            {
                                totalcount = Convert.ToInt32(data["content"]["TotalCount"]);
                            }
                            if (data["content"] != null && data["content"]["TotalPage"] != null && !string.IsNullOrWhiteSpace(data["content"]["TotalPage"].ToString()))
                            {
                                pagecount = Convert.ToInt32(data["content"]["TotalPage"]);
                            }
                        }
                    }
                    else
                    {
                        message = data["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("会员获取" + ex.ToString());
            }
            return new BusinessResult(flag, message, totalcount, pagecount, list);
        }

        /// <summary>
        /// Loads one member by vipid from vip/getinfo and returns the first row of
        /// content.TableData, or null. It returns the DTO directly, so a member not found, a
        /// rejected request, a blank reply and an exception all look the same to the caller: null.
        /// It calls ZMHttpRequest, which takes no text argument, instead of ZMHttpRequestLoading.
        /// </summary>
        public t_vip_infoDto GetMemberInfo(string vipid)
        {
            // list stays null unless a non-blank TableData is parsed, and that alone decides
            // between the first row and null at the end.
            List<t_vip_infoDto> list = null;
            try
            {
                Dictionary<string, string> strDicParams = new Dictionary<string, string>();
                strDicParams.Add("vipid", vipid);

                string result = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + @"vip/getinfo", strDicParams, 10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject data = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data))
                    {
                        if (data["content"] != null && !string.IsNullOrWhiteSpace(data["content"].ToString()) && data["content"]["TableData"] != null && !string.IsNullOrWhiteSpace(data["content"]["TableData"].ToString()))
                        {
                            list = JsonConvert.DeserializeObject<List<t_vip_infoDto>>(data["content"]["TableData"].ToString());
                        }
                    }
                    else
                    {
                        data["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // The error reaches only the log file; the caller receives the null return with no
                // message.
                string message = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("会员获取" + ex.ToString());
            }
            // If the server returns several rows for one vipid, only the first is used; an empty
            // array gives null.
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        /// <summary>
        /// Posts a card-balance charge for a sale bill to vip/saleconsume. The same endpoint takes
        /// negative amounts: the sign of payamt is sent as is and only changes the text argument
        /// passed with the request. On success the server's updated member is returned. When
        /// content is blank, the data slot is null rather than an echo of the input.
        /// </summary>
        public BusinessResult MemberPay(string billno, string vipid, string vipno, string payid, string payname, decimal payamt)
        {
            bool flag = false;
            string message = "";
            t_vip_infoDto member = null;
            try
            {
                Dictionary<string, string> strDicParams = new Dictionary<string, string>();
                strDicParams.Add("billno", billno);
                strDicParams.Add("vipid", vipid);
                strDicParams.Add("vipno", vipno);
                strDicParams.Add("payid", payid);
                strDicParams.Add("payname", payname);
                // Sales user fields are always sent blank here, unlike ChangeMoney and MemberAdd,
                // which take them from a sys_user.
                strDicParams.Add("saleuserid", "");
                strDicParams.Add("saleusername", "");
                // decimal.ToString uses the current culture, so the amount text follows the
                // machine's number format; 12.50 is sent as "12.50" under a culture with a dot
                // separator.
                strDicParams.Add("payamt", payamt.ToString());

                string url = Constants.SERVER_URL + @"vip/saleconsume";
                string result = "";
                // For example, payamt -20 is sent as "-20" with the first text; 0 and above use
                // the second text.
                if (payamt < 0) //退款
                {
                    result = ClientSynBusiness.ZMHttpRequestLoading(url, strDicParams, "请求数据中", 10);
                }
                else
                {
                    result = ClientSynBusiness.ZMHttpRequestLoading(url, strDicParams, "正在消费扣款", 10);
                }

                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject data = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data))
                    {
                        flag = true;
                        if (data["content"] != null && !string.IsNullOrWhiteSpace(data["content"].ToString()))
                        {
                            member = JsonConvert.DeserializeObject<t_vip_infoDto>(data["content"].ToString());
                        }
                    }
                    else
                    {
                        message = data["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("会员获取" + ex.ToString());
            }
            return new BusinessResult(flag, message, member);
        }

        /// <summary>
        /// Top-up entry point. It fixes changetype "15" and an empty memo, then passes through to
        /// ChangeMoney with the top-up text. When payway is given, the money flow is therefore
        /// recorded as EnumPCMoneyType.AdjustNowMoney, per the type selection in ChangeMoney.
        /// </summary>
        public BusinessResult MemberAddMoney(t_vip_infoDto member, t_bi_paywayDto payway, sys_user saleUser, string billno, decimal payamt, decimal givemoney, decimal givepoint)
        {
            return ChangeMoney("15", member, payway, saleUser, billno, "", payamt, givemoney, givepoint, "会员充值");
        }

        /// <summary>
        /// Balance change without payment or sales-user details. payway and saleUser are null and
        /// givepoint is 0, so ChangeMoney sends null for those fields and writes no money-flow
        /// record.
        /// </summary>
        public BusinessResult MemberChangeMoney(string changetype, t_vip_infoDto member, string billno, string memo, decimal payamt, decimal givemoney)
        {
            return ChangeMoney(changetype, member, null, null, billno, memo, payamt, givemoney, 0, "会员续费");
        }

        /// <summary>
        /// Shared balance-change request to vip/changemoney. On acceptance it replaces member with
        /// the server's copy when content is present. Then, only if a payway was supplied, it
        /// records the movement through PCMoneyDetailBusiness.SaveFlow. The returned data is the
        /// server's member on success with content, otherwise the member passed in, so callers
        /// should check the flag before trusting the balance it shows.
        /// </summary>
        public BusinessResult ChangeMoney(string changetype, t_vip_infoDto member, t_bi_paywayDto payway, sys_user saleUser, string billno, string memo, decimal payamt, decimal givemoney, decimal givepoint, string tips)
        {
            bool flag = false;
            string message = "";
            try
            {
                Dictionary<string, string> strDicParams = new Dictionary<string, string>();
                strDicParams.Add("changetype", changetype);
                // Null-conditional access lets a null member, payway or saleUser through; their
                // fields are then added as null values rather than throwing here.
                strDicParams.Add("vipid", member?.vipid);
                strDicParams.Add("vipno", member?.vipno);
                strDicParams.Add("payid", payway?.payid);
                strDicParams.Add("payname", payway?.name);
                strDicParams.Add("saleuserid", saleUser?.userid);
                strDicParams.Add("saleusername", saleUser?.name);
                strDicParams.Add("billno", billno);
                strDicParams.Add("memo", memo);
                strDicParams.Add("payamt", payamt.ToString());
                strDicParams.Add("givemoney", givemoney.ToString());
                strDicParams.Add("givepoint", givepoint.ToString());
                // pointToMoney is added only when the VIP_POINT_IS_GEN parameter reads exactly
                // "1"; otherwise the key is absent from the request, not sent as "0".
                if (ComBusinessLayer.BaseBusiness.CommBusiness.GetParameterValue(Constants.VIP_POINT_IS_GEN, "") == "1")
                {
                    strDicParams.Add("pointToMoney", "1");
                }
                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + @"vip/changemoney", strDicParams, tips, 10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject data = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data))
                    {
                        flag = true;
                        if (data["content"] != null && !string.IsNullOrWhiteSpace(data["content"].ToString()))
                        {
                            // Reassigning member here means SaveFlow below works from the server's
                            // post-change copy rather than the caller's object; if content is
                            // blank, it falls back to the object passed in.
                            member = JsonConvert.DeserializeObject<t_vip_infoDto>(data["content"].ToString());
                        }
                        // A money flow is written only after the server has accepted the change,
                        // and only when a payway exists, so a failed or rejected request never
                        // writes one. If SaveFlow throws, the catch sets message while flag is
                        // already true.
                        if (payway != null)
                        {
                            // For changetype "02" the recorded amount is forced negative whatever
                            // sign was passed: 30 becomes -30, and -30 stays -30. Other change
                            // types record payamt unchanged. This affects only the flow record;
                            // the request already sent the original payamt.
                            decimal payamt1 = changetype == "02" ? (Math.Abs(payamt) * (-1)) : payamt;
                            var type = EnumPCMoneyType.AddMoney;
                            // changetype "15", used by MemberAddMoney, and "21" are recorded as
                            // AdjustNowMoney; every other type, including "02", is recorded as
                            // AddMoney. The initial AddMoney assignment is always overwritten by
                            // one of the two branches.
                            if (changetype == "15" || changetype == "21")
                            {
                                type = EnumPCMoneyType.AdjustNowMoney;
                            }
                            else
                            {
                                type = EnumPCMoneyType.AddMoney;
                            }
                            ((IPCMoneyDetailBusiness)new PCMoneyDetailBusiness()).SaveFlow(type, member, billno, payway, payamt1, givemoney);
                        }
                    }
                    else
                    {
                        message = data["message"].ToString();
                    }
                }

            }
            catch (Exception ex)
            {
                message = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("用户登录" + ex.ToString());
            }
            return new BusinessResult(flag, message, member);
        }

        /// <summary>
        /// Changes points through vip/changepoint with the given changetype and point amount. On
        /// acceptance, the server's member replaces the input when content is present. Unlike
        /// ChangeMoney, it writes no money-flow record, and its text argument is fixed rather than
        /// passed in.
        /// </summary>
        public BusinessResult MemberChangePoint(string changetype, t_vip_infoDto member, sys_user saleUser, decimal point, string billno, string memo)
        {
            bool flag = false;
            string message = "";
            try
            {
                Dictionary<string, string> strDicParams = new Dictionary<string, string>();
                strDicParams.Add("changetype", changetype);
                strDicParams.Add("vipid", member?.vipid);
                strDicParams.Add("vipno", member?.vipno);
                strDicParams.Add("saleuserid", saleUser?.userid);
                strDicParams.Add("saleusername", saleUser?.name);
                strDicParams.Add("billno", billno);
                strDicParams.Add("memo", memo);
                // point is sent as current-culture decimal text with its sign unchanged, so what a
                // negative value means is left to the server and changetype.
                strDicParams.Add("point", point.ToString());

                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + @"vip/changepoint", strDicParams, "积分兑换中", 10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject data = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data))
                    {
                        flag = true;
                        if (data["content"] != null && !string.IsNullOrWhiteSpace(data["content"].ToString()))
                        {
                            member = JsonConvert.DeserializeObject<t_vip_infoDto>(data["content"].ToString());
                        }
                    }
                    else
                    {
                        message = data["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("用户登录" + ex.ToString());
            }
            return new BusinessResult(flag, message, member);
        }

        /// <summary>
        /// Sets a card status through vip/updatecardstatus, sending only the status code and vipid,
        /// with tips as the text argument. On acceptance, the server's member replaces the input
        /// when content is present. A null member sends a null vipid rather than throwing here.
        /// </summary>
        public BusinessResult UpdateCardStatus(string cardstatus, t_vip_infoDto member, string tips)
        {
            bool flag = false;
            string message = "";

            try
            {
                Dictionary<string, string> strDicParams = new Dictionary<string, string>();
                strDicParams.Add("cardstatus", cardstatus);
                strDicParams.Add("vipid", member?.vipid);
                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + @"vip/updatecardstatus", strDicParams, tips, 10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject data = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data))
                    {
                        flag = true;
                        if (data["content"] != null && !string.IsNullOrWhiteSpace(data["content"].ToString()))
                        {
                            member = JsonConvert.DeserializeObject<t_vip_infoDto>(data["content"].ToString());
                        }
                    }
                    else
                    {
                        message = data["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("会员开卡" + ex.ToString());
            }

            return new BusinessResult(flag, message, member);
        }

        /// <summary>
        /// Each wrapper below fixes one status code: this one "1", then "2", "0" and "3". The
        /// server interprets the codes, so changing a code here changes which status is set.
        /// </summary>
        public BusinessResult MemberCardStatusOpen(t_vip_infoDto member)
        {
            return UpdateCardStatus("1", member, "会员开卡");
        }

        public BusinessResult MemberCardStatusStop(t_vip_infoDto member)
        {
            return UpdateCardStatus("2", member, "会员停卡");
        }

        public BusinessResult MemberCardStatusLoss(t_vip_infoDto member)
        {
            return UpdateCardStatus("0", member, "会员挂失");
        }

        public BusinessResult MemberCardStatusVoid(t_vip_infoDto member)
        {
            return UpdateCardStatus("3", member, "会员退卡");
        }


        /// <summary>
        /// Sends the whole member, serialized as JSON, under the single key "json" to
        /// vip/updatevip. The reply's content is not read, so on success the data slot is the same
        /// object the caller passed in, not a refreshed copy.
        /// </summary>
        public BusinessResult MemberUpdate(t_vip_infoDto member)
        {
            bool flag = false;
            string message = "";
            try
            {
                Dictionary<string, string> strDicParams = new Dictionary<string, string>();
                // SerializeObject is called with default settings here, not
                // ClientSynBusiness.JsonSeriSetting, and a null member serializes to the text
                // "null".
                strDicParams.Add("json", JsonConvert.SerializeObject(member));
                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + @"vip/updatevip", strDicParams, "身份验证中", 10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject data = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data))
                    {
                        flag = true;
                    }
                    else
                    {
                        message = data["message"].ToString();
                    }
                }

            }
            catch (Exception ex)
            {
                message = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("会员登录" + ex.ToString());
            }

            return new BusinessResult(flag, message, member);
        }

        /// <summary>
        /// Reads the top-up presets for the member's type from vip/getdefaultaddmoneyset. Here
        /// content itself is the array, not content.TableData.
        /// </summary>
        public BusinessResult GetDefaultAddMoneySet(t_vip_infoDto member)
        {
            bool flag = false;
            string message = "";
            // Starts as an empty collection, so a failed call or blank content returns an empty
            // collection rather than null, unlike GetList.
            ObservableCollection<VipDefaultAddMoneySetDto> addMoneySetList = new ObservableCollection<VipDefaultAddMoneySetDto>();
            try
            {
                Dictionary<string, string> strDicParams = new Dictionary<string, string>();
                // member is dereferenced without a null check, so a null member throws
                // NullReferenceException here and is reported through the catch as a failed
                // result.
                strDicParams.Add("vipid", member.vipid);
                strDicParams.Add("typeid", member.typeid);

                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + @"vip/getdefaultaddmoneyset", strDicParams, "身份验证中", 10);

                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject data = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data))
                    {
                        flag = true;
                        if (data["content"] != null && !string.IsNullOrWhiteSpace(data["content"].ToString()))
                        {
                            addMoneySetList = JsonConvert.DeserializeObject<ObservableCollection<VipDefaultAddMoneySetDto>>(data["content"].ToString());
                        }
                    }
                    else
                    {
                        message = data["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("会员开卡" + ex.ToString());
            }

            return new BusinessResult(flag, message, addMoneySetList);
        }

        /// <summary>
        /// Asks vip/getadddefaultmoneyrule which preset applies to a top-up of amt for this member.
        /// It returns the preset as one VipDefaultAddMoneySetDto, or null data when content is
        /// blank. Like GetMemberInfo, it uses ZMHttpRequest without a text argument.
        /// </summary>
        public BusinessResult GetGiveMoney(t_vip_infoDto member, decimal amt)
        {
            bool flag = false;
            string message = "";
            VipDefaultAddMoneySetDto addMoneyInfo = null;
            try
            {
                Dictionary<string, string> strDicParams = new Dictionary<string, string>();
                strDicParams.Add("vipid", member.vipid);
                strDicParams.Add("typeid", member.typeid);
                // amt is sent as current-culture text, so 100 goes out as "100"; the rule match
                // itself is made by the server.
                strDicParams.Add("amt", amt.ToString());

                string result = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + @"vip/getadddefaultmoneyrule", strDicParams, 10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject data = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data))
                    {
                        flag = true;
                        if (data["content"] != null && !string.IsNullOrWhiteSpace(data["content"].ToString()))
                        {
                            addMoneyInfo = JsonConvert.DeserializeObject<VipDefaultAddMoneySetDto>(data["content"].ToString());
                        }
                    }
                    else
                    {
                        message = data["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("计算充值实赠金额" + ex.ToString());
            }

            return new BusinessResult(flag, message, addMoneyInfo);
        }

        /// <summary>
        /// Sends changetype "1" with both the old and new passwords; MemberClearPwd below sends "0"
        /// with both blank.
        /// </summary>
        public BusinessResult MemberChangePwd(t_vip_infoDto member, string orgpassword, string password)
        {
            return ChangePwd(member, orgpassword, password, "1");
        }

        public BusinessResult MemberClearPwd(t_vip_infoDto member)
        {
            return ChangePwd(member, "", "", "0");
        }

        /// <summary>
        /// Changes a password through vip/changepwd and returns the server's member copy when
        /// content is present, otherwise the input. member is dereferenced directly, so a null
        /// member throws into the catch.
        /// </summary>
        public BusinessResult ChangePwd(t_vip_infoDto member, string orgpassword, string password, string changetype)
        {
            bool flag = false;
            string message = "";
            try
            {
                Dictionary<string, string> strDicParams = new Dictionary<string, string>();
                strDicParams.Add("vipid", member.vipid);
                strDicParams.Add("vipno", member.vipno);
                // No validation happens here; blank or identical passwords are sent as given, and
                // the server's reply alone decides the outcome.
                strDicParams.Add("orgpassword", orgpassword);
                strDicParams.Add("password", password);
                strDicParams.Add("changetype", changetype);
                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + @"vip/changepwd", strDicParams, "身份验证中", 10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject data = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data))
                    {
                        flag = true;
                        if (data["content"] != null && !string.IsNullOrWhiteSpace(data["content"].ToString()))
                        {
                            member = JsonConvert.DeserializeObject<t_vip_infoDto>(data["content"].ToString());
                        }
                    }
                    else
                    {
                        message = data["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("会员登录" + ex.ToString());
            }

            return new BusinessResult(flag, message, member);
        }

        /// <summary>
        /// Issues a new card by sending member as JSON under "json" to vip/addvip, with payment,
        /// sales user, bill and amount. After acceptance it takes the server's member copy and, if
        /// payway is given, records an EnumPCMoneyType.Issue flow for payamt with zero gift money.
        /// Without a payway the card is still created, but no flow is written.
        /// </summary>
        public BusinessResult MemberAdd(t_vip_infoDto member, t_bi_paywayDto payway, sys_user saleUser, string billno, decimal payamt)
        {
            bool flag = false;
            string message = "";
            try
            {
                Dictionary<string, string> strDicParams = new Dictionary<string, string>();
                strDicParams.Add("json", JsonConvert.SerializeObject(member));
                strDicParams.Add("payid", payway?.payid);
                strDicParams.Add("payname", payway?.name);
                strDicParams.Add("saleuserid", saleUser?.userid);
                strDicParams.Add("saleusername", saleUser?.name);
                strDicParams.Add("billno", billno);
                strDicParams.Add("payamt", payamt.ToString());

                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + @"vip/addvip", strDicParams, "跟新会员开卡状态", 10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject data = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data))
                    {
                        flag = true;
                        if (data["content"] != null && !string.IsNullOrWhiteSpace(data["content"].ToString()))
                        {
                            member = JsonConvert.DeserializeObject<t_vip_infoDto>(data["content"].ToString());
                        }
                        // The flow uses the server-returned member when content was present. An
                        // exception in SaveFlow leaves flag true with message set to the exception
                        // text.
                        if (payway != null)
                        {
                            ((IPCMoneyDetailBusiness)new PCMoneyDetailBusiness()).SaveFlow(EnumPCMoneyType.Issue, member, billno, payway, payamt, 0);
                        }
                    }
                    else
                    {
                        message = data["message"].ToString();
                    }
                }

            }
            catch (Exception ex)
            {
                message = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("用户登录" + ex.ToString());
            }
            return new BusinessResult(flag, message, member);
        }
        #endregion

        #region 会员优惠赠品
        /// <summary>
        /// Pages through the offers attached to a member from vip/getvipfavlist, across all shops.
        /// Reply handling matches the paged sale queries: TableData becomes the list, and
        /// TotalCount and TotalPage fill the totals, each independently.
        /// </summary>
        public BusinessResult GetVipFavList(string vipid, int pagesize, int page)
        {
            bool flag = false;
            string message = "";
            int totalcount = 0;
            int pagecount = 0;
            ObservableCollection<VipFavourableDto> list = null;
            try
            {
                Dictionary<string, string> strDicParams = new Dictionary<string, string>();
                strDicParams.Add("vipid", vipid);
                // shopid is always QUERY_ALL_ID, so this method has no per-shop filtering.
                strDicParams.Add("shopid", QueryCriteriaModel.QUERY_ALL_ID);

                strDicParams.Add("pagesize", pagesize.ToString());
                strDicParams.Add("page", page.ToString());

                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + @"vip/getvipfavlist", strDicParams, "请求数据中", 10);

                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject data = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data))
                    {
                        flag = true;
                        if (data["content"] != null && !string.IsNullOrWhiteSpace(data["content"].ToString()))
                        {
                            if (data["content"]["TableData"] != null && !string.IsNullOrWhiteSpace(data["content"]["TableData"].ToString()))
                            {
                                list = JsonConvert.DeserializeObject<ObservableCollection<VipFavourableDto>>(data["content"]["TableData"].ToString());
                            }
                            if (data["content"]["TotalCount"] != null && !string.IsNullOrWhiteSpace(data["content"]["TotalCount"].ToString()))
                            {
                                totalcount = Convert.ToInt32(data["content"]["TotalCount"]);
                            }
                            if (data["content"]["TotalPage"] != null && !string.IsNullOrWhiteSpace(data["content"]["TotalPage"].ToString()))
                            {
                                pagecount = Convert.ToInt32(data["content"]["TotalPage"]);
                            }
                        }

                    }
                    else
                    {
                        message = data["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("会员优惠赠品" + ex.ToString());
            }
            return new BusinessResult(flag, message, totalcount, pagecount, list);
        }

        /// <summary>
        /// Pages through the offers a member can use on the current sale. It sends the sale master
        /// and its detail lines as JSON to vipsale/getvipfavpagelist. fno defaults to empty and is
        /// always sent.
        /// </summary>
        public BusinessResult GetMemberFavPayList(string vipid, t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList, int pagesize, int page, string fno = "")
        {
            bool flag = false;
            string message = "";
            int totalcount = 0;
            int pagecount = 0;
            ObservableCollection<VipFavourableDto> list = null;
            try
            {
                Dictionary<string, string> strDicParams = new Dictionary<string, string>();
                strDicParams.Add("vipid", vipid);
                // A null masterDto or detailList is serialized by JsonConvert to the text "null",
                // unlike GetMemberFavDetailList, which sends an empty string for null.
                strDicParams.Add("master", JsonConvert.SerializeObject(masterDto));
                strDicParams.Add("detaillist", JsonConvert.SerializeObject(detailList));

                strDicParams.Add("pagesize", pagesize.ToString());
                strDicParams.Add("page", page.ToString());
                strDicParams.Add("fno", fno);

                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + @"vipsale/getvipfavpagelist", strDicParams, "请求数据中", 10);

                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject data = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data))
                    {
                        flag = true;
                        if (data["content"] != null && !string.IsNullOrWhiteSpace(data["content"].ToString()))
                        {
                            if (data["content"]["TableData"] != null && !string.IsNullOrWhiteSpace(data["content"]["TableData"].ToString()))
                            {
                                list = JsonConvert.DeserializeObject<ObservableCollection<VipFavourableDto>>(data["content"]["TableData"].ToString());
                            }
                            if (data["content"]["TotalCount"] != null && !string.IsNullOrWhiteSpace(data["content"]["TotalCount"].ToString()))
                            {
                                totalcount = Convert.ToInt32(data["content"]["TotalCount"]);
                            }
                            if (data["content"]["TotalPage"] != null && !string.IsNullOrWhiteSpace(data["content"]["TotalPage"].ToString()))
                            {
                                pagecount = Convert.ToInt32(data["content"]["TotalPage"]);
                            }

                        }
                    }
                    else
                    {
                        message = data["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("会员优惠赠品" + ex.ToString());
            }
            return new BusinessResult(flag, message, totalcount, pagecount, list);
        }

        /// <summary>
        /// Lists offer details outside a sale: searchtype "0" with no master or detail lines, so
        /// both go out as empty strings.
        /// </summary>
        public BusinessResult GetVipFavDetailList(string vipid, VipFavourableDto fav)
        {
            return GetMemberFavDetailList(vipid, "0", null, null, fav);
        }

        /// <summary>
        /// Lists offer details for a sale in progress: searchtype "1" with the sale master and
        /// lines.
        /// </summary>
        public BusinessResult GetMemberFavPayDetailList(string vipid, t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList, VipFavourableDto fav)
        {
            return GetMemberFavDetailList(vipid, "1", masterDto, detailList, fav);
        }

        /// <summary>
        /// Shared detail query to vipsale/getvipfavdetaillist. It returns a plain List rather than
        /// an ObservableCollection, and no paging totals.
        /// </summary>
        public BusinessResult GetMemberFavDetailList(string vipid, string searchtype, t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList, VipFavourableDto fav)
        {
            bool flag = false;
            string message = "";
            List<VipFavourableDto> list = null;
            try
            {
                Dictionary<string, string> strDicParams = new Dictionary<string, string>();
                strDicParams.Add("vipid", vipid);
                strDicParams.Add("shopid", QueryCriteriaModel.QUERY_ALL_ID);
                strDicParams.Add("searchtype", searchtype);
                // Null objects become empty strings instead of serialized "null", so the server
                // sees a blank parameter when there is no sale context.
                strDicParams.Add("master", masterDto == null ? "" : JsonConvert.SerializeObject(masterDto));
                strDicParams.Add("detaillist", detailList == null ? "" : JsonConvert.SerializeObject(detailList));
                strDicParams.Add("vipfav", fav == null ? "" : JsonConvert.SerializeObject(fav));

                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + @"vipsale/getvipfavdetaillist", strDicParams, "请求数据中", 10);

                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject data = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data))
                    {
                        flag = true;
                        if (data["content"] != null && !string.IsNullOrWhiteSpace(data["content"].ToString()))
                        {
                            if (data["content"]["TableData"] != null && !string.IsNullOrWhiteSpace(data["content"]["TableData"].ToString()))
                            {
                                list = JsonConvert.DeserializeObject<List<VipFavourableDto>>(data["content"]["TableData"].ToString());
                            }
                        }
                    }
                    else
                    {
                        message = data["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("会员优惠赠品" + ex.ToString());
            }
            return new BusinessResult(flag, message, list);
        }
        #endregion

        #region 会员其它操作
        /// <summary>
        /// Sets a new expiry date through vip/autorenewdate. Only vipid, vipno and the date carry
        /// values; the payment and user fields are sent blank. The result carries only the flag and
        /// message, with no data.
        /// </summary>
        public BusinessResult MemberRenewDate(t_vip_infoDto member, DateTime date)
        {
            bool flag = false;
            string message = "";
            try
            {
                Dictionary<string, string> strDicParams = new Dictionary<string, string>();
                strDicParams.Add("vipid", member.vipid);
                strDicParams.Add("vipno", member.vipno);
                // Date-only text; any time of day in date is discarded.
                strDicParams.Add("date", date.ToString("yyyy-MM-dd"));

                strDicParams.Add("payid", "");
                strDicParams.Add("payname", "");
                strDicParams.Add("saleusername", "");
                strDicParams.Add("hh", "");

                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + @"vip/autorenewdate", strDicParams, "会员续期", 10);

                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject data = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data))
                    {
                        flag = true;
                    }
                    else
                    {
                        message = data["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("会员续期" + ex.ToString());
            }
            return new BusinessResult(flag, message);
        }

        /// <summary>
        /// Moves a member to a new card number through vip/vipreplacement. It sends the old and new
        /// numbers, rfcode and the password field of the member the caller holds. On success, the
        /// server's member copy replaces the input when content is present.
        /// </summary>
        public BusinessResult MemberReplacement(t_vip_infoDto member, string newvipno, string rfcode)
        {
            bool flag = false;
            string message = "";
            try
            {
                Dictionary<string, string> strDicParams = new Dictionary<string, string>();
                strDicParams.Add("vipid", member.vipid);
                strDicParams.Add("vipno", member.vipno);
                strDicParams.Add("newvipno", newvipno);
                strDicParams.Add("rfcode", rfcode);
                // password is read from the caller's member object; a null there is sent as a null
                // value.
                strDicParams.Add("password", member.password);

                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + @"vip/vipreplacement", strDicParams, "会员更换卡号", 10);

                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject data = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data))
                    {
                        flag = true;
                        if (data["content"] != null && !string.IsNullOrWhiteSpace(data["content"].ToString()))
                        {
                            member = JsonConvert.DeserializeObject<t_vip_infoDto>(data["content"].ToString());
                        }
                    }
                    else
                    {
                        message = data["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("更换卡号" + ex.ToString());
            }
            return new BusinessResult(flag, message, member);
        }

        /// <summary>
        /// Converts points to balance through vip/pointtomoney, sending the point amount and sales
        /// user. No amount is computed here; the server's reply member carries the result and
        /// replaces the input when present.
        /// </summary>
        public BusinessResult MemberPointToMoney(t_vip_infoDto member, sys_user saleUser, decimal point)
        {
            bool flag = false;
            string message = "";
            try
            {
                Dictionary<string, string> strDicParams = new Dictionary<string, string>();
                strDicParams.Add("vipid", member?.vipid);
                strDicParams.Add("vipno", member?.vipno);
                strDicParams.Add("saleuserid", saleUser?.userid);
                strDicParams.Add("saleusername", saleUser?.name);
                strDicParams.Add("point", point.ToString());

                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + @"vip/pointtomoney", strDicParams, "积分兑换钱", 10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject data = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data))
                    {
                        flag = true;
                        if (data["content"] != null && !string.IsNullOrWhiteSpace(data["content"].ToString()))
                        {
                            member = JsonConvert.DeserializeObject<t_vip_infoDto>(data["content"].ToString());
                        }
                    }
                    else
                    {
                        message = data["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("会员积分兑换余额" + ex.ToString());
            }
            return new BusinessResult(flag, message, member);
        }

        /// <summary>
        /// Resets the member's password through vip/resetpwd, sending only vipid and vipno. The
        /// reply content is not read, so the returned member is the caller's object unchanged.
        /// </summary>
        public BusinessResult MemberResetPwd(t_vip_infoDto member)
        {
            bool flag = false;
            string message = "";
            try
            {
                Dictionary<string, string> strDicParams = new Dictionary<string, string>();
                strDicParams.Add("vipid", member?.vipid);
                strDicParams.Add("vipno", member?.vipno);

                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + @"vip/resetpwd", strDicParams, "会员重置密码", 10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject data = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(data))
                    {
                        flag = true;
                    }
                    else
                    {
                        message = data["message"].ToString();
                    }
                }

            }
            catch (Exception ex)
            {
                message = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("会员密码重置" + ex.ToString());
            }
            return new BusinessResult(flag, message, member);
        }
        #endregion

    }
}
