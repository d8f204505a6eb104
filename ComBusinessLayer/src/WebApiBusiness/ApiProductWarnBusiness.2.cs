/*
 * Wraps three back-office warning endpoints: one fetches a paged low-stock warning list, one
 * deletes warning entries and one updates them. Each method builds a string dictionary of form
 * fields and posts it to a URL under the shared server address through ClientSynBusiness, either
 * plainly or with a loading prompt. The JSON reply is checked with isSuccess. Failures come back
 * as a BusinessResult carrying the server's message or the exception's message, never as a thrown
 * exception. Only the update path uses the product business field, to fill in names before
 * posting.
 */
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using GalaSoft.MvvmLight.Views;
using Models.DtoModels;
using Models.ProductWarnModels;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiProductWarnBusiness : IApiProductWarnBusiness
    {
        /// <summary>
        /// Local product lookup used only by updateWarnPro to resolve product names and spec names;
        /// each instance creates its own.
        /// </summary>
        IProductBusiness productBusiness = new BaseBusiness.ProductBusiness();


        /// <summary>
        /// Returns a BusinessResult whose data is the warning entries as t_sale_detail_tmpDto, or
        /// null when the call fails or the reply holds no warnlisttemp. With isShowLoading true the
        /// request goes through the loading variant with a localized uploading text.
        /// </summary>
        public BusinessResult warnfindList(warnfindListDto warnfindListParam, bool isShowLoading = false)
        {
            bool result = false;
            string msg = "";
            ObservableCollection<t_sale_detail_tmpDto> listDto = null;
            try
            {
                Dictionary<string, string> strParam = new Dictionary<string, string>();
                strParam.Add("productid", warnfindListParam.productid);
                strParam.Add("specid", warnfindListParam.specid);
                strParam.Add("is_page", warnfindListParam.is_page);
                strParam.Add("page", warnfindListParam.page);
                // All paging fields are passed as strings exactly as they are held in the
                // parameter; none is checked or defaulted here.
                strParam.Add("pagesize", warnfindListParam.pagesize);


                var url = BaseBusiness.Constants.SERVER_URL + "api/businessfunction/warnfindList";
                string responStr = "";
                if (!isShowLoading)
                { responStr = ClientSynBusiness.ZMHttpRequest(url, strParam, 10); }
                else
                { responStr = ClientSynBusiness.ZMHttpRequestLoading(url, strParam, LanguageService.getString("UploadSheet_UpLoading"), 10); }

                // An empty or whitespace reply skips parsing, so the result stays false with an
                // empty message.
                if (!string.IsNullOrWhiteSpace(responStr))
                {
                    JObject obj = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(responStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(obj))
                    {
                        result = true;
                        //data数据
                        if (obj["data"] != null && !String.IsNullOrWhiteSpace(obj["data"].ToString()))
                        {
                            // Indexing data as an object throws if data is a plain value, and the
                            // catch below then reports that exception's message.
                            if (obj["data"]["warnlisttemp"] != null && !String.IsNullOrWhiteSpace(obj["data"]["warnlisttemp"].ToString()))
                            {
                                listDto = Newtonsoft.Json.JsonConvert.DeserializeObject<ObservableCollection<t_sale_detail_tmpDto>>(obj["data"]["warnlisttemp"].ToString());
                            }
                        }
                        if (listDto != null)
                        {
                            foreach (t_sale_detail_tmpDto item in listDto)
                            {
                                // Every returned line is given productwarnflag 1; an absent list
                                // stays null and nothing is flagged.
                                item.productwarnflag = 1;
                            }
                        }
                    }
                    else
                    {
                        msg = obj["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure ends here, including a reply that has no message field: the short
                // message goes to the caller and the full exception text goes to the log file.
                msg = ex.Message;
                Log4NetService.NotesToFile(":" + ex.ToString());
            }
            return new BusinessResult(result, msg, (object)listDto);
        }

        /// <summary>
        /// Sends the whole list as one JSON string in the warndetail field; the result carries no
        /// data, only the success flag and the server message.
        /// </summary>
        public BusinessResult delWarnPro(List<t_productwarn_detail_tmpDto> WarnProList, bool isShowLoading = false)
        {
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> strParam = new Dictionary<string, string>();
                strParam.Add("warndetail", Newtonsoft.Json.JsonConvert.SerializeObject(WarnProList));

                var url = BaseBusiness.Constants.SERVER_URL + "api/businessfunction/delwarnpro";
                string responStr = "";
                if (!isShowLoading)
                { responStr = ClientSynBusiness.ZMHttpRequest(url, strParam, 10); }
                else
                { responStr = ClientSynBusiness.ZMHttpRequestLoading(url, strParam, LanguageService.getString("UploadSheet_UpLoading"), 10); }

                if (!string.IsNullOrWhiteSpace(responStr))
                {
                    JObject obj = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(responStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(obj))
                    {
                        result = true;
                    }
                    else
                    {
                        msg = obj["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile(":" + ex.ToString());
            }
            return new BusinessResult(result, msg);
        }

        public BusinessResult updateWarnPro(List<t_productwarn_detail_tmpDto> WarnProList, bool isShowLoading = false)
        {
            bool result = false;
            string msg = "";
            try
            {
                //查询名称

                if (WarnProList != null && WarnProList.Count() > 0)
                {
                    // ids is lazy, so it is enumerated inside QueryProductListByProductIds;
                    // entries with products A, A, B send A twice, because nothing removes
                    // duplicates.
                    IEnumerable<string> ids = WarnProList.Select(i => i.productid);

                    //商品列表
                    List<t_bi_productDto> productNameList = productBusiness.QueryProductListByProductIds(ids);
                    // The spec list is queried once per entry, so n entries make n spec lookups on
                    // top of the single product lookup.
                    foreach (var item in WarnProList)
                    {
                        //查询这个商品的商品规格列表列表
                        List<t_bi_product_specDto> productSpecList = productBusiness.QueryProductSpecList(item.productid);

                        // A product id with no match sets name to null and replaces whatever name
                        // the entry held; specname behaves the same when the spec list has no
                        // matching specid.
                        item.name = productNameList.Where(c => c.productid == item.productid).FirstOrDefault()?.name;

                        if (productSpecList != null)
                        {
                            item.specname = productSpecList.Where(c => c.specid == item.specid).FirstOrDefault()?.specname;
                        }
                    }

                }


                // The post happens even when the list is null or empty; a null list serializes as
                // the JSON text null.
                Dictionary<string, string> strParam = new Dictionary<string, string>();
                strParam.Add("productwarndetail", Newtonsoft.Json.JsonConvert.SerializeObject(WarnProList));



                var url = BaseBusiness.Constants.SERVER_URL + "api/businessfunction/updatewarnpro";
                string responStr = "";
                if (!isShowLoading)
                { responStr = ClientSynBusiness.ZMHttpRequest(url, strParam, 10); }
                else
                { responStr = ClientSynBusiness.ZMHttpRequestLoading(url, strParam, LanguageService.getString("UploadSheet_UpLoading"), 10); }

                if (!string.IsNullOrWhiteSpace(responStr))
                {
                    JObject obj = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(responStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(obj))
                    {
                        result = true;
                    }
                    else
                    {
                        msg = obj["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile(":" + ex.ToString());
            }
            return new BusinessResult(result, msg);
        }

    }
}
