/*
 * Wraps four coupon calls to the server behind one pattern: build a form dictionary whose keys and
 * values come from EncryptHelper.XORDecrypt, post it to Constants.SERVER_URL plus a per-call path
 * through ClientSynBusiness.ZMHttpRequestLoading, then parse the reply as a JObject.
 * ClientSynBusiness.isSuccess decides the flag; on success the nested payload is read, and on
 * failure a message field is copied out. Each method catches every exception, turns it into the
 * message and logs it with its own prefix, so callers always get a BusinessResult and never an
 * exception. No state is shared between calls, so they can be made in any order.
 */
using ClientApp.Common.Converter;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.ClientModels;
using Models.DtoModels;
using Models.DtoModels.WdtServer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Net.Http;
using System.Collections.ObjectModel;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// Holds no fields; every method builds its own request and result, so one instance can serve
    /// any number of calls.
    /// </summary>
    public class ApiCouponBusiness : IApiCouponBusiness
    {
        /// <summary>
        /// The paging arguments are only turned into strings for the form; their range is not
        /// checked here. Both numbers in the result stay 0 when the server omits them.
        /// </summary>
        public BusinessResult GetFavList(int pagesize, int page)
        {
            bool bL = false;
            string msg = "";
            int page_no = 0;
            int total = 0;
            ObservableCollection<t_favourable_infoDto> favlist = null;
            try {
                Dictionary<string, string> PostDataArrDict = new Dictionary<string, string>(); 
                PostDataArrDict.Add(EncryptHelper.XORDecrypt("psze"), pagesize.ToString());
                PostDataArrDict.Add(EncryptHelper.XORDecrypt("page"), page.ToString()); 
                // These two form fields get the same fixed decrypted value on every call, whatever
                // page is asked for.
                PostDataArrDict.Add(EncryptHelper.XORDecrypt("id"), EncryptHelper.XORDecrypt("41524")); 
                PostDataArrDict.Add(EncryptHelper.XORDecrypt("typ"), EncryptHelper.XORDecrypt("41524")); 
                var reqpath = Constants.SERVER_URL + EncryptHelper.XORDecrypt("iMXzwMeNkM6vwM/hgebg"); 
                // Returns the raw response text; any failure it throws is caught below.
                string responseString = ClientSynBusiness.ZMHttpRequestLoading(reqpath, PostDataArrDict, EncryptHelper.XORDecrypt("tcKkwLn4jMiDw8afccp0jY3sls20psW7vb3EwsrYp8aHfg=="), 10);
                // An empty or whitespace reply skips all parsing, so the result is false with an
                // empty message and nothing is logged.
                if (!string.IsNullOrWhiteSpace(responseString)) {
                    // The cast only accepts a JSON object at the top; an array or a bare value
                    // throws InvalidCastException and is reported through the catch.
                    JObject deserializeObject = (JObject)JsonConvert.DeserializeObject(responseString, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(deserializeObject)) {
                        bL = true;
                        // A JSON null token prints as an empty string, so the whitespace test also
                        // skips a payload that is explicitly null.
                        if (deserializeObject[EncryptHelper.XORDecrypt("cg==")] != null && !string.IsNullOrWhiteSpace(deserializeObject[EncryptHelper.XORDecrypt("cg==")].ToString())) {
                            if (deserializeObject[EncryptHelper.XORDecrypt("cg==")][EncryptHelper.XORDecrypt("bRp1ldU=")] != null && !string.IsNullOrWhiteSpace(deserializeObject[EncryptHelper.XORDecrypt("cg==")][EncryptHelper.XORDecrypt("bRp1ldU=")].ToString())) {
                                // The list is built from the token's JSON text with default
                                // settings, not with ClientSynBusiness.JsonSeriSetting.
                                favlist = JsonConvert.DeserializeObject<ObservableCollection<t_favourable_infoDto>>(deserializeObject[EncryptHelper.XORDecrypt("cg==")][EncryptHelper.XORDecrypt("bRp1ldU=")].ToString());
                            }
                            if (deserializeObject[EncryptHelper.XORDecrypt("cg==")][EncryptHelper.XORDecrypt("cQpvia4=")] != null && !string.IsNullOrWhiteSpace(deserializeObject[EncryptHelper.XORDecrypt("cg==")][EncryptHelper.XORDecrypt("cQpvia4=")].ToString())) {
                                // Convert.ToInt32 throws on a non-numeric token; that sends
                                // control to the catch, where bL has already been set to true.
                                page_no = Convert.ToInt32(deserializeObject[EncryptHelper.XORDecrypt("cg==")][EncryptHelper.XORDecrypt("cQpvia4=")]);
                            }
                            if (deserializeObject[EncryptHelper.XORDecrypt("cg==")][EncryptHelper.XORDecrypt("dR1xi7Pf")] != null && !string.IsNullOrWhiteSpace(deserializeObject[EncryptHelper.XORDecrypt("cg==")][EncryptHelper.XORDecrypt("dR1xi7Pf")].ToString())) {
                                total = Convert.ToInt32(deserializeObject[EncryptHelper.XORDecrypt("cg==")][EncryptHelper.XORDecrypt("dR1xi7Pf")]);
                            }
                        }
                    }
                    else
                    {
                        // Only the failure branch sets a message, so a successful result always
                        // carries an empty one.
                        msg = deserializeObject[EncryptHelper.XORDecrypt("ewRsuLrX")].ToString();
                    }

                }
            } catch (Exception e) {
                // The exception text goes to the caller while the full stack trace goes to the log
                // file.
                msg = e.Message; 
                bL = false;
                Log4NetService.NotesToFile(EncryptHelper.XORDecrypt("sIbcwY/QjMe7ycmFm/Q=") + e.ToString());
            }

            // The two numbers and the list are passed in this order; BusinessResult tells them
            // apart by position.
            return new BusinessResult(bL, msg, page_no, total, favlist);
        }

        /// <summary>
        /// Sends the member's vipid and the chosen coupons in one request; a null member throws on
        /// the property read and ends up in the catch.
        /// </summary>
        public BusinessResult MemberSendFav(t_vip_infoDto member, List<t_favourable_infoDto> list)
        {
            bool bL = false;
            string msg = "";
            try {
                Dictionary<string, string> PostDataArrDict = new Dictionary<string, string>(); 
                PostDataArrDict.Add(EncryptHelper.XORDecrypt("cQpy"), member.vipid);
                // The whole list goes out as one JSON string in a single form field; a null list
                // is sent as the JSON literal null.
                PostDataArrDict.Add(EncryptHelper.XORDecrypt("dhp5"), JsonConvert.SerializeObject(list)); 
                var reqpath = Constants.SERVER_URL + EncryptHelper.XORDecrypt("0/fIhta+l82f8cusnpo="); 
                string responseString = ClientSynBusiness.ZMHttpRequestLoading(reqpath, PostDataArrDict, EncryptHelper.XORDecrypt("tcKkwLn4jMiDw8afccp0jY3sls20psW7vb3EwsrYp8aZow=="), 10);
                if (!string.IsNullOrWhiteSpace(responseString)) {
                    JObject deserializeObject = (JObject)JsonConvert.DeserializeObject(responseString, ClientSynBusiness.JsonSeriSetting);
                    // Success carries no payload, so only the flag and message reach the caller.
                    if (ClientSynBusiness.isSuccess(deserializeObject)) {
                        bL = true;
                    }
                    else
                    {
                        msg = deserializeObject[EncryptHelper.XORDecrypt("ewRsuLrX")].ToString();
                    }

                }
            } catch (Exception e) {
                msg = e.Message;
                Log4NetService.NotesToFile(EncryptHelper.XORDecrypt("sIbcwY/QjMe7ycmHm+Q=") + e.ToString());
            }

            return new BusinessResult(bL, msg);
        }

        /// <summary>
        /// Posts the member id, the pending sale header and lines, and one VipFavourableDto, each
        /// as its own JSON string, to learn which discount applies.
        /// </summary>
        public BusinessResult Verify(string vipid, t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList, VipFavourableDto favList)
        {
            bool bL = false;
            string msg = "";
            int favType = 0;
            int discriminant = 0;
            ObservableCollection<VipFavourableDto> favdiscount = null; 
             
            try {
                Dictionary<string, string> PostDataArrDict = new Dictionary<string, string>(); 
                PostDataArrDict.Add(EncryptHelper.XORDecrypt("cQpv"), vipid);
                PostDataArrDict.Add(EncryptHelper.XORDecrypt("ei9wlKfS"), JsonConvert.SerializeObject(masterDto));
                PostDataArrDict.Add(EncryptHelper.XORDecrypt("ei9wlLc="), JsonConvert.SerializeObject(detailList));
                // Unlike MemberSendFav, this argument is serialized as one JSON object, not an
                // array.
                PostDataArrDict.Add(EncryptHelper.XORDecrypt("ewh/fsDghs6F44SGm8DD37yc"), JsonConvert.SerializeObject(favList)); 
                var reqpath = Constants.SERVER_URL + EncryptHelper.XORDecrypt("1Lz30dLzls2pwPzwlul2wpC24dW6we8="); 
                string responseString = ClientSynBusiness.ZMHttpRequestLoading(reqpath, PostDataArrDict, EncryptHelper.XORDecrypt("tcKkwLn4jMiDw8afccp0jY3sls20psW7vb3EwsrYp4SHfg=="), 10);
                if (!string.IsNullOrWhiteSpace(responseString)) {
                    JObject deserializeObject = (JObject)JsonConvert.DeserializeObject(responseString, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(deserializeObject)) {
                        bL = true;
                        if (deserializeObject[EncryptHelper.XORDecrypt("cg==")] != null && !string.IsNullOrWhiteSpace(deserializeObject[EncryptHelper.XORDecrypt("cg==")].ToString())) {
                            if (deserializeObject[EncryptHelper.XORDecrypt("cg==")][EncryptHelper.XORDecrypt("bRp1ldU=")] != null && !string.IsNullOrWhiteSpace(deserializeObject[EncryptHelper.XORDecrypt("cg==")][EncryptHelper.XORDecrypt("bRp1ldU=")].ToString())) {
                                // The reply list is read as VipFavourableDto items, even though
                                // the request sent a single one.
                                favdiscount = JsonConvert.DeserializeObject<ObservableCollection<VipFavourableDto>>(deserializeObject[EncryptHelper.XORDecrypt("cg==")][EncryptHelper.XORDecrypt("bRp1ldU=")].ToString());
                            }
                            if (deserializeObject[EncryptHelper.XORDecrypt("cg==")][EncryptHelper.XORDecrypt("cQpvia4=")] != null && !string.IsNullOrWhiteSpace(deserializeObject[EncryptHelper.XORDecrypt("cg==")][EncryptHelper.XORDecrypt("cQpvia4=")].ToString())) {
                                // These two numbers are read from the same nested keys that
                                // GetFavList reads into page_no and total, so changing one key
                                // affects both methods.
                                favType = Convert.ToInt32(deserializeObject[EncryptHelper.XORDecrypt("cg==")][EncryptHelper.XORDecrypt("cQpvia4=")]);
                            }
                            if (deserializeObject[EncryptHelper.XORDecrypt("cg==")][EncryptHelper.XORDecrypt("dR1xi7Pf")] != null && !string.IsNullOrWhiteSpace(deserializeObject[EncryptHelper.XORDecrypt("cg==")][EncryptHelper.XORDecrypt("dR1xi7Pf")].ToString())) {
                                discriminant = Convert.ToInt32(deserializeObject[EncryptHelper.XORDecrypt("cg==")][EncryptHelper.XORDecrypt("dR1xi7Pf")]);
                            }
                        }
                    }
                    else
                    {
                        msg = deserializeObject[EncryptHelper.XORDecrypt("ewRsuLrX")].ToString();
                    }

                }
            
            } catch (Exception e) {
                msg = e.Message;
                Log4NetService.NotesToFile(EncryptHelper.XORDecrypt("sIbcwY/QjMe7ycmFmPQ=") + e.ToString());
            }

            // favType and discriminant fill the same constructor slots as page_no and total in
            // GetFavList.
            return new BusinessResult(bL, msg, favType, discriminant, favdiscount);
        }

        /// <summary>
        /// Cancels the coupon use recorded for one bill; only the member id and bill number are
        /// sent.
        /// </summary>
        public BusinessResult UnVerify(string vipid, string billno)
        {
            bool bL = false;
            string msg = "";
            try {
                Dictionary<string, string> PostDataArrDict = new Dictionary<string, string>(); 
                PostDataArrDict.Add(EncryptHelper.XORDecrypt("cQpv"), vipid);
                // The bill number is sent as given; an empty or null value is not checked here.
                PostDataArrDict.Add(EncryptHelper.XORDecrypt("cl/r2czA"), billno); 
                var reqpath = Constants.SERVER_URL + EncryptHelper.XORDecrypt("17LY5c2Np9K13c/JnM+wocrjwrw="); 
                string responseString = ClientSynBusiness.ZMHttpRequestLoading(reqpath, PostDataArrDict, EncryptHelper.XORDecrypt("tcKkwLn4jMiDw8afccp0jY3sls20psW7vb3EwsrYp4iGZQ=="), 10);
                if (!string.IsNullOrWhiteSpace(responseString)) {
                    JObject deserializeObject = (JObject)JsonConvert.DeserializeObject(responseString, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(deserializeObject)) {
                        bL = true;
                    }
                    else
                    {
                        // If the failure reply lacks this field, the ToString call throws and the
                        // catch puts the exception text in the message instead.
                        msg = deserializeObject[EncryptHelper.XORDecrypt("ewRsuLrX")].ToString();
                    }
                }
            } catch (Exception e) {
                msg = e.Message;
                Log4NetService.NotesToFile(EncryptHelper.XORDecrypt("sIbcwY/QjMe7ycmFmfQ=") + e.ToString());
            }

            // A false result with an empty message means either an empty reply or no message field
            // was read.
            return new BusinessResult(bL, msg);
        }
    }
}
