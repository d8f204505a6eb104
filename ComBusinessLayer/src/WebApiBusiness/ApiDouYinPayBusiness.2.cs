/*
 * Sends voucher operations to the shop backend over HTTP and turns each JSON reply into a
 * BusinessResult. Every method builds a string-keyed parameter dictionary, posts it to a path
 * under Constants.SERVER_URL, parses the reply as a JObject and lets ClientSynBusiness.isSuccess
 * decide the outcome. Verify takes the same DouYinFavourableModel type that Query returns and
 * reads its token, order id, first certificate and other fields from it. UnVerify needs only the
 * sale id plus the current user held in CommBusiness.systemParam. The class keeps no state of its
 * own between calls.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiDouYinPayBusiness : IApiDouYinPayBusiness
    {
        /// <summary>
        /// 查询抖音券码
        /// </summary>
        /// <param name="code"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public BusinessResult Query(string code, bool showLoading = true) {
            // These defaults are what the caller gets when the reply is blank: failure, an empty
            // message and a null model.
            bool successed = false;
            string strMsg = "";
            DouYinFavourableModel douYinFavourableModel = null;
            try {
                Dictionary<string, string> paras = new Dictionary<string, string>();
                paras.Add("code", code);

                string url = Constants.SERVER_URL + "/api/dypecheck/query";
                string responseData = "";
                // showLoading picks between the two ClientSynBusiness request calls, and only the
                // first one is given the text argument.
                if (showLoading) {
                    responseData = ClientSynBusiness.ZMHttpRequestLoading(url, paras, "加载中...");
                } else {
                    responseData = ClientSynBusiness.ZMHttpRequest(url, paras);
                }

                if (!string.IsNullOrWhiteSpace(responseData)) {
                    // The cast expects the reply to be a JSON object; malformed text or another
                    // JSON shape throws and is handled by the catch below.
                    JObject jObject = (JObject)JsonConvert.DeserializeObject(responseData);
                    if (ClientSynBusiness.isSuccess(jObject)) {
                        successed = true;
                        // The voucher details are read from the reply's "data" property.
                        douYinFavourableModel = JsonConvert.DeserializeObject<DouYinFavourableModel>(jObject["data"].ToString());
                    } else {
                        // On a rejected request, the server's "msg" text is passed through
                        // unchanged as the result message.
                        strMsg = jObject["msg"].ToString();
                    }
                }
            } catch (Exception ex) {
                Log4NetService.NotesToFile("ExceptionHandler:" + ex.Message);
                // The exception text becomes the result message, so the caller sees why the call
                // failed.
                strMsg = ex.Message;
            }

            return new BusinessResult(successed, strMsg, douYinFavourableModel);
        }

        /// <summary>
        /// 抖音券码核销
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="saleid"></param>
        /// <param name="douYinFavourableModel"></param>
        /// <returns></returns>
        public BusinessResult Verify(string billno, string saleid, DouYinFavourableModel douYinFavourableModel) {
            bool successed = false;
            string strMsg = "";
            try {
                Dictionary<string, string> paras = new Dictionary<string, string>();
                // A null model throws here. An empty certificates list throws two lines below,
                // because only the first certificate is sent as reviewcode. In both cases the
                // catch turns this into a failed result.
                paras.Add("verify_token", douYinFavourableModel.verify_token);
                paras.Add("order_id", douYinFavourableModel.order_id);
                paras.Add("reviewcode", douYinFavourableModel.certificates[0]);
                paras.Add("code", douYinFavourableModel.code);
                paras.Add("name", douYinFavourableModel.name);
                // Non-string fields are sent as their ToString text.
                paras.Add("dytype", douYinFavourableModel.dytype.ToString());
                paras.Add("productprice", douYinFavourableModel.productprice.ToString());
                paras.Add("billno", billno);
                paras.Add("saleid", saleid);

                string url = Constants.SERVER_URL + "/api/dypecheck/verify";
                Log4NetService.NotesToFile("============调用抖音核销============");
                string responseData = ClientSynBusiness.ZMHttpRequestLoading(url, paras, "加载中...", 0);
                // A blank reply leaves the result as a failure with an empty message.
                if (!string.IsNullOrWhiteSpace(responseData)) {
                    JObject jObject = (JObject)JsonConvert.DeserializeObject(responseData);
                    if (ClientSynBusiness.isSuccess(jObject)) {
                        successed = true;
                        Log4NetService.NotesToFile("============调用抖音核销结束============");
                    } else {
                        strMsg = jObject["msg"].ToString();
                        Log4NetService.NotesToFile(@"\r抖音核销异常strMsg=" + strMsg);
                    }
                }
            } catch (Exception ex) {
                strMsg = ex.Message;
                Log4NetService.NotesToFile("ExceptionHandler:" + ex.Message);                
            }

            return new BusinessResult(successed, strMsg);
        }

        /// <summary>
        /// 抖音券码撤销核销
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public BusinessResult UnVerify(string saleid) {
            bool successed = false;
            string strMsg = "";
            try {
                Dictionary<string, string> paras = new Dictionary<string, string>();
                paras.Add("saleid", saleid);
                // The operator's id and name come from the shared systemParam, so SysUserModel
                // must be set before this is called, or the catch reports a failure.
                paras.Add("userid", CommBusiness.systemParam.SysUserModel.userid);
                paras.Add("name", CommBusiness.systemParam.SysUserModel.name);
                
                string url = Constants.SERVER_URL + "/api/dypecheck/unverify";
                Log4NetService.NotesToFile("============抖音撤销核销============");
                string responseData = ClientSynBusiness.ZMHttpRequestLoading(url, paras, "加载中...", 0);
                // As in Verify, a blank reply returns failure with no message, and a rejected one
                // carries the server's "msg".
                if (!string.IsNullOrWhiteSpace(responseData)) {
                    JObject jObject = (JObject)JsonConvert.DeserializeObject(responseData);
                    if (ClientSynBusiness.isSuccess(jObject)) {
                        successed = true;
                        Log4NetService.NotesToFile("============抖音撤销核销结束============");
                    } else {
                        strMsg = jObject["msg"].ToString();
                        Log4NetService.NotesToFile(@"\r抖音撤销核销异常strMsg=" + strMsg);
                    }
                }
            } catch (Exception ex) {
                Log4NetService.NotesToFile("ExceptionHandler:" + ex.Message);
            }

            return new BusinessResult(successed, strMsg);
        }
    }
}
