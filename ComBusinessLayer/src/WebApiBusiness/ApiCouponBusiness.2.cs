/*
 * Each method builds a dictionary of form fields, POSTs it to a "Favourable/..." endpoint under
 * Constants.SERVER_URL through ClientSynBusiness.ZMHttpRequestLoading, parses the reply into a
 * JObject and turns it into a BusinessResult. Success is set only when ClientSynBusiness.isSuccess
 * accepts the reply. A rejected reply supplies its "Description" as the error text. Any exception
 * supplies its message as the error text and is written to the log. GetFavList alone reads shared
 * state, taking storeid and ptid from SystemRunPt.ptinfo. No method depends on another having run
 * first.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models;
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
    /// The class has no fields, so each call depends only on its arguments and the shared server
    /// settings it reads.
    /// </summary>
    public class ApiCouponBusiness: IApiCouponBusiness
    {
        /// <summary>
        /// 获取优惠方案列表(分页)
        /// </summary>
        /// <param name="pagesize">分页显示的记录数(默认10条记录)</param>
        /// <param name="page">当前显示第几页(默认显示第1页的信息)。</param>
        public BusinessResult GetFavList(int pagesize, int page)
        {
            // These starting values are what the caller gets when the reply is empty, rejected or
            // throws, so a failed call returns zero counts and a null list.
            bool isSuccess = false;
            string errorRes = "";
            int pagecount = 0;
            int recordcount = 0;
            ObservableCollection<t_favourable_infoDto> dataList = null;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("pagesize", pagesize.ToString());
                param.Add("page", page.ToString());
                // If SystemRunPt.ptinfo is null, this throws, and the catch below turns that into
                // the error text.
                param.Add("storeid", SystemRunPt.ptinfo.storeid);
                param.Add("ptid", SystemRunPt.ptinfo.ptid);
                string realRes = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "Favourable/GetFavList", param, "POST", 10);
                // An empty or whitespace reply leaves isSuccess false and errorRes empty, so the
                // caller sees a failure with no message.
                if (!string.IsNullOrWhiteSpace(realRes))
                {
                    // A reply that is a JSON array or a bare value fails this cast, and the catch
                    // block handles it.
                    JObject jsonObj = (JObject)JsonConvert.DeserializeObject(realRes, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonObj))
                    {
                        isSuccess = true;
                        // Every part of "Ext1" is optional: a successful reply without it still
                        // reports success, with a null list and zero counts.
                        if (jsonObj["Ext1"] != null && !string.IsNullOrWhiteSpace(jsonObj["Ext1"].ToString()))
                        {
                            if (jsonObj["Ext1"]["list"] != null && !string.IsNullOrWhiteSpace(jsonObj["Ext1"]["list"].ToString()))
                            {
                                // The list is turned back into text and parsed into the typed
                                // collection with default settings, not JsonSeriSetting.
                                dataList = JsonConvert.DeserializeObject<ObservableCollection<t_favourable_infoDto>>(jsonObj["Ext1"]["list"].ToString());
                            }
                            if (jsonObj["Ext1"]["pagecount"] != null && !string.IsNullOrWhiteSpace(jsonObj["Ext1"]["pagecount"].ToString()))
                            {
                                // The value passes through Convert.ToInt32, so non-numeric text
                                // throws and is handled by the catch block.
                                pagecount = Convert.ToInt32(jsonObj["Ext1"]["pagecount"]);
                            }
                            if (jsonObj["Ext1"]["recordcount"] != null && !string.IsNullOrWhiteSpace(jsonObj["Ext1"]["recordcount"].ToString()))
                            {
                                recordcount = Convert.ToInt32(jsonObj["Ext1"]["recordcount"]);
                            }
                        }
                    }
                    else
                    {
                        // If "Description" is missing, this throws a NullReferenceException, and
                        // its message becomes the error text.
                        errorRes = jsonObj["Description"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                errorRes = ex.Message;
                Log4NetService.NotesToFile("GetFavList: " + ex.ToString());
            }
            // BusinessResult is filled by position: flag, message, pagecount, recordcount, list.
            return new BusinessResult(isSuccess, errorRes, pagecount, recordcount, dataList);
        }

        /// <summary>
        /// 会员下发优惠方案
        /// </summary>
        public BusinessResult MemberSendFav(t_vip_infoDto member, List<t_favourable_infoDto> list)
        {
            bool isSuccess = false;
            string errorRes = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // A null member throws here, and the exception message is returned as the error.
                param.Add("vipid", member.vipid);
                // The scheme list travels as JSON text inside a single form field. A null list is
                // sent as the text "null".
                param.Add("favList", JsonConvert.SerializeObject(list));
                string realRes = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "Favourable/MemberSendFav", param, "POST", 10);
                if (!string.IsNullOrWhiteSpace(realRes))
                {
                    JObject jsonObj = (JObject)JsonConvert.DeserializeObject(realRes, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonObj))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        errorRes = jsonObj["Description"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                errorRes = ex.Message;
                Log4NetService.NotesToFile("MemberSendFav: " + ex.ToString());
            }
            return new BusinessResult(isSuccess, errorRes);
        }

        /// <summary>
        /// 优惠券核销
        /// </summary>
        public BusinessResult Verify(string vipid, t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList, VipFavourableDto favList)
        {
            bool isSuccess = false;
            string errorRes = "";
            // Both amounts are whole numbers. A server value of 12.5 becomes 12 and 13.5 becomes
            // 14, because Convert rounds halves to the nearest even number.
            int actvaluedis = 0;
            int exchangevalue = 0;
            ObservableCollection<VipFavourableDto> dataList = null;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("vipid", vipid);
                param.Add("saleMaster", JsonConvert.SerializeObject(masterDto));
                param.Add("saleDetailList", JsonConvert.SerializeObject(detailList));
                // The sale header, the detail lines and the coupon are each sent as separate JSON
                // text in their own form fields.
                param.Add("favInfo", JsonConvert.SerializeObject(favList));
                string realRes = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "Favourable/Verify", param, "POST", 10);
                if (!string.IsNullOrWhiteSpace(realRes))
                {
                    JObject jsonObj = (JObject)JsonConvert.DeserializeObject(realRes, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonObj))
                    {
                        isSuccess = true;
                        // Unlike GetFavList, this reply carries its payload under "Data", not
                        // "Ext1".
                        if (jsonObj["Data"] != null && !string.IsNullOrWhiteSpace(jsonObj["Data"].ToString()))
                        {
                            if (jsonObj["Data"]["list"] != null && !string.IsNullOrWhiteSpace(jsonObj["Data"]["list"].ToString()))
                            {
                                // The returned list holds VipFavourableDto entries, parsed with
                                // default settings like the scheme list in GetFavList.
                                dataList = JsonConvert.DeserializeObject<ObservableCollection<VipFavourableDto>>(jsonObj["Data"]["list"].ToString());
                            }
                            if (jsonObj["Data"]["ActValueDis"] != null && !string.IsNullOrWhiteSpace(jsonObj["Data"]["ActValueDis"].ToString()))
                            {
                                actvaluedis = Convert.ToInt32(jsonObj["Data"]["ActValueDis"]);
                            }
                            if (jsonObj["Data"]["ExchangeValue"] != null && !string.IsNullOrWhiteSpace(jsonObj["Data"]["ExchangeValue"].ToString()))
                            {
                                exchangevalue = Convert.ToInt32(jsonObj["Data"]["ExchangeValue"]);
                            }
                        }
                    }
                    else
                    {
                        errorRes = jsonObj["Description"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                errorRes = ex.Message;
                // Log entries from this method carry the prefix "VerifyOrUnVerify:", not
                // "Verify:".
                Log4NetService.NotesToFile("VerifyOrUnVerify: " + ex.ToString());
            }
            // actvaluedis and exchangevalue fill the two number slots that GetFavList uses for
            // pagecount and recordcount, so callers must read them by the meaning this method
            // gives them.
            return new BusinessResult(isSuccess, errorRes, actvaluedis, exchangevalue, dataList);
        }

        /// <summary>
        /// 优惠券取消核销
        /// </summary>
        public BusinessResult UnVerify(string vipid, string billno)
        {
            string errorRes = "";
            bool isSuccess = false;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("vipid", vipid);
                // Only the member and the bill number are sent: the server finds the redemption by
                // bill, with no sale details.
                param.Add("billno", billno);
                string realRes = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "Favourable/UnVerify", param, "POST", 10);
                if (!string.IsNullOrWhiteSpace(realRes))
                {
                    JObject jsonObj = (JObject)JsonConvert.DeserializeObject(realRes, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonObj))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        errorRes = jsonObj["Description"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                errorRes = ex.Message;
                Log4NetService.NotesToFile("UnVerify: " + ex.ToString());
            }
            // Only the success flag and the error text are returned. Nothing from the reply's
            // payload is passed back.
            return new BusinessResult(isSuccess, errorRes);
        }
    }
}
