/*
 * Asks the back-office server which promotions apply to the current sale and returns them as
 * reason-type entries. GetSalePromotionList does the work: it sends the sale id, the amount, the
 * total quantity, the full detail list as JSON and a giveflag value, always with a loading prompt.
 * The two wrappers only fix giveflag and pick the loading text.
 */
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiPromBusiness : IApiPromBusiness
    {
        /// <summary>
        /// 获取促销
        /// </summary>
        public BusinessResult GetSalePromotionList(int giveflag, t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList, string loadingText = "")
        {
            bool result = false;
            string msg = "";
            List<t_bi_reason_typeDto> reasonTypeList = null;
            try
            {
                Dictionary<string, string> strParam = new Dictionary<string, string>();
                strParam.Add("saleid", masterDto.saleid);
                // Amount and quantity are turned into text with ToString, so their format follows
                // the current culture.
                strParam.Add("saleamt", masterDto.amt.ToString());
                // Quantity is the sum of qty over all detail lines, so lines of 2 and 3 send 5. A
                // null detailList throws here, and the catch returns the exception message.
                strParam.Add("saleqty", detailList.Sum(c => c.qty).ToString());
                strParam.Add("saleBillDetailList", Newtonsoft.Json.JsonConvert.SerializeObject(detailList));
                strParam.Add("giveflag", giveflag.ToString());//赠送还是促销1是赠送0是促销

                var url = BaseBusiness.Constants.SERVER_URL + "api/businessfunction/doptionPromProduct2019";

                var responStr = ClientSynBusiness.ZMHttpRequestLoading(url, strParam, loadingText, 10);

                if (!string.IsNullOrWhiteSpace(responStr))
                {
                    JObject obj = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(responStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(obj))
                    {
                        result = true;
                        if (obj["data"]["promlist"] != null && !string.IsNullOrWhiteSpace(obj["data"]["promlist"].ToString()))
                        {
                            reasonTypeList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<t_bi_reason_typeDto>>(obj["data"]["promlist"].ToString());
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
                msg = ex.Message;
                Log4NetService.NotesToFile(":" + ex.ToString());
            }
            // The list is null when the call fails or when promlist is absent or blank.
            return new BusinessResult(result, msg, (object)reasonTypeList);
        }

        /// <summary>
        /// 获取赠送
        /// </summary>
        public BusinessResult GetXtoXPromotionList(t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList)
        {
            // Sends giveflag 1 with the promo-loading text.
            return GetSalePromotionList(1, masterDto, detailList, LanguageService.getString("MzSalePaySuccessPage_Pay_PromoLoding"));
        }

        /// <summary>
        /// 获取满赠
        /// </summary>
        public BusinessResult GetFullToXPromotionList(t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList)
        {
            // Differs from GetXtoXPromotionList only in giveflag 2 and the loading text key.
            return GetSalePromotionList(2, masterDto, detailList, LanguageService.getString("MzSalePaySuccessPage_Pay_GetPromoLoding"));
        }
    }
}
