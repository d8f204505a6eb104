/*
 * Pushes settings to the server and reports the outcome as a BusinessResult. Each method
 * serializes its input to JSON strings keyed by form name and posts them through
 * ClientSynBusiness.ZMHttpRequest to a path under Constants.SERVER_URL. The reply is parsed into a
 * JObject and judged by ClientSynBusiness.isSuccess. Both methods follow the same pattern: success
 * returns true with an empty message, a server failure returns its "message" text, and an
 * exception returns its message after being logged.
 */
using System;
using System.Collections.Generic;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Models.SetModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;

namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiParameterBusiness : IApiParameterBusiness
    {
        /// <summary>
        /// 设置系统参数
        /// </summary>
        /// <param name="allParamDto"></param>
        public BusinessResult SetParams(AllParamDto allParamDto)
        {
            bool issuccess = false;
            string msg = "";
            try
            {
                // Only non-null groups are added, so the server receives just the keys being set;
                // for example, a DTO with only systemParam filled sends a single "bi_base_para"
                // entry holding that object as JSON.
                Dictionary<string, string> param = new Dictionary<string, string>();
                if (allParamDto.cashRegisterParam != null)
                {
                    param.Add("cashregisters", JsonConvert.SerializeObject(allParamDto.cashRegisterParam));
                }
                if (allParamDto.systemParam != null)
                {
                    param.Add("bi_base_para", JsonConvert.SerializeObject(allParamDto.systemParam));
                }
                if (allParamDto.tableParam != null)
                {
                    param.Add("t_bi_table", JsonConvert.SerializeObject(allParamDto.tableParam));
                }
                if (allParamDto.orderDishesParam != null)
                {
                    param.Add("t_base_data", JsonConvert.SerializeObject(allParamDto.orderDishesParam));
                }
                string strJson = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/appinterface/deskset/setparam", param, 60);
                // An empty or whitespace reply skips parsing, so the method returns false with an
                // empty message.
                if (!string.IsNullOrWhiteSpace(strJson))
                {
                    JObject jsondata = (JObject)JsonConvert.DeserializeObject(strJson, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsondata) == true)
                    {
                        issuccess = true;
                        return new BusinessResult(issuccess, msg);
                    }
                    else
                    {
                        // The server's own "message" text is returned to the caller; if that field
                        // is absent, ToString on the null token throws and the catch below
                        // supplies the exception text instead.
                        msg = jsondata["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the request, from casting a non-object reply to JObject, or from
                // reading the message all end here; the short message goes to the caller and the
                // full exception text goes to the log file.
                msg = ex.Message;
                Log4NetService.NotesToFile("设置参数失败" + ex.ToString());
            }
            return new BusinessResult(issuccess, msg);
        }

        /// <summary>
        /// 设置类别明细折扣
        /// </summary>
        /// <param name="producttypelist"></param>
        public BusinessResult SetProTypeDiscount(List<t_bi_typeDto> producttypelist)
        {
            bool issuccess = false;
            string msg = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // The whole list is sent under one key without a null check; a null list
                // serializes to the JSON literal null and is still posted, unlike the skipped
                // groups in SetParams.
                param.Add("t_bi_type", JsonConvert.SerializeObject(producttypelist));
                string strJson = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/appinterface/deskset/settingtype", param, 60);
                if (!string.IsNullOrWhiteSpace(strJson))
                {
                    JObject jsondata = (JObject)JsonConvert.DeserializeObject(strJson, ClientSynBusiness.JsonSeriSetting);
                    // Reply handling matches SetParams: a success verdict returns at once,
                    // otherwise the server message or exception text is returned with false.
                    if (ClientSynBusiness.isSuccess(jsondata) == true)
                    {
                        issuccess = true;
                        return new BusinessResult(issuccess, msg);
                    }
                    else
                    {
                        msg = jsondata["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("设置类别明细折扣失败" + ex.ToString());
            }
            return new BusinessResult(issuccess, msg);
        }
    }
}
