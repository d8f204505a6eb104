/*
 * Wraps four coupon server calls for the client: listing usable coupons a page at a time, sending
 * coupons to a member, verifying coupons against a sale, and reversing a verification. Each method
 * builds a string-to-string form dictionary and posts it through
 * ClientSynBusiness.ZMHttpRequestLoading to Constants.SERVER_URL plus an endpoint path. It then
 * parses the reply into a JObject with the shared serializer settings and judges it with
 * ClientSynBusiness.isSuccess. Every method catches all exceptions, logs them and returns a
 * BusinessResult instead of throwing. An empty or whitespace reply yields success false with empty
 * info.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.ClientModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// Holds no fields, so each call stands alone and the methods can be called in any order.
    /// </summary>
    public class ApiCouponBusiness : IApiCouponBusiness
    {
        /// <summary>
        /// The result's data is an object array ordered numPages, count, data, and callers must
        /// read it by position. Each element keeps its default (0, 0, null) when the server omits
        /// or blanks that field. For example, a reply with Page 3, Count 25 and an empty Value
        /// gives {3, 25, null}.
        /// </summary>
        public BusinessResult GetFavList(int pagesize, int page)
        {
            bool success = false;
            string info = "";
            int count = 0;
            int numPages = 0;
            ObservableCollection<t_favourable_infoDto> data = null;
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pagesize", pagesize.ToString());
                parameters.Add("page", page.ToString());
                // These two fixed fields are sent with this request only; the other three calls
                // send no such fields.
                parameters.Add("sms_password", "<SMS_PASSWORD>");
                parameters.Add("signature", "<SIGNATURE>");
                string retResult = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + Constants.GET_FAV_USEABLE_URL, parameters, "POST", 10);
                if (!string.IsNullOrWhiteSpace(retResult))
                {
                    JObject returnJO = (JObject)JsonConvert.DeserializeObject(retResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(returnJO))
                    {
                        // success is set before BusinessValue is read. An exception while parsing
                        // Value, Page or Count therefore returns success true with the exception
                        // text in info.
                        success = true;
                        if (returnJO["BusinessValue"] != null && !string.IsNullOrWhiteSpace(returnJO["BusinessValue"].ToString()))
                        {
                            if (returnJO["BusinessValue"]["Value"] != null && !string.IsNullOrWhiteSpace(returnJO["BusinessValue"]["Value"].ToString()))
                            {
                                data = JsonConvert.DeserializeObject<ObservableCollection<t_favourable_infoDto>>(returnJO["BusinessValue"]["Value"].ToString());
                            }
                            if (returnJO["BusinessValue"]["Page"] != null && !string.IsNullOrWhiteSpace(returnJO["BusinessValue"]["Page"].ToString()))
                            {
                                // Convert.ToInt32 throws on a non-numeric Page, and that exception
                                // lands in the catch below.
                                numPages = Convert.ToInt32(returnJO["BusinessValue"]["Page"]);
                            }
                            if (returnJO["BusinessValue"]["Count"] != null && !string.IsNullOrWhiteSpace(returnJO["BusinessValue"]["Count"].ToString()))
                            {
                                count = Convert.ToInt32(returnJO["BusinessValue"]["Count"]);
                            }
                        }
                    }
                    else
                    {
                        // A failed reply without an Info field throws here, and the catch below
                        // puts that exception's message into info instead.
                        info = returnJO["Info"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                info = ex.Message;
                // The full exception text, including the stack trace, goes to the log file, while
                // only the short message reaches the caller through info.
                Log4NetService.NotesToFile("接口异常：" + ex.ToString());
            }
            return new BusinessResult(success, info, new object[] { numPages, count, data });
        }

        /// <summary>
        /// Sends the member's vipid and the whole coupon list serialized as one JSON string. Only
        /// success and the server's Info come back, with no data array. A null member throws before
        /// any request is made and is reported through the catch.
        /// </summary>
        public BusinessResult MemberSendFav(t_vip_infoDto member, List<t_favourable_infoDto> list)
        {
            bool success = false;
            string info = "";
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("vipid", member.vipid);
                parameters.Add("favlist", JsonConvert.SerializeObject(list));
                string retResult = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + Constants.SEND_FAV_URL, parameters, "POST", 10);
                if (!string.IsNullOrWhiteSpace(retResult))
                {
                    JObject returnJO = (JObject)JsonConvert.DeserializeObject(retResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(returnJO))
                    {
                        success = true;
                    }
                    else
                    {
                        info = returnJO["Info"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                info = ex.Message;
                Log4NetService.NotesToFile("接口异常：" + ex.ToString());
            }
            return new BusinessResult(success, info);
        }

        /// <summary>
        /// 核销
        /// </summary>
        public BusinessResult Verify(string vipid, t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList, VipFavourableDto favList)
        {
            bool success = false;
            string info = "";
            int count = 0;
            int numPages = 0;
           ObservableCollection<VipFavourableDto> list = null;
            try
            {
                // Master, detail and the single VipFavourableDto are each serialized into their
                // own JSON string. The server therefore receives four flat form values rather than
                // one nested body.
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("vipid", vipid);
                parameters.Add("master", JsonConvert.SerializeObject(masterDto));
                parameters.Add("detail", JsonConvert.SerializeObject(detailList));
                parameters.Add("paylist", JsonConvert.SerializeObject(favList));
                string retResult = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + Constants.VERIFY_URL, parameters, "POST", 10);
                if (!string.IsNullOrWhiteSpace(retResult))
                {
                    JObject returnJO = (JObject)JsonConvert.DeserializeObject(retResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(returnJO))
                    {
                        success = true;
                        // The same three-level guard as GetFavList: BusinessValue, then each of
                        // Value, Page and Count, is checked for null and blank text before it is
                        // used.
                        if (returnJO["BusinessValue"] != null && !string.IsNullOrWhiteSpace(returnJO["BusinessValue"].ToString()))
                        {
                            if (returnJO["BusinessValue"]["Value"] != null && !string.IsNullOrWhiteSpace(returnJO["BusinessValue"]["Value"].ToString()))
                            {
                                // The reply's Value is read as a collection of VipFavourableDto,
                                // although a single VipFavourableDto was sent as paylist.
                                list = JsonConvert.DeserializeObject<ObservableCollection<VipFavourableDto>>(returnJO["BusinessValue"]["Value"].ToString());
                            } 
                            if (returnJO["BusinessValue"]["Page"] != null && !string.IsNullOrWhiteSpace(returnJO["BusinessValue"]["Page"].ToString()))
                            {
                                numPages = Convert.ToInt32(returnJO["BusinessValue"]["Page"]);
                            }
                            if (returnJO["BusinessValue"]["Count"] != null && !string.IsNullOrWhiteSpace(returnJO["BusinessValue"]["Count"].ToString()))
                            {
                                count = Convert.ToInt32(returnJO["BusinessValue"]["Count"]);
                            }
                        }
                    }
                    else
                    {
                        info = returnJO["Info"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                info = ex.Message;
                Log4NetService.NotesToFile("接口异常：" + ex.ToString());
            }
            // Uses the same positional layout as GetFavList: numPages, then count, then the list.
            // With a bare success reply it returns {0, 0, null}.
            return new BusinessResult(success, info, new object[] { numPages, count, list });
        }


        /// <summary>
        /// Reverses a verification identified by vipid and billno. Like MemberSendFav, it returns
        /// only success and info, with no data array.
        /// </summary>
        public BusinessResult UnVerify(string vipid, string billno)
        {
            bool success = false;
            string info = "";
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("vipid", vipid);
                parameters.Add("billno", billno);

                string retResult = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + Constants.UNVERIFY_URL, parameters, "POST", 10);
                if (!string.IsNullOrWhiteSpace(retResult))
                {
                    JObject returnJO = (JObject)JsonConvert.DeserializeObject(retResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(returnJO))
                    {
                        success = true;
                    }
                    else
                    {
                        // As in the other methods, a failure reply without Info throws, and the
                        // catch turns that into the returned message.
                        info = returnJO["Info"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                info = ex.Message;
                Log4NetService.NotesToFile("接口异常：" + ex.ToString());
            }
            return new BusinessResult(success, info);
        }

    }
}
