/*
 * Wraps three head-office stock-alert calls (list, delete, save/update) as BusinessResult values
 * for the checkout client. Each method follows the same path: build a string dictionary of form
 * fields, pick the plain or loading-indicator request by isShowLoading, parse the JSON reply, and
 * let ClientSynBusiness.isSuccess decide the outcome. Any exception is caught, logged and turned
 * into a failed result with the exception message. The only shared state is the ProductBusiness
 * instance, which updateWarnPro uses to fill in product and variant names before sending.
 */
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiProductWarnBusiness : IWebApiBusiness.IApiProductWarnBusiness
    {
        /// <summary>
        /// Local product lookup used only by updateWarnPro to resolve product and variant names; it
        /// is created with this instance and shared by all its calls.
        /// </summary>
        IBaseBusiness.IProductBusiness ProductBusiness = new BaseBusiness.ProductBusiness();
        /// <summary>
        /// 查询商品预警
        /// </summary>
        /// <param name="warnfindListParam">
        /// productid
        /// specid
        /// </param>
        /// <param name="isShowLoading"></param>
        /// <returns>
        /// 
        ///     [{
        ///        "id":"1",
        ///        "warnway":"1",
        ///        "qty":"5",
        ///        "is_notify_chain":"1",
        ///     }]
        /// </returns>
        public BusinessResult warnfindList(Models.ProductWarnModels.warnfindListDto warnfindListParam, bool isShowLoading = false)
        {
            // Defaults to failure with an empty message, so a blank reply gives a failed result
            // that carries no message and a null list.
            bool isSuccess = false;
            string msg = "";
            ObservableCollection<t_sale_detail_tmpDto> list = null;
            try
            {

                // Every filter and paging value is sent as a string field, taken as-is from the
                // parameter object.
                Dictionary<string, string> paramDic = new Dictionary<string, string>();
                paramDic.Add("productid", warnfindListParam.productid);
                paramDic.Add("specid", warnfindListParam.specid);
                paramDic.Add("is_page", warnfindListParam.is_page);
                paramDic.Add("page", warnfindListParam.page);
                paramDic.Add("pagesize", warnfindListParam.pagesize);
                string reqUrl = BaseBusiness.Constants.SERVER_URL + "api/productwarn/warnfindList";
                string json = "";

                // The two request helpers take the same URL and fields; only the choice of helper
                // follows isShowLoading.
                if (!isShowLoading)
                {
                    json = ClientSynBusiness.ZMHttpRequest(reqUrl, paramDic);
                }
                else
                {
                    json = ClientSynBusiness.ZMHttpRequestLoading(reqUrl, paramDic);
                }

                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jObject = (JObject)JsonConvert.DeserializeObject(json, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jObject))
                    {
                        isSuccess = true;
                        // Success alone does not guarantee rows: if content or content.list is
                        // missing or blank, the result is still a success but carries a null list.
                        if (jObject["content"] != null && !string.IsNullOrWhiteSpace(jObject["content"].ToString()) && jObject["content"]["list"] != null && !string.IsNullOrWhiteSpace(jObject["content"]["list"].ToString()))
                        {
                            // The rows are read as sale-detail records, so callers receive them in
                            // the same type as sale lines.
                            list = JsonConvert.DeserializeObject<ObservableCollection<t_sale_detail_tmpDto>>(jObject["content"]["list"].ToString());
                        }
                        if (list != null)
                        {
                            foreach (t_sale_detail_tmpDto item in list)
                            {
                                // Each returned row gets productwarnflag set to 1 on the client
                                // side. For example, two rows returned means both carry flag 1.
                                item.productwarnflag = 1;
                            }
                        }
                    }
                    else
                    {
                        // On a server-reported failure the reply's message becomes the result
                        // message and no list is returned.
                        msg = jObject["message"].ToString();
                    }
                }

            }
            catch (System.Exception ex)
            {
                // The exception message is returned to the caller, while the full exception text
                // goes to the log file.
                msg = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("【查询商品预警接口异常】：" + ex.ToString());
            }
            return new BusinessResult(isSuccess, msg, list);
        }

        /// <summary>
        /// 删除商品预警
        /// </summary>
        /// <param name="WarnProList"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult delWarnPro(List<t_productwarn_detail_tmpDto> WarnProList, bool isShowLoading = false)
        {
            bool isSuccess = false;
            string msg = "";
            try
            {

                Dictionary<string, string> paramDic = new Dictionary<string, string>();


                // The whole list goes as one JSON string under the single form field "list",
                // rather than as one field per alert.
                paramDic.Add("list", JsonConvert.SerializeObject(WarnProList));

                string reqUrl = BaseBusiness.Constants.SERVER_URL + "api/productwarn/delete";
                string json = "";

                if (!isShowLoading)
                {
                    json = ClientSynBusiness.ZMHttpRequest(reqUrl, paramDic);
                }
                else
                {
                    json = ClientSynBusiness.ZMHttpRequestLoading(reqUrl, paramDic);
                }

                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jObject = (JObject)JsonConvert.DeserializeObject(json, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jObject))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        // A blank reply skips this branch entirely, leaving a failure with an
                        // empty message.
                        msg = jObject["message"].ToString();
                    }
                }

            }
            catch (System.Exception ex)
            {
                msg = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("【删除商品预警接口异常】：" + ex.ToString());
            }
            return new BusinessResult(isSuccess, msg);
        }

        /// <summary>
        /// 设置/更新商品预警
        /// </summary>
        /// <param name="WarnProList"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult updateWarnPro(List<t_productwarn_detail_tmpDto> WarnProList, bool isShowLoading = false)
        {
            bool isSuccess = false;
            string msg = "";
            try
            {
                // Name filling runs only for a non-empty list; a null or empty list is still
                // serialized and sent below.
                if (WarnProList != null && WarnProList.Count() > 0)
                {
                    // Product names are fetched in one batch by product id, while variant lists
                    // are fetched once per alert inside the loop.
                    var list_str = WarnProList.Select(i => i.productid);
                    List<t_bi_productDto> productList = ProductBusiness.QueryProductListByProductIds(list_str);

                    foreach (var item in WarnProList)
                    {
                        List<t_bi_product_specDto> productSpecList = ProductBusiness.QueryProductSpecList(item.productid);

                        // The first product with a matching id supplies the name; no match leaves
                        // name null. For example, an alert for product "A" takes the name of the
                        // first product "A" in the batch.
                        item.name = productList.Where(c => c.productid == item.productid).FirstOrDefault()?.name;
                        if (productSpecList != null)
                        {
                            // The variant name comes from the first variant of this product whose
                            // specid matches; no match or a null variant list leaves specname
                            // unset or null.
                            item.specname = productSpecList.Where(c => c.specid == item.specid).FirstOrDefault()?.specname;
                        }
                    }
                }
                
                Dictionary<string, string> paramDic = new Dictionary<string, string>();
                // Serialization happens after the loop, so the sent JSON carries the filled-in
                // name and specname values.
                paramDic.Add("list", JsonConvert.SerializeObject(WarnProList));

                string reqUrl = BaseBusiness.Constants.SERVER_URL + "api/productwarn/updateWarnPro";
                string json = "";

                if (!isShowLoading)
                {
                    json = ClientSynBusiness.ZMHttpRequest(reqUrl, paramDic);
                }
                else
                {
                    json = ClientSynBusiness.ZMHttpRequestLoading(reqUrl, paramDic);
                }

                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jObject = (JObject)JsonConvert.DeserializeObject(json, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jObject))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        msg = jObject["message"].ToString();
                    }
                }

            }
            catch (System.Exception ex)
            {
                msg = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("【设置/更新商品预警接口异常】：" + ex.ToString());
            }
            return new BusinessResult(isSuccess, msg);
        }
    }
}
