/*
 * Sends deposit slips to the central server as form-field HTTP requests and copies each accepted
 * change into the local store through dal. NewDeposit builds an unsaved slip from a table and the
 * signed-in user. Add and Update post a slip and write it locally only after the server reports
 * success. RefundDeposit turns a slip into a negative-amount copy and posts it through Add, and
 * ReturnDepositBySalePayway builds such a slip from an order's payment line first. Every server
 * call catches exceptions and returns them as the message of a BusinessResult instead of throwing.
 */
using Models.DtoModels;
using Models.ReportModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// Holds no state of its own apart from dal, so one instance can serve any number of calls.
    /// </summary>
    public class ApiDepositBusiness : IWebApiBusiness.IApiDepositBusiness
    {
        /// <summary>
        /// Local store for deposit slips, created with each instance; it is written only after the
        /// server has accepted the same change.
        /// </summary>
        IBaseBusiness.IDepositBusiness dal = new BaseBusiness.DepositBusiness();

        /// <summary>
        /// 生成桌台未结押金单包
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public t_deposit_flowDto NewDeposit(tableMasterTmpDto table)
        {
            // Fills only the identity, table and operator fields; amounts, payment type and status
            // are left for the caller to set before calling Add. saleid stays null when the table
            // has no tmp record.
            t_deposit_flowDto dto = new t_deposit_flowDto
            {
                spid = BaseBusiness.CommBusiness.GetSPID(),
                sid = BaseBusiness.CommBusiness.GetSID(),
                billno = BaseBusiness.CommBusiness.systemParam.StoreInfo.code + BaseBusiness.CommBusiness.GetMachNo() + DateTime.Now.ToString("yyMMddHHmmssfff")
              + BaseBusiness.CommBusiness.GetRandomNumber().ToString(),
                saleid = table.tmp?.saleid,
                tableid = table.tableid,
                tablename = table.name,
                operid = BaseBusiness.CommBusiness.systemParam.SysUserModel.userid,
                opername = BaseBusiness.CommBusiness.systemParam.SysUserModel.name,
                machno = BaseBusiness.CommBusiness.GetMachNo()
            };
            return dto;
        }
        /// <summary>
        /// Posts the slip as JSON with its billno and print flag. A successful reply counts as
        /// success even without a returned bill number, but the local copy is saved only when
        /// data.billno is present.
        /// </summary>
        public BusinessResult Add(t_deposit_flowDto depositDto,bool printflag,string loadingText="")
        {
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("json", JsonConvert.SerializeObject(depositDto));
                dic.Add("billno", depositDto.billno);
                // The server receives the flag as the literal text "true" or "false".
                if (printflag)
                {
                    dic.Add("printflag", "true");
                }
                else
                {
                    dic.Add("printflag", "false");
                }
                string url = BaseBusiness.Constants.SERVER_URL + BaseBusiness.Constants.DepositAdd;
                // Callers such as RefundDeposit pass their own waiting text; an empty or blank
                // value falls back to the default add text.
                if (string.IsNullOrWhiteSpace(loadingText))
                {
                    loadingText = "新增结款单…";
                }
                // An empty or blank reply leaves result false and msg empty, so the caller gets a
                // failure with no message.
                string ret = ClientSynBusiness.ZMHttpRequestLoading(url, dic, loadingText, 10);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(ret, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(json))
                    {
                        result = true;
                        if (json["data"] != null &&
                            json["data"]["billno"] != null &&
                            !string.IsNullOrWhiteSpace(json["data"]["billno"].ToString()))
                        {
                            // The server's bill number goes into onlyid, while billno keeps the
                            // value built on the client; the local record is then keyed by both.
                            depositDto.onlyid = json["data"]["billno"].ToString();
                            dal.Add(depositDto, false);
                        }
                    }
                    else
                    {
                        msg = json["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from parsing the reply, becomes the returned
                // message and is also written to the log file with its stack trace.
                msg = ex.Message;
                Log4NetService.NotesToFile("应用层新增结款单出错：" + ex.ToString());
            }

            return new BusinessResult(result, msg);
        }
        /// <summary>
        /// Same request and reply pattern as Add, but the local record is updated whenever the
        /// server reports success, without reading anything back from the reply.
        /// </summary>
        public BusinessResult Update(t_deposit_flowDto depositDto)
        {
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("json", JsonConvert.SerializeObject(depositDto));
                dic.Add("billno", depositDto.billno);
                string url = BaseBusiness.Constants.SERVER_URL + BaseBusiness.Constants.DepositUpdate;
                string ret = ClientSynBusiness.ZMHttpRequestLoading(url, dic, "修改结款单…", 10);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(ret, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(json))
                    {
                        result = true;
                        dal.Update(depositDto, false);
                    }
                    else
                    {
                        msg = json["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("更新待打印桌台出错：" + ex.ToString());
            }

            return new BusinessResult(result, msg);
        }
        /// <summary>
        /// Returns one page of slips together with the server's page count and total item count;
        /// both counts stay 0 and the list stays null when the reply leaves those fields out.
        /// </summary>
        public BusinessResult GetDepositList(QueryCriteriaModel query, int pagesize, int page)
        {
            bool result = false;
            string msg = "";
            int page_count = 0;
            int total_items = 0;
            ObservableCollection<t_deposit_flowDto> list = null;
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("incode", query.InputCode);
                // Only the calendar day of each bound is kept: the start becomes midnight of its
                // day and the end becomes 23:59:59.997 of its day, so one date in both bounds
                // covers that whole day.
                dic.Add("starttime", query.StartTime.ToString("yyyy-MM-dd 00:00:00.000"));
                dic.Add("endtime", query.EndTime.ToString("yyyy-MM-dd 23:59:59.997"));
                dic.Add("opertype", query.OperType.ToString());
                // A status of 0 is sent as an empty string, which leaves status out of the server
                // filter.
                dic.Add("status", query.Status == 0 ? "" : query.Status.ToString());
                dic.Add("pagesize", pagesize.ToString());
                dic.Add("page", page.ToString());
                // spid is taken from the store's enterpriseid rather than from GetSPID, which
                // NewDeposit uses.
                dic.Add("spid", BaseBusiness.CommBusiness.systemParam.StoreInfo.enterpriseid);

                string url = BaseBusiness.Constants.SERVER_URL + BaseBusiness.Constants.DepositList;
                string ret = ClientSynBusiness.ZMHttpRequestLoading(url, dic, "查询结款单列表…", 10);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(ret, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(json))
                    {
                        result = true;
                        if (json["data"] != null &&
                            !string.IsNullOrWhiteSpace(json["data"].ToString()))
                        {
                            if (json["data"]["data"] != null &&
                            !string.IsNullOrWhiteSpace(json["data"]["data"].ToString()))
                            {
                                // Converted to an ObservableCollection so the result can be bound
                                // directly to a list control.
                                list = JsonConvert.DeserializeObject<ObservableCollection<t_deposit_flowDto>>(json["data"]["data"].ToString());
                            }
                            if (json["data"]["page_count"] != null &&
                            !string.IsNullOrWhiteSpace(json["data"]["page_count"].ToString()))
                            {
                                page_count = Convert.ToInt32(json["data"]["page_count"]);
                            }
                            if (json["data"]["total_items"] != null &&
                            !string.IsNullOrWhiteSpace(json["data"]["total_items"].ToString()))
                            {
                                total_items = Convert.ToInt32(json["data"]["total_items"]);
                            }
                        }
                    }
                    else
                    {
                        msg = json["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("应用层查询结款单列表出错：" + ex.ToString());
            }

            return new BusinessResult(result, msg, page_count, total_items, list);
        }

        /// <summary>
        /// Asks the server for every slip keyed to the order and hands back only one of them, not
        /// the list.
        /// </summary>
        public BusinessResult GetDepositListBySaleID(string saleid)
        {
            bool result = false;
            string msg = "";
            List<t_deposit_flowDto> list = null;
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("keyid", saleid);
                // The sptype value tells the shared endpoint that keyid holds a sale id and not a
                // bill number.
                dic.Add("sptype", "tablemaster");
                string url = BaseBusiness.Constants.SERVER_URL + BaseBusiness.Constants.DepositListBySaleIdOrBillno;
                string ret = ClientSynBusiness.ZMHttpRequestLoading(url, dic, "查询结款单列表…", 10);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(ret, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(json))
                    {
                        result = true;
                        if (json["data"] != null &&
                            !string.IsNullOrWhiteSpace(json["data"].ToString()))
                        {
                            if (json["data"]["data"] != null &&
                            !string.IsNullOrWhiteSpace(json["data"]["data"].ToString()))
                            {
                                list = JsonConvert.DeserializeObject<List<t_deposit_flowDto>>(json["data"]["data"].ToString());
                            }
                            if (json["data"]["page_count"] != null &&
                            !string.IsNullOrWhiteSpace(json["data"]["page_count"].ToString()))
                            {
                                int page_count = Convert.ToInt32(json["data"]["page_count"]);
                            }
                            if (json["data"]["total_items"] != null &&
                            !string.IsNullOrWhiteSpace(json["data"]["total_items"].ToString()))
                            {
                                int total_items = Convert.ToInt32(json["data"]["total_items"]);
                            }
                        }
                    }
                    else
                    {
                        msg = json["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("应用层按订单查询结款单出错：" + ex.ToString());
            }
            t_deposit_flowDto dto = null;
            // The first slip with status 1 is returned; when none matches, or the request failed,
            // the data is null even if result is true.
            if (list != null && list.Any(c => c.status == 1))
            {
                dto = list.FirstOrDefault(c => c.status == 1);
            }
            return new BusinessResult(result, msg, dto);
        }
        /// <summary>
        /// Posts a new slip that reverses refundamt of the given one. The original object is not
        /// changed, and the new slip keeps its billno, saleid, table and payment fields.
        /// </summary>
        public BusinessResult RefundDeposit(t_deposit_flowDto depositDto)
        {
            t_deposit_flowDto deposit = ObjectCopierExtensions.DeepClone(depositDto);
            deposit.payamt = depositDto.refundamt * -1;
            // Example: refundamt 30 and rate 0.333 give payamt -30 and rramt -9.99, rounded to two
            // places.
            deposit.rramt = Math.Round(deposit.payamt * depositDto.rate, 2);
            deposit.refundamt = 0;
            // onlyid is cleared so that Add can fill it with the bill number the server returns.
            deposit.onlyid = "";
            deposit.operid = BaseBusiness.CommBusiness.systemParam.SysUserModel.userid;
            deposit.opername = BaseBusiness.CommBusiness.systemParam.SysUserModel.name;
            deposit.machno = BaseBusiness.CommBusiness.GetMachNo();
            deposit.createtime = BaseBusiness.CommBusiness.GetDateTimeNow();
            deposit.updatetime = BaseBusiness.CommBusiness.GetDateTimeNow();
            // The refund goes out without printing and uses its own waiting text; success and the
            // local save follow the rules of Add.
            return Add(deposit, false, "退押金…");
        }

        /// <summary>
        /// 退订金
        /// </summary>
        /// <param name="master"></param>
        /// <param name="salePay"></param>
        /// <returns></returns>
        public BusinessResult ReturnDepositBySalePayway(t_sale_master_tmpDto master, t_sale_paywayDto salePay)
        {
            // Builds a refund slip from an order's payment line and passes it to RefundDeposit,
            // which turns refundamt into the negative payamt.
            t_deposit_flowDto dto = new t_deposit_flowDto();
            dto.spid = BaseBusiness.CommBusiness.GetSPID();
            dto.sid = BaseBusiness.CommBusiness.GetSID();
            // This generated id does not survive: RefundDeposit clears onlyid on its copy, so the
            // stored id comes from the server reply.
            dto.onlyid = BaseBusiness.CommBusiness.GetVarcharPrimaryID();
            dto.billno = master.billno;
            dto.saleid = master.saleid;
            dto.tableid = master.tableid;
            dto.tablename = master.tablename;
            dto.operid = BaseBusiness.CommBusiness.systemParam.SysUserModel.userid;
            dto.opername = BaseBusiness.CommBusiness.systemParam.SysUserModel.name;
            dto.machno = BaseBusiness.CommBusiness.GetMachNo();
            dto.payid = salePay.payid;
            dto.payname = salePay.payname;
            // Abs makes the amount positive whatever the sign of the payment line. Example: a
            // payamt of -80 or 80 gives refundamt 80, which RefundDeposit posts as payamt -80.
            dto.refundamt = Math.Abs(salePay.payamt);
            dto.rate = salePay.rate;
            // The status is set here and copied unchanged into the slip that RefundDeposit posts.
            dto.status = 4;
            return RefundDeposit(dto);
        }
    }
}
