/*
 * Sends settings changes to the back office through the ApiSetsAct endpoint. SetParams posts up to
 * four settings groups, and SetProTypeDiscount posts a list of product categories with their
 * discount rates. Both serialize their input into JSON form fields, send them with
 * ClientSynBusiness.ZMHttpRequest and turn the reply into a BusinessResult with a success flag and
 * message but no payload. Exceptions are caught, logged and returned as the message, and no state
 * is kept between calls.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Models.SetModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiParameterBusiness : IApiParameterBusiness
    {

        #region 设置参数

        /// <summary>
        /// 入口
        /// </summary>
        /// <param name="allParamDto"></param>
        /// <returns></returns>
        public BusinessResult SetParams(AllParamDto allParamDto)
        {
            bool issuccess = false;
            string msg = "";
            try
            {
                Dictionary<string, string> dics = new Dictionary<string, string>();
                // Each settings group is added only when it is set, so a null group is left out of
                // the request. params1 to params4 carry the cash register, system, table and
                // dish-ordering groups, in that order. If all four are null, an empty field set is
                // still posted.
                if (allParamDto.cashRegisterParam != null)
                {
                    dics.Add(ApiUrlConstant.NameField.params1,JsonConvert.SerializeObject(allParamDto.cashRegisterParam));
                }
                if (allParamDto.systemParam != null)
                {
                    dics.Add(ApiUrlConstant.NameField.params2, JsonConvert.SerializeObject(allParamDto.systemParam));
                }
                if (allParamDto.tableParam != null)
                {
                    dics.Add(ApiUrlConstant.NameField.params3, JsonConvert.SerializeObject(allParamDto.tableParam));
                }
                if (allParamDto.orderDishesParam != null)
                {
                    dics.Add(ApiUrlConstant.NameField.params4, JsonConvert.SerializeObject(allParamDto.orderDishesParam));
                }
                // Both methods in this class post to the same ApiSetsAct endpoint without an
                // action name; the two requests differ only in which fields they carry.
                string strData = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + ApiUrlConstant.APIEnum.ApiSetsAct.ToString(), dics, 60);
                if (!string.IsNullOrWhiteSpace(strData))
                {
                    JObject jObject = (JObject)JsonConvert.DeserializeObject(strData, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jObject))
                    {
                        issuccess = true;
                        // On success the method returns at once with an empty message.
                        return new BusinessResult(issuccess, msg);
                    }
                    else
                    {
                        msg = jObject[ApiUrlConstant.ResultJsonData.MSG].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("设置参数模块出现异常："+ex.ToString());
            }
            // Reached on a blank reply (failure with an empty message), a server failure (MSG
            // text) or an exception (its message).
            return new BusinessResult(issuccess, msg);
        }

        #endregion

        #region 商品类别品牌折扣率设置
        /// <summary>
        /// 入口
        /// </summary>
        /// <param name="producttypelist"></param>
        /// <returns></returns>
        public BusinessResult SetProTypeDiscount(List<t_bi_typeDto> producttypelist)
        {
            bool issuccess = false;
            string msg = "";
            try
            {
                Dictionary<string, string> dics = new Dictionary<string, string>();
                // The whole list goes into one data field as a JSON array. An empty list is sent
                // as [] and a null list as null; neither case is checked here.
                dics.Add(ApiUrlConstant.NameField.data, JsonConvert.SerializeObject(producttypelist));
                string strData = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + ApiUrlConstant.APIEnum.ApiSetsAct.ToString(), dics, 60);
                if (!string.IsNullOrWhiteSpace(strData))
                {
                    JObject jObject = (JObject)JsonConvert.DeserializeObject(strData, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jObject))
                    {
                        issuccess = true;
                        return new BusinessResult(issuccess, msg);
                    }
                    else
                    {
                        msg = jObject[ApiUrlConstant.ResultJsonData.MSG].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("设置类别品牌折扣模块出现异常：" + ex.ToString());
            }
            return new BusinessResult(issuccess, msg);
        }

        #endregion

    }
}
