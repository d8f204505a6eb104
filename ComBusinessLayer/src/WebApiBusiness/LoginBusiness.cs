/*
 * Wraps the server's user API for sign-in, merchant lookup, SMS codes and password changes. Each
 * method puts its arguments into a string dictionary and posts it through ClientSynBusiness to a
 * path under Constants.SERVER_URL. The two login methods also send this machine's address and hand
 * back the raw reply text. The other methods parse the reply as a JObject, check it with
 * ClientSynBusiness.isSuccess, and wrap the outcome in a BusunessResult. No state is kept between
 * calls, so they can be made in any order.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.ClientWebApiBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.ClientModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using SeviceLayer;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// Holds no fields, so every call builds its request from its own arguments alone.
    /// </summary>
    public class LoginBusiness : ILoginBusiness
    {
        /// <summary>
        /// Signs in by account and returns the server's reply unparsed, leaving the caller to read
        /// it; user and pwd are sent as appid and appkey.
        /// </summary>
        public string LoginSystem(string account, string user,string pwd,string sid="")
        {
            try
            {
                Dictionary<string, string> keyValues = new Dictionary<string, string>();
                keyValues.Add("appid", user);
                keyValues.Add("appkey", pwd);
                keyValues.Add("account", account);
                keyValues.Add("sid", sid);
                string reqUrl = "http://" + HostOwinSynBusiness.GetLocalHostIP();
                keyValues.Add("url", reqUrl);
                // Passes 10 as the last argument, where GetCode and AuthMsmCode pass 0 to the same
                // helper.
                return ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/api/user/login", keyValues, 10);
            }
            catch (System.Exception e)
            {
                Log4NetService.NotesToFile("LoginSystem:" + e.ToString());
            }
            // Reached only after an exception has been logged, so an empty string means the
            // request or the address lookup threw.
            return "";
        }

        /// <summary>
        /// Mobile sign-in that also sends a userid, using the Loading variant of the request helper
        /// with 15 in place of LoginSystem's 10.
        /// </summary>
        public string MobileLoginSystem(string mobile, string pwd, string userid, string sid = "")
        {
            try
            {
                Dictionary<string, string> keyValues = new Dictionary<string, string>();
                keyValues.Add("mobile", mobile);
                keyValues.Add("pwd", pwd);
                keyValues.Add("userid", userid);
                keyValues.Add("sid", sid);
                string reqUrl = "http://" + HostOwinSynBusiness.GetLocalHostIP();
                keyValues.Add("url", reqUrl);
                return ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/user/mobilelogin", keyValues, "", 15);
            }
            catch (System.Exception e)
            {
                Log4NetService.NotesToFile("MobileLoginSystem:" + e.ToString());
            }
            return "";
        }

        /// <summary>
        /// type picks the credentials: 1 sends mobile, and any other value sends account and code;
        /// pwd is sent in both cases.
        /// </summary>
        public BusunessResult GetMerchantList(string mobile, string pwd, string code, string account, int type)
        {
            try
            {
                bool result = false;
                string msg = "";
                Dictionary<string, string> keyValues = new Dictionary<string, string>();
                if (type == 1)
                {
                    keyValues.Add("mobile", mobile);
                }
                else
                {
                    keyValues.Add("account", account);
                    keyValues.Add("code", code);
                }
                keyValues.Add("pwd", pwd);
                
                string backJsonStr = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/user/merchantlist", keyValues, "", 10);
                if (!string.IsNullOrWhiteSpace(backJsonStr))
                {
                    // The cast assumes the reply is a JSON object, so an array or bare value
                    // throws and lands in the catch.
                    JObject loginResult = (JObject)JsonConvert.DeserializeObject(backJsonStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(loginResult))
                    {
                        result = true;
                        // Data must be present, not blank and not the literal text "null";
                        // otherwise the method falls through to the empty result even though the
                        // call succeeded.
                        if (loginResult["Data"] != null && !string.IsNullOrWhiteSpace(loginResult["Data"].ToString()) && !loginResult["Data"].ToString().Equals("null"))
                        {
                            // Data is turned back into text and parsed a second time as a list of
                            // MerchantDto.
                            List<MerchantDto> data = JsonConvert.DeserializeObject<List<MerchantDto>>(loginResult["Data"].ToString());
                            return new BusunessResult(result, msg, data);
                        }
                    }
                }

            }
            catch (System.Exception e)
            {
                Log4NetService.NotesToFile("GetMerchantList:" + e.ToString());
            }
            // The parameterless result is returned for every case except a non-empty merchant
            // list: empty reply, failure, missing Data or an exception. msg is never filled, so
            // the server's Msg does not reach the caller here.
            return new BusunessResult();
        }

        /// <summary>
        /// Asks the server to send an SMS code of type smstype to phone; Data from a successful
        /// reply is passed back as a string.
        /// </summary>
        public BusunessResult GetCode(string phone,int smstype=6)
        {
            bool result = false;
            string msg = "";
            string data = "";
            try
            {
                Dictionary<string, string> keyValues = new Dictionary<string, string>();
                keyValues.Add("mobile", phone);
                keyValues.Add("type", smstype.ToString());
                string backJsonStr = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/api/user/getmsgcode", keyValues, 0);
                if (!string.IsNullOrWhiteSpace(backJsonStr))
                {
                    JObject loginResult = (JObject)JsonConvert.DeserializeObject(backJsonStr, ClientSynBusiness.JsonSeriSetting);
                    // On failure the server's Msg becomes the message. If Msg is missing, ToString
                    // on null throws, and the catch sets msg to that exception's text.
                    if (ClientSynBusiness.isSuccess(loginResult))
                    {
                        result = true;
                        if (loginResult["Data"] != null && !string.IsNullOrWhiteSpace(loginResult["Data"].ToString()))
                        {
                            data = loginResult["Data"].ToString();
                        }
                        
                    }
                    else
                    {
                        msg = loginResult["Msg"].ToString();
                    }
                }
               
            }
            catch (System.Exception e)
            {
                // Unlike the login methods, errors here are not logged; the exception message
                // alone is returned to the caller.
                msg = e.Message;
            }
            // Reached on every path, so a blank reply gives result false with empty msg and data.
            return new BusunessResult(result, msg, data);
        }

        /// <summary>
        /// Sends mobile, code and newpwd together, so checking the SMS code and setting the new
        /// password happen in one request.
        /// </summary>
        public BusunessResult AuthMsmCode(string mobile, string code,string newpwd)
        {
            bool result = false;
            string msg = "";
            string data = "";
            try
            {
                Dictionary<string, string> keyValues = new Dictionary<string, string>();
                keyValues.Add("mobile", mobile);
                keyValues.Add("code", code);
                keyValues.Add("newpwd", newpwd);
                string backJsonStr = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/api/user/authmsgcode", keyValues, 0);
                if (!string.IsNullOrWhiteSpace(backJsonStr))
                {
                    JObject loginResult = (JObject)JsonConvert.DeserializeObject(backJsonStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(loginResult))
                    {
                        result = true;
                        if (loginResult["Data"] != null && !string.IsNullOrWhiteSpace(loginResult["Data"].ToString()))
                        {
                            data = loginResult["Data"].ToString();
                        }

                    }
                    else
                    {
                        msg = loginResult["Msg"].ToString();
                    }
                }

            }
            catch (System.Exception e)
            {
                msg = e.Message;
            }
            return new BusunessResult(result, msg, data);
        }

        /// <summary>
        /// Both new-password copies are sent as given; this method makes no check that they match.
        /// </summary>
        public BusunessResult UpdateUserPwd(string userid, string pwd, string newpwd, string newpwd2)
        {
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> keyValues = new Dictionary<string, string>();
                keyValues.Add("userid", userid);
                keyValues.Add("pwd", pwd);
                keyValues.Add("newpwd", newpwd);
                keyValues.Add("newpwd2", newpwd2);
                string backJsonStr = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/api/user/updateuserpwd", keyValues, 10);
                if (!string.IsNullOrWhiteSpace(backJsonStr))
                {
                    JObject loginResult = (JObject)JsonConvert.DeserializeObject(backJsonStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(loginResult))
                    {
                        result = true;
                        // A successful reply returns at once with an empty message and no data;
                        // any Data in the reply is ignored.
                        return new BusunessResult(result, msg);
                    }
                    else
                    {
                        msg = loginResult["Msg"].ToString();
                    }
                }
            }
            catch (System.Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("UpdateUserPwd:" + e.ToString());
            }
            // A failed reply carries the server's Msg; an exception fills msg with its own text.
            return new BusunessResult(result, msg);
        }
    }
}
