/*
 * Asks the server for the promotion items that a sale qualifies for. GetSalePromotionList sends
 * the sale id, the amount, the total quantity, the detail rows and a giveflag, and the two
 * wrappers call it with a fixed flag and a loading text. The reply is checked like the other API
 * calls, and its root node is parsed into a t_bi_reason_typeDto list returned inside a
 * BusinessResult. Exceptions are logged and become the message.
 */
using ComBusinessLayer.IWebApiBusiness;
using Models;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using static ClientSynBusiness;
using static ComBusinessLayer.BaseBusiness.Constants;

namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiPromBusiness : IApiPromBusiness
    {
        /// <summary>
        /// 获取促销赠品列表
        /// </summary>
        /// <param name="masterDto"></param>
        /// <param name="giveflag">0 1xx促销;1  x送x;2 满优惠 </param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public BusinessResult GetSalePromotionList(int giveflag, t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList, string loadingText = "")
        {
            bool isSuccess = false;
            string msg = "";
            List<t_bi_reason_typeDto> frreList = null;//赠品列表
            try
            {
                Dictionary<string, string> paramater = new Dictionary<string, string>();

                paramater.Add(nameof(t_sale_master_tmpDto.saleid), masterDto.saleid);
                paramater.Add(nameof(t_sale_master_tmpDto.amt), masterDto.amt.ToString());
                // The quantity is summed over all detail rows; for example, rows with qty 2 and 3
                // send "5". A null detailList or masterDto throws here, and the catch turns that
                // into msg.
                paramater.Add(nameof(t_sale_detail_tmpDto.qty), detailList.Sum(c => c.qty).ToString());
                // The detail rows go as one JSON array under the key productid, taken by nameof
                // from t_gift_inventoryDto.
                paramater.Add(nameof(t_gift_inventoryDto.productid), JsonConvert.SerializeObject(detailList));
                paramater.Add("giveflag", giveflag.ToString());//0 1xx促销;1赠完满赠,2 满优惠 

                // This method always uses the loading helper; loadingText defaults to empty when
                // the method is called directly rather than through a wrapper.
                string strResult = ZMHttpRequestLoading(SERVER_URL + PATH_GET_SALEPROMOTION, paramater, loadingText);
                if (!string.IsNullOrWhiteSpace(strResult))
                {
                    var serverInfo = (JObject)JsonConvert.DeserializeObject(strResult, JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(serverInfo))
                    {
                        isSuccess = true;
                        // The list is parsed only when the root node exists and is non-blank;
                        // otherwise frreList stays null even though isSuccess is already true.
                        if (serverInfo[JSON_KEY_RESULT][JSON_KEY_RESULT_ROOT] != null && !string.IsNullOrWhiteSpace(serverInfo[JSON_KEY_RESULT][JSON_KEY_RESULT_ROOT].ToString()))
                        {
                            frreList = JsonConvert.DeserializeObject<List<t_bi_reason_typeDto>>(serverInfo[JSON_KEY_RESULT][JSON_KEY_RESULT_ROOT].ToString());
                        }
                    }
                    else
                    {
                        msg = serverInfo[JSON_KEY_MSG].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("1xx促销=" + ex.ToString());
            }

            return new BusinessResult(isSuccess, msg, frreList);
        }

        /// <summary>
        /// 1xx促销
        /// </summary>
        /// <param name="masterDto"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public BusinessResult GetXtoXPromotionList(t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList)
        {
            // Fixes giveflag to 1 and supplies its own loading text; the sale data is passed
            // through unchanged.
            return GetSalePromotionList(1, masterDto, detailList, "加载1xx促销");
        }

        /// <summary>
        /// 满赠
        /// </summary>
        /// <param name="masterDto"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public BusinessResult GetFullToXPromotionList(t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList)
        {
            // Fixes giveflag to 2 with the loading text for full-amount offers, using the same
            // request path as the flag-1 call.
            return GetSalePromotionList(2, masterDto, detailList, "加载满优惠");
        }
    }
}
