/*
 * Builds form-style parameter dictionaries and sends them through ClientSynBusiness to endpoints
 * under Constants.SERVER_URL for login, merchant listing, SMS codes, code checks and password
 * changes. The two login methods return the raw response text, or an empty string after an
 * exception is logged. The other methods parse the response into a JObject, check it with
 * ClientSynBusiness.isSuccess, and wrap the outcome, message and any data in a BusunessResult. No
 * state is kept between calls, so each method stands alone and the calls can come in any order.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.ClientWebApiBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.ClientModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// Holds no fields, so one instance can serve every call; each method builds a fresh parameter
    /// dictionary.
    /// </summary>
    public class LoginBusiness : ILoginBusiness
    {
        /// <summary>
        /// 登录系统
        /// </summary>
        public string LoginSystem(string account, string user, string pwd,string sid="")
        {
            try
            {
                Dictionary<string, string> paramters = new Dictionary<string, string>();
                paramters.Add("username", user);
                paramters.Add("password", pwd);
                paramters.Add("merchantcode", account);
                paramters.Add("Sid", sid);
                // The local IP goes under the "account" key with an "ip:" prefix, because the
                // merchant code already takes "merchantcode" in this request.
                string ip = "ip:" + HostOwinSynBusiness.GetLocalHostIP();
                paramters.Add("account", ip);
                return ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/api/authority/LoginSystem", paramters, 10);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("Login" + ex.ToString());
            }
            // Reached only after an exception, so callers get the same empty string as for a blank
            // response.
            return "";
        }

        public string MobileLoginSystem(string mobile, string pwd, string userid, string sid = "")
        {
            try
            {
                Dictionary<string, string> paramters = new Dictionary<string, string>();
                paramters.Add("account", mobile);
                paramters.Add("password", pwd);
                paramters.Add("userid", userid);
                paramters.Add("Sid", sid);
                string ip = "ip:" + HostOwinSynBusiness.GetLocalHostIP();
                // Here the mobile number takes the "account" key, so the prefixed IP goes under
                // "IP" instead.
                paramters.Add("IP", ip);
                // Uses the loading variant of the request and passes it a status text, unlike
                // LoginSystem.
                return ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/Info/MobileLoginSystem", paramters, "正在登陆……",15);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("Login" + ex.ToString());
            }
            return "";
        }

        public BusunessResult GetMerchantList(string mobile, string pwd, string code, string account, int type)
        {
            try
            {
                bool isSuccess = false;
                string mesage = "";
                Dictionary<string, string> paramters = new Dictionary<string, string>();
                // With type 1 only the mobile is sent as "account". With any other value, such as
                // 2, the account and code are sent and mobile is ignored.
                if (type == 1)
                {
                    paramters.Add("account", mobile);                  
                }
                else
                {
                    paramters.Add("account", account);
                    paramters.Add("code", code);
                }
                paramters.Add("password", pwd);
                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/authority/LoginSystemStep", paramters, "正在加载……", 10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject resObj = JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting) as JObject;
                    if (ClientSynBusiness.isSuccess(resObj))
                    {
                        isSuccess = true;
                        // The data must be present, non-blank and not the literal "[]". A
                        // successful reply with an empty array therefore falls through to the
                        // default result, the same one returned on failure.
                        if (resObj["data"] != null && !string.IsNullOrWhiteSpace(resObj["data"].ToString()) && !resObj["data"].ToString().Equals("[]"))
                        {
                            List<MerchantDto> list = JsonConvert.DeserializeObject<List<MerchantDto>>(resObj["data"].ToString());
                            // On this path the result always has success set and an empty message.
                            return new BusunessResult(isSuccess, mesage, list);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetMerchantList" + ex.ToString());
            }
            // Returned for a blank response, a failed status, empty data or a caught exception;
            // only the exception is logged.
            return new BusunessResult();
        }

        public BusunessResult GetCode(string phone, int smstype=6)
        {
            bool isSuccess = false;
            string mesage = "";
            string code = "";
            try
            {
                Dictionary<string, string> paramters = new Dictionary<string, string>();
                paramters.Add("mobile", phone);
                paramters.Add("smstype", smstype.ToString());
                // smstype defaults to 6 and is sent as its decimal text.
                string result = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/api/Info/GetSendMessageCode", paramters,0);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject resObj = JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting) as JObject;
                    if (ClientSynBusiness.isSuccess(resObj))
                    {
                        isSuccess = true;
                        // On success with no data the result is still successful, but the code is
                        // empty.
                        if (resObj["data"] != null && !string.IsNullOrWhiteSpace(resObj["data"].ToString()))
                        {
                             code = resObj["data"].ToString();

                        }
                    }
                    else
                    {
                        // Takes the server's "message" text. If that key is absent, ToString
                        // throws, and the catch below returns the exception message instead.
                        mesage = resObj["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the login methods, this catch does not log; the exception message reaches
                // the caller through the result.
                mesage = ex.Message;
            }
            return new BusunessResult(isSuccess, mesage, code);
        }

        public BusunessResult AuthMsmCode(string mobile, string code, string newpwd)
        {
            bool isSuccess = false;
            string mesage = "";
            string result1 = "";
            try
            {
                Dictionary<string, string> paramters = new Dictionary<string, string>();
                paramters.Add("mobile", mobile);
                paramters.Add("code", code);
                paramters.Add("newpwd", newpwd);
                // The mobile number, the SMS code and the new password go out in one request, so
                // the code check and the password change are a single server call.
                string result = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/api/Info/AuthMsmCode", paramters, 0);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject resObj = JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting) as JObject;
                    if (ClientSynBusiness.isSuccess(resObj))
                    {
                        isSuccess = true;
                        if (resObj["data"] != null && !string.IsNullOrWhiteSpace(resObj["data"].ToString()))
                        {
                            // Any data text is passed back as the result payload; with no data the
                            // payload stays empty.
                            result1 = resObj["data"].ToString();
                        }
                    }
                    else
                    {
                        mesage = resObj["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                mesage = ex.Message;
            }
            return new BusunessResult(isSuccess, mesage, result1);
        }

        public BusunessResult UpdateUserPwd(string userid, string pwd, string newpwd, string newpwd2)
        {
            bool isSuccess = false;
            string mesage = "";
            try
            {
                Dictionary<string, string> paramters = new Dictionary<string, string>();
                paramters.Add("userid", userid);
                // The old password is sent as "opwd" and the new one twice, as "pwd" and "pwd2";
                // the two new values are not compared here.
                paramters.Add("opwd", pwd);
                paramters.Add("pwd", newpwd);
                paramters.Add("pwd2", newpwd2);
                string result = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/api/Info/UpdateUserPwd",paramters, 10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject resObj = JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting) as JObject;
                    if (ClientSynBusiness.isSuccess(resObj))
                    {
                        isSuccess = true;
                        // Returns at once on success. A failed status takes the server's "message"
                        // text, so the caller can show why.
                        return new BusunessResult(isSuccess, mesage);
                    }
                    else
                    {
                        mesage = resObj["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                mesage = ex.Message;
                // The result carries only the short exception message, while the log gets the full
                // exception text under an "UpdateUserPwd" prefix.
                Log4NetService.NotesToFile("UpdateUserPwd" + ex.ToString());
            }
            return new BusunessResult(isSuccess, mesage);
        }
    }
}
