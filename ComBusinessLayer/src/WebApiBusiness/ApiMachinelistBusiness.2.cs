/*
 * Fetches the merchant's device list from machinelist.ashx with type RefreshInfo and a fixed
 * acctCode, and returns it as an ObservableCollection of MerchantDeviceDto inside a
 * BusinessResult.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiMachinelistBusiness : IApiMachinelistBusiness
    {
        public BusinessResult GetMachineList()
        {
            bool isSuccess = false;
            string result = "";
            // Stays null on failure and also when a successful reply carries no devices.
            ObservableCollection<MerchantDeviceDto> resultObj = null;
            try
            {
                Dictionary<string, string> paramDic = new Dictionary<string, string>();
                paramDic.Add("type", "RefreshInfo");
                paramDic.Add("acctCode", "TestMerchant");
                string resultJson = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "machinelist.ashx", paramDic, 0);
                if (!string.IsNullOrWhiteSpace(resultJson))
                {
                    JObject resultJObject = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(resultJson, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJObject))
                    {
                        isSuccess = true;
                        // The devices sit two levels down under Result.returnList. If either level
                        // is missing or blank, isSuccess stays true while resultObj stays null, so
                        // callers can get success with no collection.
                        if (resultJObject["Result"] != null && !string.IsNullOrWhiteSpace(resultJObject["Result"].ToString()) && 
                            resultJObject["Result"]["returnList"] != null && 
                            !string.IsNullOrWhiteSpace(resultJObject["Result"]["returnList"].ToString()))
                        {
                            resultObj = Newtonsoft.Json.JsonConvert.DeserializeObject<ObservableCollection<MerchantDeviceDto>>(resultJObject["Result"]["returnList"].ToString());
                        }
                    }
                    else
                    {
                        result = resultJObject["ReturnMessage"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
                // Only this method's exception path writes to the log, recording the full
                // exception text while the caller gets just ex.Message.
                Log4NetService.NotesToFile("获取设备列表异常：" + ex.ToString());
            }
            return new BusinessResult(isSuccess, result, resultObj);
        }
    }
}
