/*
 * Builds key/value requests for the back end's query, verify and unverify endpoints under
 * Constants.SERVER_URL, sends them through ClientSynBusiness and turns the JSON reply into a
 * BusinessResult. Query runs first, and the DouYinFavourableModel it returns carries the token,
 * order id, certificates and type fields that Verify later posts back along with the sale's bill
 * number and sale id. UnVerify needs only the sale id and the signed-in user taken from
 * CommBusiness.systemParam. In every method a blank reply or a caught exception leaves success
 * false.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// Holds no state between calls, so the three methods can be called in any order; Verify only
    /// depends on a model obtained earlier.
    /// </summary>
    public class ApiDouYinPayBusiness : IApiDouYinPayBusiness
    {
        /// <summary>
        /// Looks up a voucher code. businesstype is sent unchanged and also picks the label for the
        /// loading tag: 1 and 3 get their own labels, while 0 or any other value, for example 2,
        /// falls to the default label.
        /// </summary>
        public BusinessResult Query(string code, bool showLoading = true, int businesstype = 0)
        {
            bool success = false;
            string tipstr = "";
            string url = "";
            string Tags = "";
            string business = "";
            DouYinFavourableModel douYinFavourableModel = null;
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("code", code);
                dic.Add("businesstype", businesstype.ToString());
                switch (businesstype)
                {
                    case 1:
                        business = "美团";
                        break;
                    case 3:
                        business = "百度";
                        break;
                    default:
                        business = "抖音";
                        break;
                }
                Tags = business + "查询";
                url = Constants.SERVER_URL + "/api/send/query";
                string resultData = "";
                // With showLoading false the plain request is used and the tag is not passed at
                // all.
                if (showLoading)
                {
                    resultData = ClientSynBusiness.ZMHttpRequestLoading(url, dic, Tags, 0);
                }
                else
                {
                    resultData = ClientSynBusiness.ZMHttpRequest(url, dic, 0);
                }
                // A blank reply is not treated as an error: success stays false and tipstr stays
                // empty, so the caller gets no message.
                if (!string.IsNullOrWhiteSpace(resultData))
                {
                    JObject result_jo = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(resultData);
                    //判断状态是否请求成功
                    if (ClientSynBusiness.isSuccess(result_jo))
                    {
                        success = true;
                        // Only the data node is mapped into the model, so on any failure the
                        // returned model stays null.
                        douYinFavourableModel = Newtonsoft.Json.JsonConvert.DeserializeObject<DouYinFavourableModel>(result_jo["data"].ToString());
                    }
                    else
                    {
                        tipstr = result_jo["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("查询获取团购券信息" + ex.Message);
                // Unlike UnVerify, Query hands the exception message back to the caller
                // as the tip text.
                tipstr = ex.Message;
            }
            return new BusinessResult(success, tipstr, douYinFavourableModel);
        }
        /// <summary>
        /// 申请核销
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="saleid"></param>
        /// <param name="douYinFavourableModel"></param>
        /// <returns></returns>
        public BusinessResult Verify(string billno, string saleid, DouYinFavourableModel douYinFavourableModel)
        {
            bool success = false;
            string tipstr = "";
            string Tags = "";
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("verify_token", douYinFavourableModel.verify_token);
                dic.Add("order_id", douYinFavourableModel.order_id);
                // Only the first certificate is sent. An empty certificates list throws here, and
                // the catch returns false with the exception message.
                dic.Add("encrypted_code", douYinFavourableModel.certificates[0]);
                dic.Add("code", douYinFavourableModel.code);
                dic.Add("name", douYinFavourableModel.name);
                // The model's dytype is posted under the key productype.
                dic.Add("productype", douYinFavourableModel.dytype.ToString());
                dic.Add("productprice", douYinFavourableModel.productprice.ToString());
                dic.Add("billno", billno);
                dic.Add("saleid", saleid);
                dic.Add("businesstype", douYinFavourableModel.businesstype.ToString());
                dic.Add("verify_result_code", "0");
                string url = Constants.SERVER_URL + "/api/send/verify";
                // Here the tag label comes from the model's businesstypeName, not from a switch on
                // businesstype as in Query and UnVerify.
                Tags = douYinFavourableModel.businesstypeName + "核销";
                SeviceLayer.Log4NetService.NotesToFile("申请" + douYinFavourableModel.businesstypeName + "核销");
                string resultData = ClientSynBusiness.ZMHttpRequestLoading(url, dic, Tags, 0);
                if (!string.IsNullOrWhiteSpace(resultData))
                {
                    JObject result_jo = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(resultData);
                    //判断状态是否请求成功
                    if (ClientSynBusiness.isSuccess(result_jo))
                    {
                        success = true;
                        SeviceLayer.Log4NetService.NotesToFile("申请" + douYinFavourableModel.businesstypeName + "核销成功");
                    }
                    else
                    {
                        tipstr = result_jo["message"].ToString();
                        SeviceLayer.Log4NetService.NotesToFile("申请" + douYinFavourableModel.businesstypeName + "核销失败:" + tipstr);
                    }
                }
            }
            catch (Exception ex)
            {
                tipstr = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("申请" + douYinFavourableModel.businesstypeName + "核销异常:" + ex.Message);
            }
            // The result carries no data. Success is true only when the server reply passed
            // isSuccess.
            return new BusinessResult(success, tipstr);
        }
        /// <summary>
        /// 根据订单id 撤消核销
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public BusinessResult UnVerify(string saleid, int businesstype = 0)
        {
            bool success = false;
            string tipstr = "";
            string Tags = "";
            string business = "";
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("saleid", saleid);
                // The operator's id and name come from the current system parameters, so a
                // signed-in user must be set before calling. If it is missing, the resulting
                // exception is caught and only logged.
                dic.Add("userid", CommBusiness.systemParam.SysUserModel.userid);
                dic.Add("relation_name", CommBusiness.systemParam.SysUserModel.name);
                dic.Add("businesstype", businesstype.ToString());
                string url = Constants.SERVER_URL + "/api/send/unverify";
                // Uses the same mapping as Query, so the log lines and the tag name the same label
                // that a lookup with this businesstype would use.
                switch (businesstype)
                {
                    case 1:
                        business = "美团";
                        break;
                    case 3:
                        business = "百度";
                        break;
                    default:
                        business = "抖音";
                        break;
                }
                Tags = business + "取消核销";
                SeviceLayer.Log4NetService.NotesToFile("开始取消" + business + "核销");
                string resultData = ClientSynBusiness.ZMHttpRequestLoading(url, dic, Tags, 0);
                if (!string.IsNullOrWhiteSpace(resultData))
                {
                    JObject result_jo = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(resultData);
                    //判断状态是否请求成功
                    if (ClientSynBusiness.isSuccess(result_jo))
                    {
                        success = true;
                        SeviceLayer.Log4NetService.NotesToFile("取消" + business + "核销成功");
                    }
                    else
                    {
                        tipstr = result_jo["message"].ToString();
                        SeviceLayer.Log4NetService.NotesToFile("取消" + business + "核销失败:" + tipstr);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is only logged, and tipstr stays empty, so the caller sees a
                // failure with no message.
                SeviceLayer.Log4NetService.NotesToFile("取消异常" + business + "核销" + ex.Message);
            }
            return new BusinessResult(success, tipstr);
        }
    }
}
