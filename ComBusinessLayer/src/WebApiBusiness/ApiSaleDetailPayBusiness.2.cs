/*
 * Fetches the per-dish payment shares of a sale from the store server and returns them, with the
 * server's outcome, in a BusinessResult.
 */
using System.Collections.Generic;
using System.Net.Http;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using SeviceLayer;
using Models.ToBService.AliPayPayment;
using Models.ToBService.WechatPayPayment;
using Models.Transaction;
using Models.TaxPrinterModel.GoldenTax;

namespace ComBusinessLayer.WebApiBusiness
{
    #region ApiSaleDetailPayBusiness - 菜品关联金额

    /// <summary>
    /// 菜品关联金额业务实现
    /// </summary>
    public class ApiSaleDetailPayBusiness : IApiSaleDetailPayBusiness
    {
        /// <summary>
        /// 获取菜品关联金额
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public BusinessResult GetSalePayFornowList(string saleid)
        {
            bool success = false;
            string message = "";
            List<t_sale_payway_fornowDto> detailPayList = null;
            try
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add("saleid", saleid);
                // Posts the saleid to Api/GetSalePayFornow through the request helper that takes a
                // loading text.
                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "Api/GetSalePayFornow", dict, "加载菜品关联金额中..请稍后", 10);
                // An empty response leaves success false and the message empty.
                if (!string.IsNullOrWhiteSpace(result))
                {
                    var resultObj = JsonConvert.DeserializeObject<JObject>(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultObj))
                    {
                        // Success follows the server's flag alone. The list stays null when the
                        // reply carries no usable data.
                        success = true;
                        if (resultObj["data"] != null && !string.IsNullOrWhiteSpace(resultObj["data"].ToString()))
                        {
                            detailPayList = JsonConvert.DeserializeObject<List<t_sale_payway_fornowDto>>(resultObj["data"].ToString());
                        }
                    }
                    else
                    {
                        message = resultObj["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a parse error, is logged in full. Only its message is
                // returned, with success false.
                success = false;
                message = ex.Message;
                Log4NetService.NotesToFile("获取菜品关联金额信息出错：" + ex.ToString());
            }
            // The payload is the list, which may be null.
            return new BusinessResult(success, message, detailPayList);
        }
    }

    #endregion
}
