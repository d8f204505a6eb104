/*
 * Asks the server for the payment methods recorded for one sale and wraps the outcome in a
 * BusinessResult. The sale id is sent through ClientSynBusiness as a request parameter. The JSON
 * reply is parsed and its data field is deserialized into a list of payment method DTOs. Server
 * errors and exceptions become an error message rather than a throw.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.CommonClassModels;
using Models.Constants;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;

/// <summary>
/// 在线的获取支付方式列表
/// </summary>
namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiSaleDetailPayBusiness : IApiSaleDetailPayBusiness
    {
        #region 获取当前设置里的支付方式列表
        /// <summary>
        /// 获取当前设置里的支付方式列表
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetSalePayFornowList(string saleid)
        {
            bool isSuccess = false;
            string errMsg = "";
            // Stays null when the server reports success but sends no data, so a successful result
            // can still carry a null list.
            List<t_sale_payway_fornowDto> retList = null;
            try
            {
                Dictionary<string, string> requestParam = new Dictionary<string, string>();

                //当前的订单saleid
                requestParam.Add("saleid", saleid);

                string httpResult = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "SaleDetailPay/GetSalePayFornowList", requestParam, "获取支付方式列表", 10);
                // An empty or whitespace reply skips parsing and yields failure with an empty
                // error message.
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jsonObj = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonObj))
                    {
                        isSuccess = true;

                        if (jsonObj[CommandKey.data] != null && !string.IsNullOrWhiteSpace(jsonObj[CommandKey.data].ToString()))
                        {
                            retList = JsonConvert.DeserializeObject<List<t_sale_payway_fornowDto>>(jsonObj[CommandKey.data].ToString());
                        }
                    }
                    else
                    {
                        errMsg = jsonObj[CommandKey.errmsg].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the request, the JObject cast or deserialization ends here;
                // the caller gets only the message, while the log gets the full exception.
                errMsg = ex.Message;
                Log4NetService.NotesToFile("Client ApiFuncTypeBusiness.GetApiFuncTypeList" + ex.ToString());
            }

            return new BusinessResult(isSuccess, errMsg, retList);
        }
        #endregion
    }
}
