/*
 * Asks the local host server for low-stock warning records and sends it updated or deleted ones,
 * turning its JSON replies into BusinessResult values. Each method puts the JSON of its argument
 * into a one-entry form dictionary, posts it through HostOwinSynBusiness to a path under
 * LocalHostServerURL, and reads the reply. An empty reply is a failure; otherwise the reply is
 * deserialized as a BusinessResult, and its Success and Message are copied onto a new result. Any
 * exception is logged through Log4NetService and returned as a failed result holding the exception
 * message, so these methods never throw to callers.
 */
using ComBusinessLayer.IClientWebApiBusiness;
using Models.DtoModels;
using Models.ProductWarnModels;
using Newtonsoft.Json;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ComBusinessLayer.ClientWebApiBusiness
{
    public class ProductWarnClientWebApiBusiness : IProductWarnClientWebApiBusiness
    {
        public BusinessResult GetProductWarnList(warnfindListDto warnfindListParam)
        {
            try
            {
                Dictionary<string, string> postDictionary = new Dictionary<string, string>();
                // The whole query object goes into the single form field "warnlistparam" as JSON,
                // so the host must read that key and parse it back.
                postDictionary.Add("warnlistparam", Newtonsoft.Json.JsonConvert.SerializeObject(warnfindListParam));
                string result = "";
                string url = HostBusiness.HostCommBusiness.LocalHostServerURL + "api/productwarn/GetProductWarnList";
                // The isloading flag only picks between the two request calls. Both get the same
                // URL, form data and final argument 10. The loading variant also takes a caption
                // string.
                if (warnfindListParam.isloading)
                {
                    result = HostOwinSynBusiness.OwinHttpRequestLoading(url, postDictionary,"正在加载数据列表",10);
                }
                else
                {
                    result = HostOwinSynBusiness.OwinHttpRequest(url, postDictionary, 10);
                }              
                // A null, empty or whitespace-only reply is treated as failure before parsing.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false,"本地获取预警商品信息返回值为空");
                }
                BusinessResult taskResult = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (taskResult.Success)
                {
                    ObservableCollection<t_sale_detail_tmpDto> b = null;
                    if(taskResult.Data!=null)
                    b = JsonConvert.DeserializeObject<ObservableCollection<t_sale_detail_tmpDto>>(JsonConvert.SerializeObject(taskResult.Data));
                    return new BusinessResult(true, "",b);
                }
                   
                else
                    return new BusinessResult(false, taskResult.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("获取预警商品信息方法异常：" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }
        public BusinessResult ReplaceProductWarnList(List<t_productwarn_detail_tmpDto> productwarnlist)
        {
            try
            {
                Dictionary<string, string> postDictionary = new Dictionary<string, string>();
                // JsonConvert serializes a null list as the text "null", so the host receives the
                // field even then.
                postDictionary.Add("productwarnlist", Newtonsoft.Json.JsonConvert.SerializeObject(productwarnlist));
                string result = "";
                result = HostOwinSynBusiness.OwinHttpRequest(HostBusiness.HostCommBusiness.LocalHostServerURL + "api/productwarn/ReplaceProductWarnList", postDictionary, 10);
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "更新预警商品信息接口返回值为空");
                }
                BusinessResult taskResult = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (taskResult.Success)
                {
                    // On success the host's Message and Data are dropped, and only the success
                    // flag reaches the caller.
                    return new BusinessResult(true, "");
                }
                else
                    return new BusinessResult(false, taskResult.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("更新预警商品信息方法出现异常：" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }
        public BusinessResult DeleteProductWarnList(List<t_productwarn_detail_tmpDto> productwarnlist)
        {
            try
            {
                Dictionary<string, string> postDictionary = new Dictionary<string, string>();
                // Same form key and encoding as the replace call; only the endpoint path differs.
                postDictionary.Add("productwarnlist", Newtonsoft.Json.JsonConvert.SerializeObject(productwarnlist));
                string result = "";
                result = HostOwinSynBusiness.OwinHttpRequest(HostBusiness.HostCommBusiness.LocalHostServerURL + "api/productwarn/DeleteProductWarnList", postDictionary, 10);
                if (string.IsNullOrWhiteSpace(result))
                {
                    return new BusinessResult(false, "返回值为空");
                }
                BusinessResult taskResult = JsonConvert.DeserializeObject<BusinessResult>(result);
                if (taskResult.Success)
                {
                    return new BusinessResult(true, "");
                }
                else
                    return new BusinessResult(false, taskResult.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("更新预警商品信息方法出现异常：" + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }
    }
}
