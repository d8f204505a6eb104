/*
 * Fetches the logged-in merchant's device list from the server's GetMachineList endpoint and
 * returns it in a BusinessResult. The request sends the login id and a server time number. A
 * success reply has its nested Data.Data array deserialized, while a failure reply or an exception
 * supplies message text instead.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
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
            // Holds the server's Content text or the exception message, and stays empty on
            // success.
            string appPrice = "";
            ObservableCollection<MerchantDeviceDto> result = null;
            try
            {
                var paramDic = new Dictionary<string, string>
                {
                    {nameof(MerchantDeviceDto.MerId),ClientSynBusiness.Instance.APP_LOGIN_INFO?.Id},
                    {nameof(BusinParam.TimeSpanNum),$"{CacheHelper.SevDateNumForce()}"}
                };
                string jsonStr = ClientSynBusiness.ZMHttpRequest($"{Constants.SERVER_URL}appinternet/GetMachineList", paramDic, 0);

                if (!string.IsNullOrWhiteSpace(jsonStr))
                {
                    var jb = (JObject)JsonConvert.DeserializeObject(jsonStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jb))
                    {
                        isSuccess = true;
                        // A success reply with missing or blank Data.Data leaves result null, so
                        // callers can get a null list alongside isSuccess true.
                        if (jb["Data"] != null && !string.IsNullOrWhiteSpace(jb["Data"].ToString()) && jb["Data"]["Data"] != null && !string.IsNullOrWhiteSpace(jb["Data"]["Data"].ToString()))
                        {
                            result = JsonConvert.DeserializeObject<ObservableCollection<MerchantDeviceDto>>(jb["Data"]["Data"].ToString());
                        }
                    }
                    else
                    {
                        appPrice = jb["Content"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and its message returned rather than rethrown.
                appPrice = ex.Message;
                Log4NetService.NotesToFile("GetMachineList: " + ex.ToString());
            }
            return new BusinessResult(isSuccess, appPrice, result);
        }
    }
}
