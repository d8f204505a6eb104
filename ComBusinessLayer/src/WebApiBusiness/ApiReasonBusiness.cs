/*
 * Each method wraps one reason-related web service call: it builds a string dictionary of form
 * fields, sends it to a path appended to Constants.SERVER_URL, and parses the JSON reply. The
 * outcome is folded into a BusinessResult of success flag, message and optional data. In every
 * method the flag starts false and the message empty, a non-blank reply is parsed into a JObject
 * and checked with ClientSynBusiness.isSuccess, and any exception becomes its message and is
 * written to the log. The methods share no state, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of calls.
    /// </summary>
    public class ApiReasonBusiness : IApiReasonBusiness
    {
        /// <summary>
        /// Fetches the reason categories. A blank reply gives flag false with an empty message. A
        /// successful reply whose list field is missing or blank still gives flag true with a null
        /// list, so callers must null-check the data even on success.
        /// </summary>
        public BusinessResult GetReasonTypeList()
        {
            bool flag = false;
            string message = string.Empty;
            List<t_bi_reason_typeDto> modelList = null;
            try
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();

                // Unlike the other methods, this sends an empty dictionary through
                // ZMHttpRequestLoading, which takes an extra string argument. Keys and paths are
                // decrypted with AppActive.DecryptDES on every call.
                string responseStr = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + AppActive.DecryptDES("nUDx2phOeuY2YjTMl9P0qA=="), dict, AppActive.DecryptDES("NtatTl/rA7t5Irp7dSAnFg=="), 10);
                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    JObject responseJson = (JObject)JsonConvert.DeserializeObject(responseStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJson))
                    {
                        flag = true;
                        // A missing list field yields null from the JObject indexer, and a blank
                        // one would give the deserializer an empty string, so both cases leave
                        // modelList null. If "data" itself is absent, the second indexer throws
                        // and the catch reports a failed result.
                        if (responseJson["data"][AppActive.DecryptDES("RedEaWui1dPGcnu/fIW+2w==")] != null && !string.IsNullOrWhiteSpace(responseJson["data"][AppActive.DecryptDES("RedEaWui1dPGcnu/fIW+2w==")].ToString()))
                        {
                            modelList = JsonConvert.DeserializeObject<List<t_bi_reason_typeDto>>(responseJson["data"][AppActive.DecryptDES("RedEaWui1dPGcnu/fIW+2w==")].ToString());
                        }
                    }
                    else
                    {
                        message = responseJson[""].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                // Only ex.Message reaches the caller, while the log gets a decrypted prefix
                // followed by the full exception text.
                Log4NetService.NotesToFile(AppActive.DecryptDES("AEJ/Zg0/FggMcw0zHwIqAA==") + ex.ToString());
            }

            return new BusinessResult(flag, message, modelList);
        }

        /// <summary>
        /// Sends the reason's value, code and id. A null info throws when its fields are read, and
        /// the catch turns that into a failed result carrying the exception message.
        /// </summary>
        public BusinessResult UpdateReasonInfo(t_bi_reason_infoDto info)
        {
            bool flag = false;
            string message = string.Empty;
            try
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                // Dictionary.Add throws on a duplicate key, so the three decrypted keys must all
                // differ.
                dict.Add(AppActive.DecryptDES("RedEaWui1dPGcnu/fIW+2w=="), info.value);
                dict.Add(AppActive.DecryptDES("KfBxIuIePH9oQOE+etHqZQ=="), info.code);
                dict.Add(AppActive.DecryptDES("Gji8w4d1oapap4YNzw8MSg=="), info.id.ToString());

                string responseStr = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + AppActive.DecryptDES("05wQR0KGfPv1531K7PqTow=="), dict, 0);
                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    JObject responseJson = (JObject)JsonConvert.DeserializeObject(responseStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJson))
                    {
                        flag = true;
                        // Success carries no data, only flag true and the still-empty message.
                        return new BusinessResult(flag, message);
                    }
                    else
                    {
                        message = responseJson[""].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile(AppActive.DecryptDES("CqvB+qiHiarrH3m7H5riDw==") + ex.ToString());
            }

            return new BusinessResult(flag, message);
        }

        /// <summary>
        /// Creates a reason from just its value and category id. No id or code is sent and the
        /// reply's data is ignored, so the caller learns that the add succeeded but not the new
        /// reason's identity.
        /// </summary>
        public BusinessResult AddReasonInfo(t_bi_reason_infoDto info)
        {
            bool flag = false;
            string message = string.Empty;
            try
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add(AppActive.DecryptDES("RedEaWui1dPGcnu/fIW+2w=="), info.value);
                // typeid goes in as a string directly, whereas update and delete convert id with
                // ToString.
                dict.Add(AppActive.DecryptDES("PnHXGZw8t1KCSZV2kVBAjg=="), info.typeid);

                string responseStr = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + AppActive.DecryptDES("Z6HPo/9Rx0CdKFYga+SX5Q=="), dict, 0);
                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    JObject responseJson = (JObject)JsonConvert.DeserializeObject(responseStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJson))
                    {
                        flag = true;
                        return new BusinessResult(flag, message);
                    }
                    else
                    {
                        message = responseJson[""].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile(AppActive.DecryptDES("nYrrq9wCV/QE5CEWoAQoow==") + ex.ToString());
            }

            return new BusinessResult(flag, message);
        }

        /// <summary>
        /// Sends the same three fields as UpdateReasonInfo; the request path is different.
        /// </summary>
        public BusinessResult DeleteReasonInfo(t_bi_reason_infoDto info)
        {
            bool flag = false;
            string message = string.Empty;
            try
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add(AppActive.DecryptDES("RedEaWui1dPGcnu/fIW+2w=="), info.value);
                dict.Add(AppActive.DecryptDES("KfBxIuIePH9oQOE+etHqZQ=="), info.code);
                dict.Add(AppActive.DecryptDES("Gji8w4d1oapap4YNzw8MSg=="), info.id.ToString());

                string responseStr = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + AppActive.DecryptDES("KtLuzUb2F9mMhD2lB8N0dA=="), dict, 0);
                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    JObject responseJson = (JObject)JsonConvert.DeserializeObject(responseStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJson))
                    {
                        flag = true;
                        return new BusinessResult(flag, message);
                    }
                    else
                    {
                        message = responseJson[""].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile(AppActive.DecryptDES("CqvB+qiHiarrH3m7H5riDw==") + ex.ToString());
            }

            return new BusinessResult(flag, message);
        }

        /// <summary>
        /// Lists the reasons in one category. typeid is stored as given, so a null typeid becomes a
        /// null form value rather than an error here.
        /// </summary>
        public BusinessResult GetReasonList(string typeid)
        {
            bool flag = false;
            string message = string.Empty;
            List <t_bi_reason_infoDto> modelList = null;
            try
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add(AppActive.DecryptDES("PnHXGZw8t1KCSZV2kVBAjg=="), typeid);
                // These two extra fields are both set to the same decrypted constant.
                dict.Add(AppActive.DecryptDES("YQW7eb8E5b0Uia7/sm6Tyg=="), AppActive.DecryptDES("AdMOnulgnpnS9MUGAHn3kQ=="));
                dict.Add(AppActive.DecryptDES("4/uhsf7IzhjLTtm9WsHNWw=="), AppActive.DecryptDES("AdMOnulgnpnS9MUGAHn3kQ=="));

                string responseStr = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + AppActive.DecryptDES("05wQR0KGfPv1531K7PqTow=="), dict, 0);
                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    JObject responseJson = (JObject)JsonConvert.DeserializeObject(responseStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(responseJson))
                    {
                        flag = true;
                        if (responseJson["data"][AppActive.DecryptDES("RedEaWui1dPGcnu/fIW+2w==")] != null && !string.IsNullOrWhiteSpace(responseJson["data"][AppActive.DecryptDES("RedEaWui1dPGcnu/fIW+2w==")].ToString()))
                        {
                            modelList = JsonConvert.DeserializeObject<List<t_bi_reason_infoDto>>(responseJson["data"][AppActive.DecryptDES("RedEaWui1dPGcnu/fIW+2w==")].ToString());
                        }

                        // On success the list is returned, and it is null when the field was
                        // missing or blank.
                        return new BusinessResult(flag, message, modelList);
                    }
                    else
                    {
                        message = responseJson[""].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile(AppActive.DecryptDES("kFMPlY+bj3wJppJ0mDKh4Q==") + ex.ToString());
            }

            // Reached on a blank reply, a server-reported failure or an exception. flag is always
            // false here because every path that sets it true has already returned, and no list is
            // attached.
            return new BusinessResult(flag, message);
        }
    }
}
