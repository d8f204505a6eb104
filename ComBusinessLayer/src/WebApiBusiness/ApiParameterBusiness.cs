/*
 * Pushes settings from the register to the server. SetParams serializes each settings group
 * present in an AllParamDto into its own JSON string field. SetProTypeDiscount serializes a list
 * of category rows into a single field. Both post through ClientSynBusiness.ZMHttpRequest and
 * count a reply accepted by isSuccess as success. On a rejected reply they return the server's
 * RetMsg, and when anything throws they log it and return the exception message. Neither keeps
 * state between calls or returns data.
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
    /// <summary>
    ///  参数设置业务实现
    /// </summary>
    public class ApiParameterBusiness : IApiParameterBusiness
    {
        #region 参数设置
        /// <summary>
        /// 参数设置
        /// </summary>
        /// <param name="allParamDto"></param>
        /// <returns></returns>
        public BusinessResult SetParams(AllParamDto allParamDto)
        {
            // Stays false unless the server accepts the request, so every early exit other than
            // the success return reports failure.
            bool blIsSucceed = false;
            string message = "";
            try
            {
                Dictionary<string, string> parameterdic = new Dictionary<string, string>();

                // Each group is added only when it is non-null, so a caller can save one group
                // without resending the others; an AllParamDto with only tableParam set posts a
                // single tableparam field.
                if (allParamDto.cashRegisterParam != null)
                {
                    parameterdic.Add("cashparam", JsonConvert.SerializeObject(allParamDto.cashRegisterParam));
                }
                if (allParamDto.systemParam != null)
                {
                    parameterdic.Add("sysparam", JsonConvert.SerializeObject(allParamDto.systemParam));
                }
                if (allParamDto.tableParam != null)
                {
                    parameterdic.Add("tableparam", JsonConvert.SerializeObject(allParamDto.tableParam));
                }
                if (allParamDto.orderDishesParam != null)
                {
                    parameterdic.Add("orderparam", JsonConvert.SerializeObject(allParamDto.orderDishesParam));
                }
                if (allParamDto.scanParamDto != null)
                {
                    parameterdic.Add("scanparam", JsonConvert.SerializeObject(allParamDto.scanParamDto));
                }
                if (allParamDto.scanParamDto != null)
                {
                    parameterdic.Add("scanping", JsonConvert.SerializeObject(allParamDto.scanParamDto));
                }
                if (allParamDto.scanParamDto != null)
                {
                    parameterdic.Add("printdish", JsonConvert.SerializeObject(allParamDto.scanParamDto));
                }
                if (allParamDto.scanParamDto != null)
                {
                    parameterdic.Add("printparam", JsonConvert.SerializeObject(allParamDto.scanParamDto));
                }

                // If every group is null the dictionary is empty and the request is still sent.
                string result = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/api/appSystemConfig/configOrderParam", parameterdic, 60);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(json))
                    {
                        blIsSucceed = true;
                        // Success returns immediately with an empty message.
                        return new BusinessResult(blIsSucceed, message);
                    }
                    else
                    {
                        // The server's RetMsg becomes the failure message shown to the caller.
                        message = json["RetMsg"].ToString();
                    }
                }
            }

            catch (Exception ex)
            {
                message = ex.Message;
                // The full exception goes to the log file, while the caller receives only its
                // Message.
                Log4NetService.NotesToFile("参数设置异常:" + ex.ToString());
            }
            // Reached after an empty reply, a rejected reply or an exception; blIsSucceed is still
            // false here.
            return new BusinessResult(blIsSucceed, message);
        }

        #endregion

        public BusinessResult SetProTypeDiscount(List<t_bi_typeDto> producttypelist)
        {
            bool blIsSucceed = false;
            string message = "";
            try
            {
                Dictionary<string, string> parameterdic = new Dictionary<string, string>();
                // The whole list is sent as one JSON array in paramlist, one element per category
                // row; an empty list posts an empty array.
                parameterdic.Add("paramlist", JsonConvert.SerializeObject(producttypelist));

                string result = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/api/appOrderManage/setProTypeDiscount", parameterdic, 60);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    // Success returns at once with an empty message and no data.
                    if (ClientSynBusiness.isSuccess(json))
                    {
                        blIsSucceed = true;
                        return new BusinessResult(blIsSucceed, message);
                    }
                    else
                    {
                        // A rejected reply returns the server's RetMsg with failure.
                        message = json["RetMsg"].ToString();
                    }
                }
            }

            catch (Exception ex)
            {
                message = ex.Message;
                // Exceptions are logged with their full text, and the caller gets only the
                // message.
                Log4NetService.NotesToFile("设置菜品类型折扣异常:" + ex.ToString());
            }
            return new BusinessResult(blIsSucceed, message);
        }
    }
}
