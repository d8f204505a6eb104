/*
 * Fetches the merchant's cash registers from the App/GetMachineList endpoint and returns them as
 * an ObservableCollection inside a BusinessResult, writing any exception to the log in full.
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
    //收银机列表
    public class ApiMachinelistBusiness : IApiMachinelistBusiness
    {
        public BusinessResult GetMachineList()
        {
            bool isOk = false;
            string msg = "";
            ObservableCollection<MerchantDeviceDto> machines = null;
            try
            {
                var postParam = new Dictionary<string, string>();
                // terms is sent empty, so no filter value is passed.
                postParam.Add("terms", "");

                var queryRes = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "App/GetMachineList", postParam);
                if (!string.IsNullOrWhiteSpace(queryRes))
                {
                    var Job = (JObject)JsonConvert.DeserializeObject(queryRes, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(Job))
                    {
                        // Here the list sits under result.datasource rather than a top-level
                        // datasource. If either is missing or blank, isOk stays true but the
                        // returned collection is null, so callers must check for null.
                        isOk = true;
                        if (Job["result"] != null && !string.IsNullOrWhiteSpace(Job["result"].ToString()) && Job["result"]["datasource"] != null && !string.IsNullOrWhiteSpace(Job["result"]["datasource"].ToString()))
                        {
                            machines = JsonConvert.DeserializeObject<ObservableCollection<MerchantDeviceDto>>(Job["result"]["datasource"].ToString());
                        }
                    }
                    else
                    {
                        msg = Job["resmsg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                // An exception yields isOk false with the exception message. The full text,
                // including the stack trace, goes only to the log.
                msg = e.Message;
                Log4NetService.NotesToFile("收银机列表已抛出异常：" + e.ToString());
            }
            return new BusinessResult(isOk, msg, machines);
        }
    }
}
