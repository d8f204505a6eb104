/*
 * Sends member (VIP) operations and queries to the remote server and turns the replies into
 * results for the client. Each method packs its arguments into a string dictionary, posts it
 * through ClientSynBusiness to a path under Constants.SERVER_URL and parses the JSON reply into a
 * JObject. When ClientSynBusiness.isSuccess accepts that reply, the method deserializes the data
 * node into DTOs. Every method except GetMemberInfo returns a BusinessResult of success flag,
 * message and payload. Thin wrappers fix a type or status code and hand off to a shared worker:
 * ChangeMoney, UpdateCardStatus, ChangePwd or GetMemberFavDetailList. ChangeMoney and MemberAdd
 * also write a local money flow through PCMoneyDetailBusiness, but only after the server reports
 * success and only when a payway is given.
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
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// Each method builds its own parameter dictionary and parses its own reply, and no shown
    /// method reads or writes instance state. Calls therefore need no particular order, and each
    /// public method makes one server request.
    /// </summary>
    public class ApiMemberBusiness : IApiMemberBusiness
    {
        private IMemberBusinss _memberBusiness = new MemberBusinss();
        /// <summary>
        /// 获取会员列表
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetList(string typeid, string cardstatus, string cond, string sids)
        {
            // isSus stays false unless isSuccess accepts the reply. A blank reply returns failure
            // with an empty msg, and an exception returns failure with the exception's Message.
            bool isSus = false;
            string msg = "";

            ObservableCollection<t_vip_infoDto> returndt = null;
            try
            {
                // All four filters are sent even when empty, and GetListByCond relies on this by
                // passing "" for three of them. Dictionary.Add throws on a repeated key, so each
                // parameter name may be added only once.
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("typeid", typeid);
                param.Add("cardstatus", cardstatus);
                param.Add("sids", sids);
                param.Add("cond", cond);


                string respone = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/cs/v1/member/getlist", param, "请稍后", 10);
                // A null or whitespace reply skips parsing entirely. The method then returns isSus
                // false, msg "" and a null list.
                if (!string.IsNullOrWhiteSpace(respone))
                {
                    // The cast assumes the reply is a JSON object. A JSON array or bare value
                    // throws InvalidCastException here, and the catch turns it into a failed
                    // result.
                    JObject jo = (JObject)JsonConvert.DeserializeObject(respone, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSus = true;
                        // Both data and data.list must exist and render as non-blank text. A
                        // success reply without them still returns isSus true with a null list, so
                        // callers must check the payload for null as well as the flag.
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString() )
                            && jo["data"]["list"] != null && !string.IsNullOrWhiteSpace(jo["data"]["list"].ToString()))
                        {
                            returndt = JsonConvert.DeserializeObject<ObservableCollection<t_vip_infoDto>>(jo["data"]["list"].ToString());
                        }

                    }
                    else
                    {
                        // If a failure reply has no resultMessage property, the indexer yields
                        // null and ToString throws. The catch then puts the exception text in msg
                        // instead of the server's message.
                        msg = jo["resultMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                // The full exception goes to the log file, while only its Message reaches the
                // caller through msg.
                Log4NetService.NotesToFile("获取会员失败:" + ex.ToString());
            }
            return new BusinessResult(isSus, msg, returndt);
        }
        
        /// <summary>
        /// Filters by the free-text condition alone. For example, cond "abc" is sent with typeid,
        /// cardstatus and sids all as "".
        /// </summary>
        public BusinessResult GetListByCond(string cond)
        {
            return GetList("","",cond,"");
        }

        /// <summary>
        /// 获取会员销售列表
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetVipSaleDetailList(QueryCriteriaModel query, int pagesize, int page)
        {
            bool isSus = false;
            string msg = "";
            // total and totalpage stay 0 whenever the reply fails, is blank or omits those fields.
            int total = 0;//总记录数
            int totalpage = 0;//总页数
            ObservableCollection<VipSaleDetailReportModel> returndt = null;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // Only the date part of StartTime and EndTime is sent, as yyyy-MM-dd, so any time
                // of day in the query is dropped.
                param.Add("starttime", query.StartTime.ToString("yyyy-MM-dd"));
                param.Add("endtime", query.EndTime.ToString("yyyy-MM-dd"));
                // date "1", salemode "2" and the blank filters are fixed here.
                // GetVipSalePayDetailList sends date "2", adds billno and paytype "1", and takes
                // salestatus from the query.
                param.Add("date", "1");
                param.Add("vipcond", query.InputCode);
                param.Add("zsfy", "");
                param.Add("salemode", "2");
                param.Add("salestatus", "");
                param.Add("itemno", "");
                param.Add("paywayid", "");
                // pagesize and page are sent as given without any range check.
                param.Add("pagesize", pagesize.ToString());
                param.Add("page", page.ToString());


                string respone = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/cs/v1/report/dosalehz", param, EnumRFMsgCue.waiting, 10);
                if (!string.IsNullOrWhiteSpace(respone))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(respone, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSus = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            // list, total and pagetotal are each read on their own. Any of them
                            // may be missing, and a missing one keeps its default of null or 0.
                            if (jo["data"]["list"] != null && !string.IsNullOrWhiteSpace(jo["data"]["list"].ToString()))
                            {
                                returndt = JsonConvert.DeserializeObject<ObservableCollection<VipSaleDetailReportModel>>(jo["data"]["list"].ToString());
                            }
                            if (jo["data"]["total"] != null && !string.IsNullOrWhiteSpace(jo["data"]["total"].ToString()))
                            {
                                // Convert.ToInt32 throws on a non-numeric token. isSus is already
                                // true at that point, so the result still reports success, with
                                // msg holding the exception text.
                                total = Convert.ToInt32(jo["data"]["total"]);
                            }
                            if (jo["data"]["pagetotal"] != null && !string.IsNullOrWhiteSpace(jo["data"]["pagetotal"].ToString()))
                            {
                                totalpage = Convert.ToInt32(jo["data"]["pagetotal"]);
                            }
                        }

                    }
                    else
                    {
                        msg = jo["resultMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("获取会员失败:" + ex.ToString());
            }
            // The payload is positional: index 0 is the record count, 1 the page count and 2 the
            // list (or null). Callers must unpack it by index and cast each element.
            return new BusinessResult(isSus, msg, new object[] { total, totalpage, returndt });
        }

        /// <summary>
        /// 获取会员销售列表
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetVipSalePayDetailList(QueryCriteriaModel query, int pagesize, int page)
        {
            bool isSus = false;
            string msg = "";
            int total = 0;//总记录数
            int totalpage = 0;//总页数
            ObservableCollection<VipSalePayDetailReportModel> returndt = null;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("starttime", query.StartTime.ToString("yyyy-MM-dd"));
                param.Add("endtime", query.EndTime.ToString("yyyy-MM-dd"));
                param.Add("date", "2");
                param.Add("vipcond", query.InputCode);
                param.Add("zsfy", "");
                // An OperType of 0 sends an empty salestatus, and any other value is sent as its
                // number in text. For example, OperType 3 is sent as "3".
                param.Add("salestatus", query.OperType == 0 ? "" : query.OperType.ToString());
                param.Add("itemno", "");
                // BillNo is sent unchanged and may be null or empty.
                param.Add("billno", query.BillNo);
                param.Add("salemode", "2");
                param.Add("paytype", "1");
                param.Add("pagesize", pagesize.ToString());
                param.Add("page", page.ToString());


                // Posts to DoSalepayHz and reads rows as VipSalePayDetailReportModel; otherwise it
                // parses the same way as GetVipSaleDetailList.
                string respone = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/cs/v1/report/DoSalepayHz", param, EnumRFMsgCue.waiting, 10);
                if (!string.IsNullOrWhiteSpace(respone))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(respone, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSus = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            if (jo["data"]["list"] != null && !string.IsNullOrWhiteSpace(jo["data"]["list"].ToString()))
                            {
                                returndt = JsonConvert.DeserializeObject<ObservableCollection<VipSalePayDetailReportModel>>(jo["data"]["list"].ToString());
                            }
                            // As above, a non-numeric total or pagetotal throws after isSus is
                            // set, so the result can be a success that carries an error message.
                            if (jo["data"]["total"] != null && !string.IsNullOrWhiteSpace(jo["data"]["total"].ToString()))
                            {
                                total = Convert.ToInt32(jo["data"]["total"]);
                            }
                            if (jo["data"]["pagetotal"] != null && !string.IsNullOrWhiteSpace(jo["data"]["pagetotal"].ToString()))
                            {
                                totalpage = Convert.ToInt32(jo["data"]["pagetotal"]);
                            }
                        }

                    }
                    else
                    {
                        msg = jo["resultMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("获取会员失败:" + ex.ToString());
            }
            // Same positional payload layout as GetVipSaleDetailList: total, page count, then the
            // list.
            return new BusinessResult(isSus, msg, new object[] { total, totalpage, returndt });
        }

        /// <summary>
        /// 获取会员信息
        /// </summary>
        public t_vip_infoDto GetMemberInfo(string vipid)
        {
            // Only the first element of this list is ever returned, so a plain List is enough.
            List<t_vip_infoDto> returndt = null;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("vipid", vipid);

                // Uses ZMHttpRequest with no cue argument, unlike most methods here, which call
                // ZMHttpRequestLoading.
                string respone = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/cs/v1/member/find", param, 10);
                if (!string.IsNullOrWhiteSpace(respone))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(respone, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        // The member lookup reply is expected to wrap the match in data.list as an
                        // array, not as a single object under data.
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString())
                            && jo["data"]["list"] != null && !string.IsNullOrWhiteSpace(jo["data"]["list"].ToString()))
                        {
                            returndt =JsonConvert.DeserializeObject<List<t_vip_infoDto>>(jo["data"]["list"].ToString());
                        }
                        
                    }
                    else
                    {
                        string msg = jo["resultMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                Log4NetService.NotesToFile("获取会员失败:" + ex.ToString());
            }
            // Returns the first element when the list is non-empty, and null otherwise. Callers
            // therefore cannot tell an unknown vipid from a server failure or a caught exception,
            // because all three return null.
            if (returndt != null && returndt.Count > 0)
            {
                return returndt[0];
            }
            return null;
        }

        /// <summary>
        /// 会员储值消费
        /// </summary>
        public BusinessResult MemberPay(string billno, string vipid, string vipno, string payid, string payname, decimal payamt)
        {
            bool isSus = false;
            string msg = "";

            // member stays null unless a success reply carries data. A payment that succeeds can
            // still return a null payload.
            t_vip_infoDto member = null;
            try
            {
                // chgtype and machno are always sent empty. The amount keeps its sign when
                // converted to text.
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("billno", billno);
                param.Add("vipid", vipid);
                param.Add("vipno", vipno);
                param.Add("payid", payid);
                param.Add("payname", payname);
                param.Add("chgtype", "");
                param.Add("machno", "");
                param.Add("payamt", payamt.ToString());
                

                string path = Constants.SERVER_URL + "/cs/v1/member/payment";

                string responstr = "";
                // Only the cue argument differs by sign: a negative payamt passes a fixed text,
                // and zero or positive passes EnumRFMsgCue.save. For example, -20 is sent as "-20"
                // and 20 as "20" to the same payment path.
                if (payamt < 0)
                {
                    responstr = ClientSynBusiness.ZMHttpRequestLoading(path, param, "充值撤销", 10);
                }
                else
                {
                    responstr = ClientSynBusiness.ZMHttpRequestLoading(path, param, EnumRFMsgCue.save, 10);
                }


                if (!string.IsNullOrWhiteSpace(responstr))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(responstr, ClientSynBusiness.JsonSeriSetting);

                    // Unlike ChangeMoney and MemberAdd, this method writes no local money flow
                    // after a successful payment.
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSus = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            // The server's copy of the member replaces the null default, so
                            // callers get the balances as the server returned them.
                            member = JsonConvert.DeserializeObject<t_vip_infoDto>(jo["data"].ToString());//表示数据
                        }
                    }
                    else
                    {
                        msg = jo["resultMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("会员储值消费失败:" + ex.ToString());
            }
            return new BusinessResult(isSus, msg, member);
        }

        #region 会员账户（充值提现、积分兑换、账户有效期修改、会员卡状态修改：退卡、停卡等）
        /// <summary>
        /// 会员充值，充值撤销
        /// </summary>
        public BusinessResult MemberAddMoney(t_vip_infoDto member, t_bi_paywayDto payway, sys_user saleUser, string billno, decimal payamt, decimal givemoney, decimal givepoint)
        {
            // Fixed changetype "0" makes ChangeMoney record the flow as AddMoney with payamt's
            // sign kept. For example, 100 is recorded as 100 and -100 as -100. memo and the cue
            // text are empty.
            return ChangeMoney("0", member, payway, saleUser, billno, "", payamt, givemoney, givepoint, "");
        }

        public BusinessResult MemberChangeMoney(string changetype, t_vip_infoDto member, string billno, string memo, decimal payamt, decimal givemoney)
        {
            // Passes no payway and no sale user. ChangeMoney therefore sends null payid, payname
            // and seller fields and skips the local flow write; givepoint is sent as 0.
            return ChangeMoney(changetype, member, null, null, billno, memo, payamt, givemoney,0, "账户修改");
        }

        /// <summary>
        /// Shared worker for recharge and account adjustment. It posts to member/bank, swaps in the
        /// server's member copy when data comes back, and then writes a local flow only if a payway
        /// was given.
        /// </summary>
        public BusinessResult ChangeMoney(string changetype, t_vip_infoDto member, t_bi_paywayDto payway, sys_user saleUser, string billno, string memo, decimal payamt, decimal givemoney,decimal givepoint, string tips)
        {
            bool isSus = false;
            string msg = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("changetype", changetype);
                // The null-conditional reads let member, payway and saleUser each be null.
                // Dictionary accepts null values, so those keys are still added, with null in
                // them.
                param.Add("vipid", member?.vipid);
                param.Add("vipno", member?.vipno);
                param.Add("payid", payway?.payid);
                param.Add("payname", payway?.name);
                param.Add("saleuserid", saleUser?.userid);
                param.Add("saleusername", saleUser?.name);
                param.Add("billno", billno);
                param.Add("memo", memo);
                param.Add("payamt", payamt.ToString());
                param.Add("givemoney", givemoney.ToString());
                param.Add("givepoint", givepoint.ToString());

                // The extra www parameter is added only when the stored setting
                // IsClerkAutoLogInSaveVip equals "1". A missing setting falls back to "" and skips
                // it.
                if (ComBusinessLayer.BaseBusiness.CommBusiness.GetParameterValue(ConstString.IsClerkAutoLogInSaveVip, "") == "1")
                {
                    param.Add("www", ConstString.ApiSysUserID);
                }

                string responstr = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/cs/v1/member/bank", param, tips, 10);
                if (!string.IsNullOrWhiteSpace(responstr))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(responstr, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSus = true;
                        // When data is present, member is replaced before SaveFlow below, so the
                        // flow records the server's copy. Otherwise the flow uses the caller's
                        // object.
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            member = JsonConvert.DeserializeObject<t_vip_infoDto>(jo["data"].ToString());//表示数据
                        }

                        // Reached only after isSuccess, so a failed or blank reply never writes a
                        // local flow.
                        if (payway != null)
                        {
                            // Type "1" forces the amount negative whatever sign it came in with:
                            // payamt 50 or -50 both give -50. Every other type keeps the sign, so
                            // type "0" with 30 records 30.
                            decimal ramt = changetype == "1" ? Math.Abs(payamt) * -1 : payamt;//负数表示消费
                            EnumPCMoneyType mtype = EnumPCMoneyType.AddMoney;
                            // Types "2" and "3" are recorded as AdjustNowMoney. Every other type,
                            // including "0" and "1", is recorded as AddMoney.
                            if (changetype == "2" || changetype == "3")
                            {
                                mtype = EnumPCMoneyType.AdjustNowMoney;
                            }
                            // isSus is already true here. If SaveFlow throws, the result still
                            // reports success, and msg carries the exception text.
                            new PCMoneyDetailBusiness().SaveFlow(mtype, member, billno, payway, ramt, givemoney);
                        }
                    }
                    else
                    {
                        msg = jo["resultMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("会员消费失败:" + ex.ToString());
            }
            // Returns the server's member copy when one came back, and otherwise the object the
            // caller passed in.
            return new BusinessResult(isSus, msg, member);
        }

        /// <summary>
        /// 积分兑换/积分还原/积分修改
        /// </summary>
        public BusinessResult MemberChangePoint(string changetype, t_vip_infoDto member, sys_user saleUser, decimal point, string billno, string memo)
        {
            bool isSus = false;
            string msg = "";
            try
            {
                // changetype goes to member/point unchanged. member and saleUser may be null as in
                // ChangeMoney, but no local flow is written for point changes.
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("changetype", changetype);
                param.Add("vipid", member?.vipid);
                param.Add("vipno", member?.vipno);
                param.Add("saleuserid", saleUser?.userid);
                param.Add("saleusername", saleUser?.name);
                param.Add("billno", billno);
                param.Add("memo", memo);
                // point is sent as decimal text with whatever sign the caller gave it.
                param.Add("point", point.ToString());

                string responstr = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/cs/v1/member/point", param, "积分修改", 10);
                if (!string.IsNullOrWhiteSpace(responstr))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(responstr, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSus = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            // On success with data, the caller gets the server's member copy,
                            // including the updated points.
                            member = JsonConvert.DeserializeObject<t_vip_infoDto>(jo["data"].ToString());//表示数据
                        }
                    }
                    else
                    {
                        msg = jo["resultMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("积分兑换失败:" + ex.ToString());
            }
            return new BusinessResult(isSus, msg, member);
        }

        /// <summary>
        /// 会员状态修改：退卡、停卡、挂失、作废(正常时调用)
        /// </summary>
        public BusinessResult UpdateCardStatus(string cardstatus, t_vip_infoDto member, string tips)
        {
            bool isSus = false;
            string msg = "";

            try
            {
                // Only the status code and vipid are sent. A null member sends a null vipid
                // instead of throwing.
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("cardstatus", cardstatus);
                param.Add("vipid", member?.vipid);
             
                string responstr = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/cs/v1/member/cardstatus", param, tips, 10);
                if (!string.IsNullOrWhiteSpace(responstr))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(responstr, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSus = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            // The returned member reflects the new card status as the server
                            // stored it. A success reply without data returns the caller's
                            // unchanged object.
                            member = JsonConvert.DeserializeObject<t_vip_infoDto>(jo["data"].ToString());//表示数据
                        }

                    }
                    else
                    {
                        msg = jo["resultMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("会员状态修改失败:" + ex.ToString());
            }
            return new BusinessResult(isSus, msg, member);
        }

        //会员卡状态修改:开通
        public BusinessResult MemberCardStatusOpen(t_vip_infoDto member)
        {
            // The four wrappers below differ only in the status code, "1" to "4", and the cue
            // text. None of them checks the member's current status before sending.
            return UpdateCardStatus("1", member, "会员开通");
        }
        /// <summary>
        /// 会员卡状态修改:退卡。会员在POS机上只能操作"退卡"按钮
        /// 修改退卡状态,后台-直接生成退卡信息,然后退卡数据同步到POS机,退卡要求只能生成退卡流水,userid有值
        /// </summary>
        public BusinessResult MemberCardStatusStop(t_vip_infoDto member)
        {
            return UpdateCardStatus("2", member, "会员退卡");
        }
        /// <summary>
        /// 会员卡状态修改:挂失
        /// </summary>
        public BusinessResult MemberCardStatusLoss(t_vip_infoDto member)
        {
            return UpdateCardStatus("3", member, "会员挂失");
        }
        /// <summary>
        /// 会员卡状态修改:作废
        /// </summary>
        public BusinessResult MemberCardStatusVoid(t_vip_infoDto member)
        {
            return UpdateCardStatus("4", member, "会员作废");
        }
        #endregion

        /// <summary>
        /// 会员修改
        /// </summary>
        public BusinessResult MemberUpdate(t_vip_infoDto member)
        {
            bool isSus = false;
            string msg = "";

            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // The whole member is serialized to JSON under one key. Every property of
                // t_vip_infoDto is sent, including ones the caller did not change.
                param.Add("t_vip_InfoDto", JsonConvert.SerializeObject(member));
               
                string responstr = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/cs/v1/member/modify", param, EnumRFMsgCue.editing, 10);
                if (!string.IsNullOrWhiteSpace(responstr))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(responstr, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        // Nothing is read from a success reply. The payload returned is always the
                        // caller's own member object, not a server copy.
                        isSus = true;

                    }
                    else
                    {
                        msg = jo["resultMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("会员修改失败:" + ex.ToString());
            }
            return new BusinessResult(isSus, msg, member);
        }


        /// <summary>
        /// 获取充值默认设置，及本次充值赠送
        /// </summary>
        public BusinessResult GetDefaultAddMoneySet(t_vip_infoDto member)
        {
            bool isSus = false;
            string msg = "";
            // Starts as an empty collection instead of null. A failure here returns an empty
            // collection, unlike the other list queries.
            var returndt = new ObservableCollection<VipDefaultAddMoneySetDto>();
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // member is dereferenced without ?., so a null member throws
                // NullReferenceException, which the catch reports as failure.
                param.Add("vipid", member.vipid);
                param.Add("typeid", member.typeid);

                string respone = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/cs/v1/member/giving", param, "获取充值设置", 10);
                if (!string.IsNullOrWhiteSpace(respone))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(respone, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSus = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            // Here the data node itself is the array, not a data.list child as in
                            // GetList.
                            returndt = JsonConvert.DeserializeObject<ObservableCollection<VipDefaultAddMoneySetDto>>(jo["data"].ToString());
                        }

                    }
                    else
                    {
                        msg = jo["resultMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("获取充值默认设置失败:" + ex.ToString());
            }
            return new BusinessResult(isSus, msg, returndt);
        }

        /// <summary>
        /// 获取充值赠送
        /// </summary>
        public BusinessResult GetGiveMoney(t_vip_infoDto member, decimal amt)
        {
            bool isSus = false;
            string msg = "";
            VipDefaultAddMoneySetDto returndt = null;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("vipid", member.vipid);
                param.Add("typeid", member.typeid);
                // The prospective amount is sent as text, for example 100 as "100", and the
                // reply's data is read as a single VipDefaultAddMoneySetDto.
                param.Add("payamt",amt.ToString());
                // Uses ZMHttpRequest with no cue argument, like GetMemberInfo.
                string respone = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/cs/v1/member/balance", param, 10);
                if (!string.IsNullOrWhiteSpace(respone))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(respone, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSus = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            // returndt stays null on a success reply without data, so a caller
                            // must check it before reading any give amounts.
                            returndt = JsonConvert.DeserializeObject<VipDefaultAddMoneySetDto>(jo["data"].ToString());
                        }

                    }
                    else
                    {
                        msg = jo["resultMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("获取充值赠送失败:" + ex.ToString());
            }
            return new BusinessResult(isSus, msg, returndt);
        }

        #region 卡密码
        /// <summary>
        /// 修改卡密码
        /// </summary>
        public BusinessResult MemberChangePwd(t_vip_infoDto member, string orgpassword, string password)
        {
           // Sends both the current and the new password. The fixed changetype is forwarded
           // unchanged by ChangePwd.
           return ChangePwd(member, orgpassword, password ,"123456");
        }

        /// <summary>
        /// 初始化卡密码
        /// </summary>
        public BusinessResult MemberClearPwd(t_vip_infoDto member)
        {
            // Sends empty old and new passwords with a different fixed changetype. The two
            // wrappers differ from each other only in these values.
            return ChangePwd(member, "", "", "0000");
        }

        public BusinessResult ChangePwd(t_vip_infoDto member, string orgpassword, string password,string changetype)
        {
            bool isSus = false;
            string msg = "";

            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // member is dereferenced directly, so a null member fails inside the try and comes
                // back as a failed result.
                param.Add("vipid", member.vipid);
                param.Add("vipno", member.vipno);
                param.Add("orgpassword", orgpassword);
                param.Add("password", password);

                param.Add("changetype", changetype);

                string responstr = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/cs/v1/member/pwd", param, "修改密码", 10);
                if (!string.IsNullOrWhiteSpace(responstr))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(responstr, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSus = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            // On success with data, the server's member copy replaces the caller's
                            // object in the returned payload.
                            member = JsonConvert.DeserializeObject<t_vip_infoDto>(jo["data"].ToString());
                        }
                    }
                    else
                    {
                        msg = jo["resultMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("修改卡密码失败:" + ex.ToString());
            }
            return new BusinessResult(isSus, msg, member);
        }

        #endregion

        /// <summary>
        /// 会员服务器，本地开档
        /// </summary>
        public BusinessResult MemberAdd(t_vip_infoDto member, t_bi_paywayDto payway, sys_user saleUser, string billno, decimal payamt)
        {
            bool isSus = false;
            string msg = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // The new member travels as one JSON string under vipInfoDto. Payment and seller
                // details go as separate fields, which are null when payway or saleUser is null.
                param.Add("vipInfoDto", JsonConvert.SerializeObject(member));
                param.Add("payid", payway?.payid);
                param.Add("payname", payway?.name);
                param.Add("saleuserid", saleUser?.userid);
                param.Add("saleusername", saleUser?.name);
                param.Add("billno", billno);
                param.Add("payamt", payamt.ToString());

                string responstr = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/cs/v1/member/add", param, "会员开档", 10);
                if (!string.IsNullOrWhiteSpace(responstr))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(responstr, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSus = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            member = JsonConvert.DeserializeObject<t_vip_infoDto>(jo["data"].ToString());//表示数据
                        }

                        // With a payway, the opening payment is recorded as an Issue flow of
                        // payamt with a give amount of 0, using the server's member copy if one
                        // came back. As in ChangeMoney, an exception from SaveFlow leaves isSus
                        // true.
                        if (payway != null)
                        {
                            new PCMoneyDetailBusiness().SaveFlow(EnumPCMoneyType.Issue, member, billno, payway, payamt, 0);
                        }
                    }
                    else
                    {
                        msg = jo["resultMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("会员开档失败:" + ex.ToString());
            }
            // The payload is the server's copy of the new member when data was returned, and
            // otherwise the object passed in.
            return new BusinessResult(isSus, msg, member);
        }

        #region 优惠
        /// <summary>
        /// 可用优惠劵查询
        /// </summary>
        public BusinessResult GetVipFavList(string vipid, int pagesize, int page)
        {
            bool isSus = false;
            string msg = "";
            int total = 0;//总记录数
            int totalpage = 0;//总页数
            ObservableCollection<VipFavourableDto> returndt = null;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("vipid", vipid);
                // payway is fixed at "1" here and in GetMemberFavDetailList, and the cue text is
                // empty.
                param.Add("payway", "1");
                param.Add("pagesize", pagesize.ToString());
                param.Add("page", page.ToString());

                string respone = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/cs/v1/member/coupons", param, "", 10);
                if (!string.IsNullOrWhiteSpace(respone))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(respone, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSus = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            if (jo["data"]["list"] != null && !string.IsNullOrWhiteSpace(jo["data"]["list"].ToString()))
                            {
                                returndt = JsonConvert.DeserializeObject<ObservableCollection<VipFavourableDto>>(jo["data"]["list"].ToString());
                            }
                            if (jo["data"]["total"] != null && !string.IsNullOrWhiteSpace(jo["data"]["total"].ToString()))
                            {
                                // A non-numeric count throws after isSus is set, so the result
                                // reports success together with an error message.
                                total = Convert.ToInt32(jo["data"]["total"]);
                            }
                            if (jo["data"]["pagetotal"] != null && !string.IsNullOrWhiteSpace(jo["data"]["pagetotal"].ToString()))
                            {
                                totalpage = Convert.ToInt32(jo["data"]["pagetotal"]);
                            }
                        }

                    }
                    else
                    {
                        msg = jo["resultMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("可用优惠劵查询:" + ex.ToString());
            }
            // Same positional payload as the sales reports: total, page count, then the coupon
            // list or null.
            return new BusinessResult(isSus, msg, new object[] { total, totalpage, returndt });
        }

        /// <summary>
        /// 可用优惠劵结算
        /// </summary>
        public BusinessResult GetMemberFavPayList(string vipid, t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList, int pagesize, int page,string fno = "")
        {
            bool isSus = false;
            string msg = "";
            int total = 0;//总记录数
            int totalpage = 0;//总页数
            ObservableCollection<VipFavourableDto> returndt = null;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("vipid", vipid);
                // The current sale header and lines are serialized whole. A null masterDto or
                // detailList becomes the JSON text null here, not the empty string used by
                // GetMemberFavDetailList.
                param.Add("masterJson", JsonConvert.SerializeObject(masterDto));
                param.Add("detailJson", JsonConvert.SerializeObject(detailList));
                param.Add("pagesize", pagesize.ToString());
                param.Add("page", page.ToString());
                param.Add("fno",fno);//排除已使用的优惠劵

                // Posts to sale/Favmoney and sends no payway, unlike GetVipFavList.
                string respone = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/cs/v1/sale/Favmoney", param, "", 10);
                if (!string.IsNullOrWhiteSpace(respone))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(respone, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSus = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            if (jo["data"]["list"] != null && !string.IsNullOrWhiteSpace(jo["data"]["list"].ToString()))
                            {
                                returndt = JsonConvert.DeserializeObject<ObservableCollection<VipFavourableDto>>(jo["data"]["list"].ToString());
                            }
                            if (jo["data"]["total"] != null && !string.IsNullOrWhiteSpace(jo["data"]["total"].ToString()))
                            {
                                total = Convert.ToInt32(jo["data"]["total"]);
                            }
                            if (jo["data"]["pagetotal"] != null && !string.IsNullOrWhiteSpace(jo["data"]["pagetotal"].ToString()))
                            {
                                totalpage = Convert.ToInt32(jo["data"]["pagetotal"]);
                            }
                        }

                    }
                    else
                    {
                        msg = jo["resultMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("可用优惠劵查询:" + ex.ToString());
            }
            // The caller reads index 2 as the coupon list and indexes 0 and 1 as the counts, as
            // with GetVipFavList.
            return new BusinessResult(isSus, msg, new object[] { total, totalpage, returndt });
        }

        /// <summary>
        /// 可用优惠劵查询可抵扣明细(会员计算中调用)
        /// </summary>
        public BusinessResult GetVipFavDetailList(string vipid, VipFavourableDto fav)
        {
            // Query mode: searchtype "01" with no sale header or lines, so msater and detail are
            // sent as empty strings.
            return GetMemberFavDetailList(vipid, "01", null, null, fav);
        }

        /// <summary>
        /// 可用优惠劵结算可抵扣明细(结算页面二次查询)
        /// 
        /// </summary>
        public BusinessResult GetMemberFavPayDetailList(string vipid, t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList, VipFavourableDto fav)
        {
            // Settlement mode: searchtype "02" with the current sale header and lines serialized
            // for the server.
            return GetMemberFavDetailList(vipid, "02", masterDto, detailList, fav);
        }

        /// <summary>
        /// 可用优惠劵查询可抵扣明细
        /// 会员计算
        /// 会员结算二次查询
        /// </summary>
        public BusinessResult GetMemberFavDetailList(string vipid, string searchtype, t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList, VipFavourableDto fav)
        {
            bool isSus = false;
            string msg = "";

            List<VipFavourableDto> returndt = null;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("vipid", vipid);
                param.Add("payway", "1");
                param.Add("searchtype", searchtype);
                // Each null input becomes "" instead of the JSON text null. For example, a call
                // through GetVipFavDetailList sends msater and detail as "".
                param.Add("msater", masterDto == null ? "" : JsonConvert.SerializeObject(masterDto));
                param.Add("detail", detailList == null ? "" : JsonConvert.SerializeObject(detailList));
                param.Add("favinfo", fav == null ? "" : JsonConvert.SerializeObject(fav));
                

                string respone = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/cs/v1/sale/Favdetail", param, "", 10);
                if (!string.IsNullOrWhiteSpace(respone))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(respone, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSus = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            if (jo["data"]["list"] != null && !string.IsNullOrWhiteSpace(jo["data"]["list"].ToString()))
                            {
                                // Read as a plain List with no total or page count, and null when
                                // data.list is missing.
                                returndt = JsonConvert.DeserializeObject<List<VipFavourableDto>>(jo["data"]["list"].ToString());
                            }
                        }

                    }
                    else
                    {
                        msg = jo["resultMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("可用优惠劵结算抵扣失败:" + ex.ToString());
            }
            return new BusinessResult(isSus, msg, returndt);
        }

        #endregion


        #region 会员账户（账户有效期修改、换卡、积分转金额）
        /// <summary>
        /// 账户有效期修改
        /// </summary>
        public BusinessResult MemberRenewDate(t_vip_infoDto member, DateTime date)
        {
            bool isSus = false;
            string msg = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("vipid", member.vipid);
                param.Add("vipno", member.vipno);
                // Only the date part is sent, as yyyy-MM-dd, so any time of day in date is
                // dropped.
                param.Add("vipcarddate", date.ToString("yyyy-MM-dd"));

                // These four fields are always sent empty.
                param.Add("exbank", "");
                param.Add("exmbl", "");
                param.Add("exaddr", "");
                param.Add("bank", "");

                string responstr = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/cs/v1/member/cardtime", param, "修改卡有效期", 10);
                if (!string.IsNullOrWhiteSpace(responstr))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(responstr, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        // No member data is read back, and the result below carries no payload, so
                        // callers must reload the member to see the new date.
                        isSus = true;

                    }
                    else
                    {
                        msg = jo["resultMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("会员有效期失败:" + ex.ToString());
            }
            return new BusinessResult(isSus, msg);
        }

        /// <summary>
        /// 会员换卡
        /// </summary>
        public BusinessResult MemberReplacement(t_vip_infoDto member, string newvipno, string rfcode)
        {
            bool isSus = false;
            string msg = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("vipid", member.vipid);
                param.Add("vipno", member.vipno);
                param.Add("newvipno", newvipno);
                param.Add("rfcode", rfcode);
                // The current password is taken from member itself. member must be non-null, or
                // the method fails inside the try.
                param.Add("pwd", member.password);

                string responstr = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/cs/v1/member/changecard", param, "会员换卡", 10);
                if (!string.IsNullOrWhiteSpace(responstr))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(responstr, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSus = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            // On success with data, the payload is the server's copy under the new
                            // card number. Otherwise it is the caller's object with the old one.
                            member = JsonConvert.DeserializeObject<t_vip_infoDto>(jo["data"].ToString());//表示数据
                        }
                    }
                    else
                    {
                        msg = jo["resultMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("会员换卡失败:" + ex.ToString());
            }
            return new BusinessResult(isSus, msg, member);
        }

        /// <summary>
        /// 积分转账户
        /// </summary>
        public BusinessResult MemberPointToMoney(t_vip_infoDto member, sys_user saleUser, decimal point)
        {
            bool isSus = false;
            string msg = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // member and saleUser may be null, and their fields are then added with null
                // values, as in ChangeMoney.
                param.Add("vipid", member?.vipid);
                param.Add("vipno", member?.vipno);
                param.Add("saleuserid", saleUser?.userid);
                param.Add("saleusername", saleUser?.name);
                param.Add("point", point.ToString());

                string responstr = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/cs/v1/member/PointToMoney", param, "积分转账户", 10);
                if (!string.IsNullOrWhiteSpace(responstr))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(responstr, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isSus = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            // The server's member copy carries the balances after the transfer. No
                            // local money flow is written for it.
                            member = JsonConvert.DeserializeObject<t_vip_infoDto>(jo["data"].ToString());//表示数据
                        }
                    }
                    else
                    {
                        msg = jo["resultMessage"].ToString();
                    }
                }   
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("积分转账户失败:" + ex.ToString());
            }
            return new BusinessResult(isSus, msg, member);
        }
        #endregion
    }
}
