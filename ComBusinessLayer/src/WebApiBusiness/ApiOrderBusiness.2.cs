/*
 * Wraps the back-office sale endpoints for listing orders, loading one order's dishes, reversing a
 * checkout, reading an order's log and checking a pre-checkout bill. Each method builds a string
 * dictionary of form fields, sends it through ClientSynBusiness, parses the JSON reply into a
 * JObject and turns the outcome into a BusinessResult holding a success flag, a message and an
 * optional payload. The first three methods call the ApiSaleAct endpoint with an action name,
 * catch every exception, log it and return its message. The last two call controller paths
 * directly, compare Code with "200" themselves and let exceptions reach the caller. No state is
 * kept between calls.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiOrderBusiness : IApiOrderBusiness
    {
        /// <summary>
        /// 获取订单列表（普通订单或者结账订单）
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetOrderList(QueryOrderParameter queryOrderParameter)
        {
            // These start values are what comes back when the reply is blank: failure with an
            // empty message, since nothing below changes them in that case.
            bool issuccess = false;
            string msg = "";
            ObservableCollection<t_sale_masterDto> olOrderList = null;//网络获取订单列表
            try
            {
                Dictionary<string, string> dics = new Dictionary<string, string>();
                dics.Add(ApiUrlConstant.NameField.billtype, queryOrderParameter.billtype);
                dics.Add(ApiUrlConstant.NameField.datetype, queryOrderParameter.datetype);
                dics.Add(ApiUrlConstant.NameField.pccond, queryOrderParameter.pccond);
                // Only the date part is sent in year/month/day form, so any time of day on
                // startdate or enddate is dropped.
                dics.Add(ApiUrlConstant.NameField.startdate, queryOrderParameter.startdate.ToString("yyyy/MM/dd"));
                dics.Add(ApiUrlConstant.NameField.enddate, queryOrderParameter.enddate.ToString("yyyy/MM/dd"));
                // Sort order and fetch mode are fixed here rather than taken from the parameter:
                // newest payment date first, and ALL for isget.
                dics.Add(ApiUrlConstant.NameField.orderby, ApiUrlConstant.OrderByTypeEnum.PAYDATE.ToString());
                dics.Add(ApiUrlConstant.NameField.ordertype, ApiUrlConstant.OrderTypeEnum.DESC.ToString());
                dics.Add(ApiUrlConstant.NameField.isget, ApiUrlConstant.IsGetEnum.ALL.ToString());
                dics.Add(ApiUrlConstant.NameField.currentpage, queryOrderParameter.currentpage+"");
                dics.Add(ApiUrlConstant.NameField.pagesize, queryOrderParameter.pagesize+"");
                dics.Add(ApiUrlConstant.NameField.vipcond, queryOrderParameter.vipcond );
                dics.Add(ApiUrlConstant.NameField.cashid, queryOrderParameter.cashid);//收银员工号
                dics.Add(ApiUrlConstant.NameField.billno, queryOrderParameter.billno );//订单号
                dics.Add(ApiUrlConstant.NameField.payid, queryOrderParameter.payid);//结账员工号
                dics.Add(ApiUrlConstant.NameField.opertype, queryOrderParameter.opertype );
                // The store filter always comes from CommBusiness.SID, so queryOrderParameter
                // cannot select a different store.
                dics.Add(ApiUrlConstant.NameField.sid, CommBusiness.SID.ToString()); //当前门店ID
                dics.Add(ApiUrlConstant.NameField.tabname, queryOrderParameter.tabname);
                // The ActNameEnum value picks the server action on the shared ApiSaleAct endpoint;
                // GetOrderDetail and ReverseOrder reach the same endpoint with other actions.
                string strData = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + ApiUrlConstant.APIEnum.ApiSaleAct.ToString(), dics, ApiUrlConstant.ActNameEnum.GetSaleMaster.ToString(), 10);
                if (!string.IsNullOrWhiteSpace(strData))
                {
                    JObject jObject = (JObject)JsonConvert.DeserializeObject(strData, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jObject))
                    {
                        // Success is set as soon as the server reports it, before Data is read, so
                        // a missing or blank Data still gives a successful result with a null
                        // list.
                        issuccess = true;
                        if (jObject[ApiUrlConstant.ResultJsonData.Data] != null && !string.IsNullOrWhiteSpace(jObject[ApiUrlConstant.ResultJsonData.Data].ToString()))
                        {
                            if (jObject[ApiUrlConstant.ResultJsonData.Data][ApiUrlConstant.ResultJsonData.List] != null && !string.IsNullOrWhiteSpace(jObject[ApiUrlConstant.ResultJsonData.Data][ApiUrlConstant.ResultJsonData.List].ToString()))
                            {
                                // The list is deserialized only when List is present and
                                // non-blank; otherwise the payload stays null rather than an empty
                                // collection.
                                olOrderList = JsonConvert.DeserializeObject<ObservableCollection<t_sale_masterDto>>(jObject[ApiUrlConstant.ResultJsonData.Data][ApiUrlConstant.ResultJsonData.List].ToString());
                            }
                            // Paging totals are written back into the caller's
                            // queryOrderParameter, not into the result, so the caller reads pages
                            // and total from the object it passed in. A missing or non-numeric
                            // Pages or Total throws here and lands in the catch, which leaves
                            // issuccess true and puts the exception text in msg.
                            queryOrderParameter.pages = int.Parse(jObject[ApiUrlConstant.ResultJsonData.Data][ApiUrlConstant.ResultJsonData.Pages].ToString());
                            queryOrderParameter.total =int.Parse(jObject[ApiUrlConstant.ResultJsonData.Data][ApiUrlConstant.ResultJsonData.Total].ToString());
                        }
                    }
                    else
                    {
                        // On a server-side failure the text comes from the reply's MSG field; if
                        // that field is absent, ToString throws and the catch supplies the
                        // exception text instead.
                        msg = jObject[ApiUrlConstant.ResultJsonData.MSG].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, whether from the request or from parsing, is logged with its full
                // trace and reported only through msg; it is not rethrown.
                msg = ex.Message;
                Log4NetService.NotesToFile("获取订单列表出现异常：" + ex.ToString());
            }
            return new BusinessResult(issuccess, msg, olOrderList);
        }

        /// <summary>
        /// 获取订单详细信息
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetOrderDetail(string saleid)
        {
            bool issuccess = false;
            string msg = "";
            OrderDetailDto orderDetailDto = null;//网络获取订单明细
            try
            {
                Dictionary<string, string> dics = new Dictionary<string, string>();
                dics.Add(ApiUrlConstant.NameField.saleid,saleid);
                string strData = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + ApiUrlConstant.APIEnum.ApiSaleAct.ToString(), dics, ApiUrlConstant.ActNameEnum.GetSaleDishes.ToString(), 10);
                if (!string.IsNullOrWhiteSpace(strData))
                {
                    JObject jObject = (JObject)JsonConvert.DeserializeObject(strData, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jObject))
                    {
                        issuccess = true;
                        // Here Data is itself the whole detail object, unlike GetOrderList where
                        // the rows sit under Data.List.
                        if (jObject[ApiUrlConstant.ResultJsonData.Data] !=null && !string.IsNullOrWhiteSpace( jObject[ApiUrlConstant.ResultJsonData.Data].ToString()))
                        {
                            // A blank Data leaves orderDetailDto null while issuccess stays true.
                            orderDetailDto = JsonConvert.DeserializeObject<OrderDetailDto>(jObject[ApiUrlConstant.ResultJsonData.Data].ToString());
                        }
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
                Log4NetService.NotesToFile("获取订单明细出现异常：" + ex.ToString());
            }
            return new BusinessResult(issuccess, msg, orderDetailDto);
        }

        /// <summary>
        /// 反结账
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public BusinessResult ReverseOrder(string saleid)
        {
            bool issuccess = false;
            string msg = "";
            OrderDetailDto orderDetailDto = null;//网络获取订单明细
            try
            {
                Dictionary<string, string> dics = new Dictionary<string, string>();
                dics.Add(ApiUrlConstant.NameField.saleid, saleid);
                // RecoverBusiness is the action that reverses the checkout; only the sale id is
                // sent.
                string strData = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + ApiUrlConstant.APIEnum.ApiSaleAct.ToString(), dics, ApiUrlConstant.ActNameEnum.RecoverBusiness.ToString(), 10);
                if (!string.IsNullOrWhiteSpace(strData))
                {
                    JObject jObject = (JObject)JsonConvert.DeserializeObject(strData, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jObject))
                    {
                        issuccess = true;                       
                        // On success the method returns at once with no payload; nothing else in
                        // the reply is read.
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
                Log4NetService.NotesToFile("获取反结账信息出现异常：" + ex.ToString());
            }
            return new BusinessResult(issuccess, msg, orderDetailDto);
        }

        /// <summary>
        /// 获取订单操作日志
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public BusinessResult GetOrderLogList(string saleid)
        {
            bool isSuccess = false;
            Dictionary<string, string> par = new Dictionary<string, string>();
            par.Add("saleid", saleid);

            // Unlike the methods above there is no try/catch, so a request or parse exception
            // reaches the caller. The reply also goes straight to the parser without a blank
            // check.
            JObject jObject = (JObject)JsonConvert.DeserializeObject(ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "SaleLogController/GetSaleLogData", par, 0), ClientSynBusiness.JsonSeriSetting);


            //返回数据

            if (jObject != null && jObject["Code"].ToString() == "200" && jObject["Data"] != null)
            {
                // Success requires Code to equal the text "200" and Data to be present; Data is
                // then read as a collection of log rows.
                isSuccess = true;
                ObservableCollection < t_order_logDto > logList = JsonConvert.DeserializeObject<ObservableCollection<t_order_logDto>>(jObject["Data"].ToString());
                return new BusinessResult(isSuccess, "", logList);
            }
            else if (jObject != null && jObject["Msg"] != null)
            {
                string msg = jObject["Msg"].ToString();
                return new BusinessResult(isSuccess, msg);
            }


            // Reached when jObject is null, or when it has neither a success code with Data nor a
            // Msg field; the parameterless BusinessResult is returned.
            return new BusinessResult();
        }

        /// <summary>
        /// 获取收入支出预结账单详情
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public BusinessResult GetPCReveCheckout(string saleid)
        {
            bool isSuccess = false;

            Dictionary<string, string> par = new Dictionary<string, string>();
            par.Add("saleid", saleid);

            // Same request shape and checks as GetOrderLogList, but against the GetPReveCheckout
            // path.
            JObject jObject = (JObject)JsonConvert.DeserializeObject(ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "SaleLogController/GetPReveCheckout", par, 0), ClientSynBusiness.JsonSeriSetting);

            if (jObject != null && jObject["Code"].ToString() == "200" && jObject["Data"] != null)
            {
                isSuccess = true;
                // Only the success flag is returned; Data is checked for presence but not passed
                // back.
                return new BusinessResult(isSuccess, "");
            }
            else if (jObject != null && jObject["Msg"]!=null)
            {
                string msg = jObject["Msg"].ToString();              
                return new BusinessResult(isSuccess, msg);
            }


            return new BusinessResult();
        }

    }
}
