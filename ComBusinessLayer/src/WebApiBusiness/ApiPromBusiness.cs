/*
 * Fetches the promotion offers the head office allows for the current sale and returns them as
 * reason-type records in a BusinessResult. GetSalePromotionList does the work, sending the sale
 * id, amount, total quantity, the serialized sale lines and a promotion-kind flag, then reading
 * content.give_type_info from the reply. GetXtoXPromotionList and GetFullToXPromotionList only fix
 * that flag and the loading text.
 */
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiPromBusiness : IWebApiBusiness.IApiPromBusiness
    {
        /// <summary>
        /// 获取促销列表
        /// </summary>
        /// <param name="giveflag">促销类型 1-xtox 2-fulltox</param>
        /// <param name="masterDto"></param>
        /// <param name="detailList"></param>
        /// <param name="loadingText"></param>
        /// <returns></returns>
        public BusinessResult GetSalePromotionList(int giveflag, t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList, string loadingText = "")
        {
            // Defaults to failure with an empty message and a null list, which is what a blank
            // reply returns.
            bool isSuccess = false;
            string msg = "";
            List<t_bi_reason_typeDto> giveTypeInfo_list = null;
            try
            {
                Dictionary<string, string> paramDic = new Dictionary<string, string>();
                paramDic.Add("saleid", masterDto.saleid);
                paramDic.Add("amt", masterDto.amt.ToString());
                // The total quantity is the sum of qty over all sale lines. For example, lines
                // with qty 2 and 3 send "5"; an empty list sends "0".
                paramDic.Add("total_qty", detailList.Sum(c => c.qty).ToString());
                // Every sale line is sent as a JSON array, so the server receives the full line
                // data along with the totals.
                paramDic.Add("saleJson", JsonConvert.SerializeObject(detailList));
                paramDic.Add("giveflag", giveflag.ToString());
                string reqUrl = BaseBusiness.Constants.SERVER_URL + "api/promotion/queryPromotionList";
                // This call always shows the loading indicator with the given text, unlike the
                // stock-alert calls, which let the caller choose.
                string result = ClientSynBusiness.ZMHttpRequestLoading(reqUrl, paramDic, loadingText);

                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject jObject = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jObject))
                    {
                        isSuccess = true;
                        // A successful reply without a non-blank give_type_info still counts as a
                        // success but returns a null list.
                        if (jObject["content"] != null && jObject["content"]["give_type_info"] != null && !string.IsNullOrWhiteSpace(jObject["content"]["give_type_info"].ToString()))
                        {
                            giveTypeInfo_list = JsonConvert.DeserializeObject<List<t_bi_reason_typeDto>>(jObject["content"]["give_type_info"].ToString());
                        }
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
                SeviceLayer.Log4NetService.NotesToFile("【获取促销方案接口异常】：" + ex.ToString());
            }
            return new BusinessResult(isSuccess, msg, giveTypeInfo_list);
        }

        /// <summary>
        /// 获取xtox促销列表
        /// </summary>
        /// <param name="masterDto"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public BusinessResult GetXtoXPromotionList(t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList)
        {
            // Flag 1 selects the x-to-x promotion kind, as documented on the giveflag parameter.
            return GetSalePromotionList(1, masterDto, detailList, "加载促销方案中...");
        }

        /// <summary>
        /// 获取满x元促销列表
        /// </summary>
        /// <param name="masterDto"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public BusinessResult GetFullToXPromotionList(t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList)
        {
            // Flag 2 selects the full-amount kind, with its own loading text.
            return GetSalePromotionList(2, masterDto, detailList, "加载返券方案中...");
        }
    }
}
