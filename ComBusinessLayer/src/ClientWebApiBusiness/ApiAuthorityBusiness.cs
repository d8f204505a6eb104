/*
 * The head office's check of a supervisor's card for one menu right (and, for the discount rights,
 * an amount), which the authorisation dialog (AuthOperateViewModel) asks while the register is
 * online. Written from its caller with
 * the one member it calls, on the path of the sibling authority calls (/api/authority/LoginSystem)
 * and in the request/reply pattern of the Api*Business classes: a form posted through
 * ClientSynBusiness, isSuccess on the reply, the authorising user in data, userMessage on refusal.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IClientWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.ClientWebApiBusiness
{
    public class ApiAuthorityBusiness : IApiAuthorityBusiness
    {
        public BusinessResult AuthorityCheck(string rfid, string time, string menuid, decimal amt)
        {
            bool isSuccess = false;
            string result = "";
            sys_userDto user = null;
            try
            {
                Dictionary<string, string> dictRequest = new Dictionary<string, string>();
                dictRequest.Add("entid", Constants.USER_INFO.entid.ToString());
                dictRequest.Add("subid", Constants.USER_INFO.subid.ToString());
                dictRequest.Add("rfid", rfid);
                dictRequest.Add("time", time);
                dictRequest.Add("menuid", menuid);
                dictRequest.Add("amt", amt.ToString());
                string strJsonResult = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/authority/AuthorityCheck", dictRequest, "正在校验权限……", 10);
                if (!string.IsNullOrWhiteSpace(strJsonResult))
                {
                    JObject jsonResult = (JObject)JsonConvert.DeserializeObject(strJsonResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResult))
                    {
                        isSuccess = true;
                        if (jsonResult["data"] != null && !string.IsNullOrWhiteSpace(jsonResult["data"].ToString()))
                        {
                            user = JsonConvert.DeserializeObject<sys_userDto>(jsonResult["data"].ToString());
                        }
                    }
                    else
                    {
                        result = jsonResult["userMessage"]?.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
                Log4NetService.NotesToFile("权限校验_http请求失败:" + ex.ToString());
            }
            return new BusinessResult(isSuccess, result, user);
        }
    }
}
