using Models.ClientModels;
using System;
using System.Collections.Generic;
using Models.DtoModels;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Linq;
using SeviceLayer;
using SeviceLayer.DbService;
using ComBusinessLayer.BaseBusiness.PromBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using Models;
using System.Security.Policy;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class TakeOutBusiness : ComBusinessLayer.IWebApiBusiness.ITakeOutBusiness
    {
        public string ElmTokenFlag = "";

        public string MeituanTokenFlag = "";

        public string JDDJTokenFlag = "";

        public string CallBackURL = Constants.SERVER_URL + "takeout/takeouthandle";

        private IParamBusiness paramBiz = new ParamBusiness();
        private IProductBusiness productBiz = new ProductBusiness();
        private IPayBusiness payBiz = new PayBusiness();
        private ISaleMasterBusiness saleMasterBiz = new SaleMasterBusiness();
        private IProductWarnBusiness productWarnBiz = new ProductWarnBusiness();
        private ComBusinessLayer.IWebApiBusiness.IApiProductWarnBusiness apiProductWarnBiz = new ComBusinessLayer.WebApiBusiness.ApiProductWarnBusiness();
        private IPrintService prnSvc = new PrintService();
        private IPrnModelBusiness prnModelBusiness = new PrnModelBusiness();

        private List<t_takeout_order_master_ModelDto> antoPrintOrderList = new List<t_takeout_order_master_ModelDto>();
        private List<t_takeout_order_master_ModelDto> handPrintOrderList = new List<t_takeout_order_master_ModelDto>();

        #region 外卖接口

        /// <summary>
        /// 外卖明细接口
        /// </summary>
        /// <param name="orderMaster">外卖订单</param>
        /// <returns>业务结果</returns> 
        public BusinessResult GetTakeOutOrderDetail(t_takeout_order_master_ModelDto orderMaster)
        {
            bool booSuccess = false;
            string message = "";
            List<t_takeout_order_detail_Model> detailList = null;

            try
            {
                Dictionary<string, object> dicBody = new Dictionary<string, object>
                {
                    { "takeout", orderMaster.takeout },
                    { "sid", GetSID() },
                    { "pwd", GetPWD() },
                    { "id", orderMaster.id },
                    { "orderid", orderMaster.orderid },
                    { "shopid", orderMaster.shopid }
                };

                string jsBody = JsonConvert.SerializeObject(dicBody);
                Dictionary<string, string> dicPara = new Dictionary<string, string>() { { "Fox", jsBody } };
                string[] Keys, Values;
                Keys = dicPara.Keys.ToArray();
                Values = dicPara.Values.ToArray();

                string uri = Constants.TakeOutURI + "api/order/orderdetail";

                Log4NetService.NotesToFile("外卖　请求：");
                string result = ComBusinessLayer.WebApiBusiness.HttpUtils.request(uri, Keys, Values, 100);
                Log4NetService.NotesToFile("外卖　返回：" + result);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    var json = (JObject)JsonConvert.DeserializeObject(result, WebApiBusiness.ClientSynBusiness.JsonSeriSetting);
                    if (WebApiBusiness.ClientSynBusiness.isSuccessOne(json))
                    {
                        booSuccess = true;

                        if (json["Data"] != null && !string.IsNullOrWhiteSpace(json["Data"].ToString()))
                        {
                            detailList = JsonConvert.DeserializeObject<List<t_takeout_order_detail_Model>>(json["Data"].ToString(), WebApiBusiness.ClientSynBusiness.JsonSeriSetting);
                        }
                    }
                    else
                    {
                        message = json["Message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + "异常：" + ex.ToString());
            }

            return new BusinessResult(booSuccess, message, detailList);
        }

        /// <summary>
        /// 外卖忽略接口
        /// </summary>
        /// <param name="orderMaster">外卖订单</param>
        /// <returns>业务结果</returns> 
        public BusinessResult IgnoreTakeOutOrder(t_takeout_order_master_ModelDto orderMaster)
        {
            bool booSuccess = false;
            string message = "";
            List<t_takeout_order_detail_Model> detailList = null;

            try
            {
                Dictionary<string, object> dicBody = new Dictionary<string, object>
                {
                    { "takeout", orderMaster.takeout },
                    { "sid", GetSID() },
                    { "pwd", GetPWD() },
                    { "id", orderMaster.id },
                    { "orderid", orderMaster.orderid },
                    { "shopid", orderMaster.shopid }
                };

                string jsBody = JsonConvert.SerializeObject(dicBody);
                Dictionary<string, string> dicPara = new Dictionary<string, string>() { { "Fox", jsBody } };
                string[] Keys, Values;
                Keys = dicPara.Keys.ToArray();
                Values = dicPara.Values.ToArray();

                string uri = Constants.TakeOutURI + "api/order/refuseorder";

                Log4NetService.NotesToFile("外卖　请求：");
                string result = ComBusinessLayer.WebApiBusiness.HttpUtils.request(uri, Keys, Values, 100);
                Log4NetService.NotesToFile("外卖　返回：" + result);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    var json = (JObject)JsonConvert.DeserializeObject(result, WebApiBusiness.ClientSynBusiness.JsonSeriSetting);
                    if (WebApiBusiness.ClientSynBusiness.isSuccessOne(json))
                    {
                        booSuccess = true;
                    }
                    else
                    {
                        message = json["Message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + "异常：" + ex.ToString());
            }

            return new BusinessResult(booSuccess, message, detailList);
        }

        /// <summary>
        /// 外卖自动接单
        /// </summary>
        /// <returns>业务结果</returns> 
        public BusinessResult AutomaticOrderTaking(t_takeout_order_master_ModelDto selectOrder)
        {
            var confirmResult = ConfirmOrder(selectOrder);

            if (confirmResult.Success)
            {
                if (selectOrder.paytype == 1)
                {
                    return new BusinessResult(true, "");
                }

                int billtype = 0;
                if (selectOrder.takeout == 1) // 饿了么接口
                {
                    billtype = (int)Models.Enums.BillTypeEnum.ELM;
                }
                else if (selectOrder.takeout == 2)
                {
                    billtype = (int)Models.Enums.BillTypeEnum.MeiTuan;
                }
                int bnum = getLocalBillCount(selectOrder.orderview, billtype);
                if (bnum > 0) //账单已存在
                {
                    Log4NetService.NotesToFile("外卖：" + selectOrder.orderview + "已下账,订单状态：" + selectOrder.orderstatusText + "，已接单成功！");
                    return new BusinessResult(true, "");
                }

                if (selectOrder.detail == null || selectOrder.detail.Count <= 0)
                {
                    Log4NetService.NotesToFile("外卖：" + selectOrder.orderview + "明细不存在！");
                    return new BusinessResult(false, "外卖：" + selectOrder.orderview + "明细不存在！");
                }
                else
                {
                    bool saveSuccess = SaveBill(selectOrder, null);
                    if (saveSuccess)
                    {
                        return new BusinessResult(true, "");
                    }
                    else
                    {
                        Log4NetService.NotesToFile("外卖写入账单失败：" + selectOrder.orderview);
                        return new BusinessResult(false, "外卖写入账单失败：" + selectOrder.orderview);
                    }
                }

            }
            else
            {
                Log4NetService.NotesToFile("外卖：" + confirmResult.Message);
                return new BusinessResult(false, confirmResult.Message);
            }
        }

        #endregion
    }
}
