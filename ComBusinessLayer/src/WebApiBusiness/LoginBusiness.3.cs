/*
 * Sends login, merchant lookup, SMS code, code check and password change requests to the server
 * endpoints under Constants.SERVER_URL + "SysUser/...", passing each request's values as a string
 * dictionary. The two login methods return the server's reply text unparsed. The other methods
 * parse the reply as a JSON object, use ClientSynBusiness.isSuccess to pick a branch, and wrap the
 * outcome in a BusunessResult. Each method stands alone: there is no shared state and no required
 * call order. Exceptions never leave these methods; they are either logged or turned into an error
 * message.
 */
using AutoMapper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.ClientWebApiBusiness;
using ComBusinessLayer.DapperSqlite;
using ComBusinessLayer.IWebApiBusiness;
using Models.ClientModels;
using Models.DataTableClsModels;
using Models.DataTableModels;
using Models.DtoModels;
using Models.DtoModels.Member;
using Models.DtoModels.SalesOrder;
using Models.SalesOrder;
using Models.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using ComBusinessLayer.DapperSqlite.BaseFeature;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// Has no fields, so any instance behaves the same and calls do not affect each other.
    /// </summary>
    public class LoginBusiness : ILoginBusiness
    {
        /// <summary>
        /// Returns the raw reply text for the caller to interpret, or "" after logging any
        /// exception. Because sid defaults to "", the sid key is sent on every call.
        /// </summary>
        public string LoginSystem(string account, string user, string pwd,string sid="")
        {
            try
            {
                Dictionary<string, string> prams = new Dictionary<string, string>();
                prams.Add("user", user);
                prams.Add("pwd", pwd);
                prams.Add("name", account);
                prams.Add("sid", sid);
                // Each key is added only once, which matters because Dictionary.Add throws on a
                // duplicate key.
                string clientipaddr = HostOwinSynBusiness.GetLocalHostIP();
                prams.Add("clientip", clientipaddr);
                // The URL is SERVER_URL followed directly by "SysUser/LoginSystem"; no separator
                // is inserted here.
                string content = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "SysUser/LoginSystem", prams, 10);
                return content;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("LoginSystem:" + ex.ToString());
            }
            return "";
        }
        /// <summary>
        /// Follows the same flow as LoginSystem, but keys the request by mobile and userid. It uses
        /// the loading variant of the request helper, which also takes a wait message and 15 as its
        /// last argument.
        /// </summary>
        public string MobileLoginSystem(string mobile, string pwd, string userid, string sid = "")
        {
            try
            {
                Dictionary<string, string> prams = new Dictionary<string, string>();
                prams.Add("mobile", mobile);
                prams.Add("pwd", pwd);
                prams.Add("userid", userid);
                prams.Add("sid", sid);
                string clientipaddr = HostOwinSynBusiness.GetLocalHostIP();
                prams.Add("clientip", clientipaddr);
                string content = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "SysUser/MobileLoginSystem", prams, "请稍等...",15);
                return content;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("MobileLoginSystem:" + ex.ToString());
            }
            return "";
        }

        /// <summary>
        /// When type is 1, the lookup is by mobile. Any other value sends account and code instead.
        /// Data is returned only when the reply succeeds and DataList is non-empty.
        /// </summary>
        public BusunessResult GetMerchantList(string mobile, string pwd, string code, string account, int type)
        {
            try
            {
                bool isok = false;
                string errinfo = "";
                Dictionary<string, string> prams = new Dictionary<string, string>();
                if (type == 1)
                { prams.Add("mobile", mobile); }
                else {
                    prams.Add("account", account);
                    prams.Add("code", code);
                }
                
                prams.Add("pwd", pwd);
                string retdata = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "SysUser/GetMerchantList", prams, "请稍等...", 10);
                if (!string.IsNullOrWhiteSpace(retdata))
                {
                    // If the top-level reply is not an object, such as an array, this cast throws
                    // InvalidCastException, which the catch below logs.
                    JObject StateJsonObj = (JObject)JsonConvert.DeserializeObject(retdata, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(StateJsonObj))
                    {
                        isok = true;
                        // A DataList of "[]" fails the last check. In that case the method falls
                        // through to the default result, even though isok was set to true.
                        if (StateJsonObj["DataList"] != null && !string.IsNullOrWhiteSpace(StateJsonObj["DataList"].ToString()) && !StateJsonObj["DataList"].ToString().Equals("[]"))
                        {
                            var jsondata = JsonConvert.DeserializeObject<List<MerchantDto>>(StateJsonObj["DataList"].ToString());
                            return new BusunessResult(isok, errinfo, jsondata);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("GetMerchantList:" + e.ToString());
            }
            // This line is reached for an empty reply, a failure flag, a missing or empty list, or
            // an exception. None of the local values are passed on here.
            return new BusunessResult();
        }

        /// <summary>
        /// smstype defaults to 6 and is sent as the string "6". The code text from DataObj becomes
        /// the result data.
        /// </summary>
        public BusunessResult GetCode(string phone,int smstype=6)
        {
            bool isok = false;
            string errinfo = "";
            string code = "";
            try
            {
                Dictionary<string, string> prams = new Dictionary<string, string>();
                prams.Add("phone", phone);
                prams.Add("smstype", smstype.ToString());
                string retdata = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "SysUser/GetCode", prams, 0);
                if (!string.IsNullOrWhiteSpace(retdata))
                {
                    JObject StateJsonObj = (JObject)JsonConvert.DeserializeObject(retdata, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(StateJsonObj))
                    {
                        isok = true;
                        if (StateJsonObj["DataObj"] != null && !string.IsNullOrWhiteSpace(StateJsonObj["DataObj"].ToString()))
                        {
                            code = StateJsonObj["DataObj"].ToString();
                        }
                    }
                    else
                    {
                        // If the ErrorMsg key is absent, the indexer yields null and ToString
                        // throws NullReferenceException. The catch then puts that exception's
                        // message into errinfo.
                        errinfo = StateJsonObj["ErrorMsg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                errinfo = e.Message;
            }
            // There is a single exit. For example, a success reply without DataObj gives isok
            // true, errinfo "" and data "".
            return new BusunessResult(isok, errinfo, code);
        }

        /// <summary>
        /// Sends the SMS code together with the new password in one request, so the server checks
        /// the code and receives the new password in the same call. The result has the same shape
        /// as GetCode, with DataObj returned in getcode.
        /// </summary>
        public BusunessResult AuthMsmCode(string mobile,string code,string newpwd)
        {
            bool isok = false;
            string errinfo = "";
            string getcode = "";
            try
            {
                Dictionary<string, string> prams = new Dictionary<string, string>();
                prams.Add("mobile", mobile);
                prams.Add("code", code);
                prams.Add("newpwd", newpwd);
                string retdata = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "SysUser/AuthMsmCode", prams, 0);
                if (!string.IsNullOrWhiteSpace(retdata))
                {
                    JObject StateJsonObj = (JObject)JsonConvert.DeserializeObject(retdata, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(StateJsonObj))
                    {
                        isok = true;
                        if (StateJsonObj["DataObj"] != null && !string.IsNullOrWhiteSpace(StateJsonObj["DataObj"].ToString()))
                        {
                            getcode = StateJsonObj["DataObj"].ToString();
                        }
                    }
                    else
                    {
                        errinfo = StateJsonObj["ErrorMsg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                errinfo = e.Message;
            }
            return new BusunessResult(isok, errinfo, getcode);
        }

        /// <summary>
        /// Returns only a flag and an error text. Both new password fields are sent as given, and
        /// no comparison between them happens on this side.
        /// </summary>
        public BusunessResult UpdateUserPwd(string userid, string pwd, string newpwd, string newpwd2)
        {
            bool isok = false;
            string errinfo = "";
            try
            {
                Dictionary<string, string> prams = new Dictionary<string, string>();
                prams.Add("userid", userid);
                prams.Add("pwd", pwd);
                prams.Add("newpwd", newpwd);
                prams.Add("newpwd2", newpwd2);
                string retdata = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "SysUser/UpdateUserPwd", prams, 10);
                if (!string.IsNullOrWhiteSpace(retdata))
                {
                    JObject StateJsonObj = (JObject)JsonConvert.DeserializeObject(retdata, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(StateJsonObj))
                    {
                        isok = true;
                        // Returning here on success skips the shared exit, which would build the
                        // same result anyway.
                        return new BusunessResult(isok, errinfo);
                    }
                    else
                    {
                        errinfo = StateJsonObj["ErrorMsg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                errinfo = e.Message;
                // The log entry is labelled "EditPwd" rather than the method name, so search the
                // log file under that label.
                Log4NetService.NotesToFile("EditPwd:" + e.ToString());
            }
            return new BusunessResult(isok, errinfo);
        }
    }
}
