/*
 * Charges and reverses member-card payments and fetches member records by posting form fields to
 * the back-office VipPay, GetVipList and GetVipInfo endpoints. The JSON reply's success check,
 * resmsg and datasource fields decide the result. Every method returns a BusinessResult holding a
 * success flag, a message and an optional payload rather than throwing. OneCardMemberPay calls
 * OneCardMemberUnPay on a background thread whenever the charge gets no reply or throws, so an
 * uncertain charge is always followed by a reversal attempt. Both payment calls read the operator
 * and store from CommBusiness.systemParam, so that must be loaded first.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ComBusinessLayer.WebApiBusiness
{
    //会员支付
    public class ApiElleNiaMemberBusiness : IApiElleNiaMemberBusiness
    {
        public BusinessResult OneCardMemberPay(string vipid, string vipno, string payid, string payname, decimal payamt, string billno, string remark = "")
        {
            bool isOk = false;
            string msg = "";
            bool isTimeOut = false;
            try
            {
                // TimeOfDay is a TimeSpan, so hh:mm gives 24-hour hours and minutes: 2:05 PM
                // becomes 14:05, which ends the remark.
                string opertime = DateTime.Now.TimeOfDay.ToString("hh\\:mm");
                var postParam = new Dictionary<string, string>();
                postParam.Add("vipid", vipid);
                postParam.Add("vipno", vipno);
                postParam.Add("payid", payid);
                postParam.Add("payname", payname);
                postParam.Add("servicer", CommBusiness.systemParam.SysUserModel.userid);
                postParam.Add("servicername", CommBusiness.systemParam.SysUserModel.name);
                postParam.Add("billno", billno);
                postParam.Add("payamt", payamt.ToString());
                //标识，标记机器扣款。
                var strEatTime = CommBusiness.systemParam.StoreInfo.name.Trim() + "自助POS" + opertime;
                if (!string.IsNullOrWhiteSpace(remark))
                {
                    strEatTime = strEatTime + " " + remark;
                }
                postParam.Add("remark", strEatTime);
                // Only the charge sends relation; the reversal sends neither relation nor pcode.
                postParam.Add("relation", ClientSynBusiness.GetSynQueryResultID());
                postParam.Add("pcode", "mfence");
                var queryRes = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "AppPos/Vip/VipPay", postParam);
                // An empty or whitespace reply is treated as a timeout, because the charge may or
                // may not have gone through.
                if (!string.IsNullOrWhiteSpace(queryRes))
                {
                    var Job = (JObject)JsonConvert.DeserializeObject(queryRes, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(Job))
                    {
                        isOk = true;
                    }
                    else
                    {
                        // The server rejected the charge, so its resmsg becomes the message and no
                        // reversal is started.
                        msg = Job["resmsg"].ToString();
                    }
                }
                else
                {
                    isTimeOut = true;
                }
            }
            catch (Exception e)
            {
                // Any exception in the try is treated like a timeout and triggers a reversal,
                // including one thrown while parsing the reply or reading a reply that lacks
                // resmsg.
                msg = e.Message;
                isTimeOut = true;
            }

            if (isTimeOut)
            {
                Log4NetService.NotesToFile("超时请求，但是不确定成功失败");
                // The reversal runs on its own thread so the caller gets its result at once. As a
                // background thread it does not keep the process alive, and its outcome is only
                // logged.
                Thread t = new Thread(delegate ()
                {
                    OneCardMemberUnPay(vipid, vipno, payid, payname, payamt, billno);
                });
                t.SetApartmentState(ApartmentState.STA);
                t.IsBackground = true;
                t.Start();
            }
            // After a timeout this is false with an empty or exception message, while the reversal
            // may still be running.
            return new BusinessResult(isOk, msg);
        }
        /// <summary>
        /// Reverses a charge by posting to the same VipPay endpoint with the amount negated.
        /// Success or failure is logged with the bill and member numbers as well as returned.
        /// </summary>
        public BusinessResult OneCardMemberUnPay(string vipid, string vipno, string payid, string payname, decimal payamt, string billno)
        {
            bool isOk = false;
            string msg = "";
            try
            {
                var postParam = new Dictionary<string, string>();
                postParam.Add("vipid", vipid);
                postParam.Add("vipno", vipno);
                postParam.Add("payid", payid);
                postParam.Add("payname", payname);
                postParam.Add("servicer", CommBusiness.systemParam.SysUserModel.userid);
                postParam.Add("servicername", CommBusiness.systemParam.SysUserModel.name);
                // Always sends a non-positive amount: 12.50 and -12.50 both become -12.50, and 0
                // stays 0.
                postParam.Add("payamt", (Math.Abs(payamt) * -1).ToString());//这里取反冲销
                postParam.Add("billno", billno);
                var strEatTime = CommBusiness.systemParam.StoreInfo.name.Trim() + "自助POS冲销";
                postParam.Add("remark", strEatTime);
                var queryRes = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "AppPos/Vip/VipPay", postParam);
                // An empty reply leaves isOk false with an empty msg, and it is logged as a failed
                // reversal.
                if (!string.IsNullOrWhiteSpace(queryRes))
                {
                    var Job = (JObject)JsonConvert.DeserializeObject(queryRes, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(Job))
                    {
                        isOk = true;
                    }
                    else
                    {
                        msg = Job["resmsg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
            }
            if (isOk)
            {
                Log4NetService.NotesToFile(billno + "，" + vipno + "，[" + "自助POS冲销成功]");
            }
            else
            {
                Log4NetService.NotesToFile(billno + "，" + vipno + "，[" + "自助POS冲销失败]" + msg);
            }
            return new BusinessResult(isOk, msg);
        }

        /// <summary>
        /// 会员列表
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetOneCardMemberList(string code)
        {
            // Looks up members matching code. A successful reply with no datasource still gives
            // isOk true and an empty list, never null.
            bool isOk = false;
            string msg = "";
            List<t_vip_infoDto> vips = new List<t_vip_infoDto>();
            try
            {
                var postParam = new Dictionary<string, string>();
                postParam.Add("code", code);
                postParam.Add("pcode", "mfence");
                var queryRes = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "AppPos/Vip/GetVipList", postParam);
                if (!string.IsNullOrWhiteSpace(queryRes))
                {
                    var Job = (JObject)JsonConvert.DeserializeObject(queryRes, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(Job))
                    {
                        isOk = true;
                        if (Job["datasource"] != null && !string.IsNullOrWhiteSpace(Job["datasource"].ToString()))
                        {
                            vips = JsonConvert.DeserializeObject<List<t_vip_infoDto>>(Job["datasource"].ToString());
                        }
                    }
                    else
                    {
                        msg = Job["resmsg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
            }
            return new BusinessResult(isOk, msg, vips);
        }
        /// <summary>
        /// 会员信息
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetOneCardMemberInfo(string vipid)
        {
            // Succeeds only when the datasource holds exactly one member. Zero or several give
            // isOk false with an empty message and a null member.
            bool isOk = false;
            string msg = "";
            t_vip_infoDto vip = null;
            try
            {
                var postParam = new Dictionary<string, string>();
                postParam.Add("vipid", vipid);
                postParam.Add("pcode", "mfence");
                var queryRes = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "AppPos/Vip/GetVipInfo", postParam);
                if (!string.IsNullOrWhiteSpace(queryRes))
                {
                    var Job = (JObject)JsonConvert.DeserializeObject(queryRes, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(Job))
                    {
                        if (Job["datasource"] != null && !string.IsNullOrWhiteSpace(Job["datasource"].ToString()))
                        {
                            var vips = JsonConvert.DeserializeObject<List<t_vip_infoDto>>(Job["datasource"].ToString());
                            if (vips != null && vips.Count() == 1)
                            {
                                isOk = true;
                                vip = vips[0];
                            }
                        }
                    }
                    else
                    {
                        msg = Job["resmsg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
            }
            return new BusinessResult(isOk, msg, vip);
        }
    }
}
