/*
 * Links the store to a delivery-platform service and to the local sale tables. QueryAccount and
 * RegisterAccount post a JSON payload to the SigningIn endpoint, parse the nested JSON reply and
 * update the shared fields ElmTokenFlag, MeituanTokenFlag, JDDJTokenFlag, userName and Password.
 * RegisterAccount also saves the returned login into system parameters. The Get… builders turn one
 * delivery order into an unsaved sale master, its lines and a platform payment row, and the return
 * variants do the same with negated figures for a refund. The master has to be built first,
 * because the lines copy its billno, saleid, sid, spid and createtime. getLocalBillCount counts
 * the current store's bills in t_sale_master that match a bill number and type.
 */
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 外卖业务对象
    /// </summary>
    public partial class TakeOutBusiness : ITakeOutBusiness
    {
        /// <summary>
        /// 查询外卖账号
        /// </summary>
        /// <returns></returns>
        public BusunessResult QueryAccount(string account, long sid)
        {
            // rztype becomes true only when the reply reports success and carries a non-empty msg.
            // An empty reply returns false with an empty message.
            bool rztype = false;
            string resultmsg = "";
            try
            {
                //业务参数组合
                string yw1 = JsonConvert.SerializeObject(new Dictionary<string, object> {
                 { "billtype", 0
                    }, {
                  "signtype",
                    "merchantNoPassword"
                    }, {
                   "account",
                   account
                    }, {
                  "password",
                   ""
                    }, {
                  "sid",
                   sid.ToString()
                    }, {
                 "callbackurl",
                 CallBackURL
                    } });
                Dictionary<string, string> dicparmas = new Dictionary<string, string> { { "msg", yw1 } };

                // Keys and values come from the same one-entry dictionary, so index 0 of each
                // pairs the name msg with the JSON payload.
                string[] keys1 = dicparmas.Keys.ToArray();

                string[] values1 = dicparmas.Values.ToArray();
                string strURI = Constants.TakeOutURI + "/TakeOut/SigningIn";
                SeviceLayer.Log4NetService.NotesToFile("拼接URL");
                string result = HttpUtils.request(strURI, keys1, values1, 100);

                SeviceLayer.Log4NetService.NotesToFile("返回数据：" + result);

                if (!string.IsNullOrWhiteSpace(result))
                {
                    //实例化返回数据对象
                    JObject ResultJson = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    // isSuccessOne picks the branch. On failure the reply's errorMsg becomes the
                    // returned message.
                    if (ClientSynBusiness.isSuccessOne(ResultJson))
                    {

                        if (ResultJson["msg"] != null && !string.IsNullOrWhiteSpace(ResultJson["msg"].ToString()))
                        {
                            // The success flag is set before the inner JSON is parsed, so an
                            // exception thrown later still returns true, together with the
                            // exception message.
                            rztype = true;
                            // The msg value is itself a JSON string, so it is deserialized a
                            // second time to reach the token and login fields.
                            JObject ResultJson2 = (JObject)JsonConvert.DeserializeObject(ResultJson["msg"].ToString(), ClientSynBusiness.JsonSeriSetting);


                            // Each non-blank platform token sets its flag to the string "true".
                            // Nothing here sets a flag back, so a missing token leaves the flag
                            // with whatever value it already had.
                            if (ResultJson2["ELMToken"] != null && !string.IsNullOrWhiteSpace(ResultJson2["ELMToken"].ToString()))
                            {
                                ElmTokenFlag = "true";
                            }
                            if (ResultJson2["MeituanToken"] != null && !string.IsNullOrWhiteSpace(ResultJson2["MeituanToken"].ToString()))
                            {
                                MeituanTokenFlag = "true";
                            }
                            if (ResultJson2["JDDJToken"] != null && !string.IsNullOrWhiteSpace(ResultJson2["JDDJToken"].ToString()))
                            {
                                JDDJTokenFlag = "true";
                            }

                            // The login fields are replaced only when the stored SID or password
                            // is blank. Unlike RegisterAccount, this method does not write them to
                            // parameters.
                            if (string.IsNullOrWhiteSpace(GetSID()) || string.IsNullOrWhiteSpace(GetPWD()))
                            {
                                if (ResultJson2["item_account"] != null)
                                {
                                    userName = ResultJson2["item_account"].ToString();
                                }
                                if (ResultJson2["item_password"] != null)
                                {
                                    Password = ResultJson2["item_password"].ToString();
                                }
                            }
                        }


                    }
                    else
                    {

                        // If errorMsg is absent, the indexer yields null and ToString throws, so
                        // the catch block supplies the message instead.
                        resultmsg = ResultJson["errorMsg"].ToString();
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure, including HTTP, parse or cast errors, is logged in full. Only its
                // short message is returned to the caller.
                resultmsg = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("异常数据：" + ex.ToString());
            }
            return new BusunessResult(rztype, resultmsg);
        }
        /// <summary>
        /// 注册外卖账号
        /// </summary>
        /// <returns></returns>
        public BusunessResult RegisterAccount(string account, long sid)
        {
            bool rztype = false;
            string resultmsg = "";
            try
            {
                //业务参数组合
                string yw1 = JsonConvert.SerializeObject(new Dictionary<string, object> {
                 { "billtype", 0
                    }, {
                  "signtype",
                    "addMerchantNo"
                    }, {
                   "account",
                   account
                    }, {
                  "sid",
                   sid.ToString()
                    }, {
                         "merchantNo",
                         account
                    },  {
                 "callbackurl",
                 CallBackURL
                    } });
                Dictionary<string, string> dicparmas = new Dictionary<string, string> { { "msg", yw1 } };

                string[] keys1 = dicparmas.Keys.ToArray();

                string[] values1 = dicparmas.Values.ToArray();
                string strURI = Constants.TakeOutURI + "/TakeOut/SigningIn";
                SeviceLayer.Log4NetService.NotesToFile("拼接URL");
                string result = HttpUtils.request(strURI, keys1, values1, 100);

                SeviceLayer.Log4NetService.NotesToFile("返回数据：" + result);

                if (!string.IsNullOrWhiteSpace(result))
                {
                    //实例化返回数据对象
                    JObject ResultJson = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(ResultJson))
                    {

                        if (ResultJson["msg"] != null && !string.IsNullOrWhiteSpace(ResultJson["msg"].ToString()))
                        {
                            rztype = true;
                            JObject ResultJson2 = (JObject)JsonConvert.DeserializeObject(ResultJson["msg"].ToString(), ClientSynBusiness.JsonSeriSetting);
                            // Only non-blank values replace userName and Password. A blank field
                            // keeps the previous value, and that previous value is then saved
                            // below.
                            if (ResultJson2["item_account"] != null && !string.IsNullOrWhiteSpace(ResultJson2["item_account"].ToString()))
                            {
                                userName = ResultJson2["item_account"].ToString();
                            }
                            if (ResultJson2["item_password"] != null && !string.IsNullOrWhiteSpace(ResultJson2["item_password"].ToString()))
                            {
                                Password = ResultJson2["item_password"].ToString();
                            }


                            // The login is stored as two system parameters, TakeOutID and
                            // TakeOutPWD, for the current SID and SPID. This happens only on a
                            // successful reply with a non-empty msg.
                            List<t_bi_parameter> list = new List<t_bi_parameter>();
                            list.Add(new t_bi_parameter(CommBusiness.GetSID(), CommBusiness.GetSPID(), Constants.TakeOutID, userName, Constants.SYS_PARAMETER));
                            list.Add(new t_bi_parameter(CommBusiness.GetSID(), CommBusiness.GetSPID(), Constants.TakeOutPWD, Password, Constants.SYS_PARAMETER));
                            paramBusiness.UpdateParameter(list);
                        }


                    }
                    else
                    {

                        resultmsg = ResultJson["errorMsg"].ToString();
                    }
                }

            }
            catch (Exception ex)
            {
                resultmsg = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("异常数据：" + ex.ToString());
            }
            return new BusunessResult(rztype, resultmsg);
        }


        /// <summary>
        /// 查询本地单据
        /// </summary>
        /// <returns></returns>
        public int getLocalBillCount(string billno, int billtype)
        {
            // Single quotes are doubled so that a bill number containing an apostrophe stays
            // within one SQL string literal. A null bill number stays null.
            string safeBillno = billno == null ? null : billno.Replace("'", "''");
           // Counts rows for the current store, bill number and type. The integer billtype is
           // formatted into a quoted value.
           object obj=DbHelper.ExecuteScalar(string.Format("select Count(1) billcount from t_sale_master where sid='{0}'and billno = '{1}' and billtype='{2}'", CommBusiness.GetSID(), safeBillno, billtype));
            // A null scalar is reported as zero bills.
            if (obj != null)
            {
                return Convert.ToInt32(obj);
            }
            else
            {
                return 0;
            }
        }


        /// <summary>
        /// 获取单头
        /// </summary>
        /// <returns></returns>
        public t_sale_master GetSaleMaster(t_takeout_order_master_ModelDto orderMaster)
        {
            // The ids, bill number, timestamps, machine number and operator come from CommBusiness
            // and the logged-in user. The order supplies only the platform, amounts, remark and
            // customer details.
            t_sale_master model = new t_sale_master();
            model.spid = CommBusiness.GetSPID();
            model.sid = CommBusiness.GetSID();
            model.saleid = CommBusiness.GetVarcharPrimaryID();
            model.billdate = CommBusiness.GetDateTimeNow();
            model.billno = CommBusiness.GetCurrentBillNo();
            model.createtime = CommBusiness.GetDateTimeNow();
            model.createid = CommBusiness.systemParam.SysUserModel.userid;
            model.createname = CommBusiness.systemParam.SysUserModel.name;
            model.upflag = 0;
            // A takeout value of 1 gives billtype 6. Every other value, for example 2 or 5, gives
            // 5.
            model.billtype = orderMaster.takeout == 1 ? 6 : 5;
            // cashid and serverid become an empty string when the user id is null, and its text
            // form otherwise.
            model.cashid = CommBusiness.systemParam.SysUserModel.userid == null ? "" : CommBusiness.systemParam.SysUserModel.userid.ToString();
            model.cashname = CommBusiness.systemParam.SysUserModel.name;
            model.serverid = CommBusiness.systemParam.SysUserModel.userid == null ? "" : CommBusiness.systemParam.SysUserModel.userid.ToString();
            model.servername = CommBusiness.systemParam.SysUserModel.name;
            model.machno = CommBusiness.GetMachNo();
            model.takeouttype = orderMaster.takeout;
            // Order amounts map as follows: amt to retailamt, rramt to amt, realamt to payment and
            // onlinepayment to takeoutpayamt. The rounding amount is fixed at zero.
            model.retailamt = orderMaster.amt;
            model.amt = orderMaster.rramt;
            model.roundamt = 0;
            model.payment = orderMaster.realamt;
            // printmark is used as the remark unless it is blank, in which case memo is used.
            model.remark = string.IsNullOrWhiteSpace(orderMaster.printmark) ? orderMaster.memo : orderMaster.printmark;
            model.mallbillid = orderMaster.orderview;
            model.takeoutpayamt = orderMaster.onlinepayment;
            // The discount is list minus actual. For example, retailamt 50 and amt 42 give dscamt
            // 8.
            model.dscamt = model.retailamt - model.amt;
            model.address = orderMaster.address;
            model.tel = orderMaster.phonelist;
            model.customername = orderMaster.customer;
            return model;
        }

        /// <summary>
        /// 获取单身列表
        /// </summary>
        /// <returns></returns>
        public List<t_sale_detail> GetSaleDetailList(t_takeout_order_master_ModelDto orderMaster, t_sale_master salemaster)
        {
            List<t_sale_detail> saledetaillist = new List<t_sale_detail>();
            // One sale line is built per order detail, in order. The product is looked up by the
            // item code to fill in id, name, type, unit and combflag.
            foreach (var item in orderMaster.detail)
            {
                t_bi_productDto product = prodBusiness.QueryProductByBarcode(item.code);
                if (product == null)
                {
                    continue;
                }

                t_sale_detail detailmodel = new t_sale_detail();
                // The billno, saleid, sid, spid and createtime fields link the line to its master,
                // so the master must already be built.
                detailmodel.billno = salemaster.billno;
                detailmodel.combflag = product.combflag;
                detailmodel.createid = CommBusiness.systemParam.SysUserModel.userid;
                detailmodel.createname = CommBusiness.systemParam.SysUserModel.name;
                detailmodel.createtime = salemaster.createtime;
                detailmodel.discount = item.discount;
                detailmodel.productcode = item.code;
                detailmodel.productid = product.productid;
                detailmodel.productname = product.name;
                detailmodel.qty = item.qty;
                detailmodel.rramt = item.total;
                detailmodel.rrprice = item.rrprice;
                detailmodel.saleid = salemaster.saleid;
                detailmodel.sellprice = item.price;
                detailmodel.sid = salemaster.sid;
                detailmodel.spid = salemaster.spid;
                detailmodel.status = 1;
                detailmodel.typeid = product.typeid;
                detailmodel.typename = product.typename;
                detailmodel.unit = product.unit;
                detailmodel.cooktext = item.property;
            

                // Each line gets a new onlyid, so two details with the same code stay separate
                // rows.
                detailmodel.onlyid = CommBusiness.GetPrimaryID();
                saledetaillist.Add(detailmodel);
            }

            return saledetaillist;
        }


        /// <summary>
        /// 获取平台支付
        /// </summary>
        /// <returns></returns>
        public List<t_sale_payway> GetSalePaywayList(t_takeout_order_master_ModelDto orderMaster, decimal payamt, string saleid)
        {
            List<t_sale_payway> list = new List<t_sale_payway>();
            // A paytype of 1 returns an empty list, so no platform payment row is created.
            if (orderMaster.paytype != 1)
            {
                string payid = "";
                // The platform maps to a pay id: 1 to ELM, 2 to METUAN and 5 to JDDJ. Any other
                // takeout value queries with an empty id.
                switch (orderMaster.takeout)
                {
                    case 1:
                        payid = Constants.PAY_TAKEOUT_ELM;
                        break;
                    case 2:
                        payid = Constants.PAY_METUAN;
                        break;
                    case 5:
                        payid = Constants.PAY_TAKEOUT_JDDJ;
                        break;

                }

                t_bi_paywayDto paymodel = payBusiness.QueryPayway(payid);

                // A single row is added, and both payamt and rramt are the caller's amount,
                // unchanged. Store and machine values come from the SID, SPID and MachNo
                // properties, not the Get methods.
                list.Add(new t_sale_payway()
                {
                    payid = paymodel.payid,
                    saleid = saleid,
                    payamt = payamt,
                    rramt = payamt,
                    sid = CommBusiness.SID,
                    spid = CommBusiness.SPID,
                    status = 1,
                    payname = paymodel.name,
                    machno = CommBusiness.MachNo,
                    clienttype = "0",
                    operid = CommBusiness.systemParam.SysUserModel.userid.ToString(),
                    opername = CommBusiness.systemParam.SysUserModel.name,
                    createname = CommBusiness.systemParam.SysUserModel.name,
                    createid = CommBusiness.systemParam.SysUserModel.userid.ToString()
                });
            }

            return list;

        }


        /// <summary>
        /// 生成退单单头
        /// </summary>
        /// <returns></returns>
        private t_sale_master GetReturnSaleMaster(t_takeout_order_master_ModelDto orderMaster)
        {
            // This mirrors GetSaleMaster for a refund. It adds status 1 and opertype 3 and negates
            // every amount.
            t_sale_master model = new t_sale_master();
            model.spid = CommBusiness.GetSPID();
            model.sid = CommBusiness.GetSID();
            model.saleid = CommBusiness.GetVarcharPrimaryID();
            model.billdate = CommBusiness.GetDateTimeNow();
            model.billno = CommBusiness.GetCurrentBillNo();
            model.createtime = CommBusiness.GetDateTimeNow();
            model.createid = CommBusiness.systemParam.SysUserModel.userid;
            model.createname = CommBusiness.systemParam.SysUserModel.name;
            model.serverid = CommBusiness.systemParam.SysUserModel.userid;
            model.servername = CommBusiness.systemParam.SysUserModel.name;
            model.status = 1;
            model.upflag = 0;
            // The billtype rule matches the sale bill: takeout 1 gives 6, and anything else gives
            // 5.
            model.billtype = orderMaster.takeout == 1 ? 6 : 5;
            model.cashid = CommBusiness.systemParam.SysUserModel.userid == null ? "" : CommBusiness.systemParam.SysUserModel.userid.ToString();
            model.cashname = CommBusiness.systemParam.SysUserModel.name;
            model.machno = CommBusiness.GetMachNo();
            model.takeouttype = orderMaster.takeout;
            // Negating both amounts keeps the discount negative. For example, amt 50 and rramt 42
            // give retailamt -50, amt -42 and dscamt -50 - (-42) = -8.
            model.retailamt = -orderMaster.amt;
            model.amt = -orderMaster.rramt;
            model.roundamt = 0;
            model.payment = -orderMaster.realamt;
            model.remark = string.IsNullOrWhiteSpace(orderMaster.printmark) ? orderMaster.memo : orderMaster.printmark;
            model.mallbillid = orderMaster.orderview;
            model.takeoutpayamt = -orderMaster.onlinepayment;
            model.dscamt = model.retailamt - model.amt;
            model.opertype = 3;
            // If a local bill is found for the order's orderview value, its bill number becomes
            // returnbillno. Otherwise returnbillno is left unset.
            t_sale_master saleMaster = getTakeOutLocalBill(orderMaster.orderview);
            if (saleMaster != null)
            {
                model.returnbillno = saleMaster.billno;
            }
            return model;
        }

        /// <summary>
        /// 生成退单单身列表
        /// </summary>
        /// <returns></returns>
        private List<t_sale_detail> GetReturnSaleDetailList(t_takeout_order_master_ModelDto orderMaster, t_sale_master salemaster)
        {
            // Refund lines are built the same way as sale lines, with product data again looked up
            // by item code.
            List<t_sale_detail> saledetaillist = new List<t_sale_detail>();
            foreach (var item in orderMaster.detail)
            {
                t_bi_productDto product = prodBusiness.QueryProductByBarcode(item.code);
                if (product == null)
                {
                    continue;
                }

                t_sale_detail detailmodel = new t_sale_detail();
                detailmodel.billno = salemaster.billno;
                detailmodel.combflag = product.combflag;
                detailmodel.createid = CommBusiness.systemParam.SysUserModel.userid;
                detailmodel.createname = CommBusiness.systemParam.SysUserModel.name;
                detailmodel.createtime = salemaster.createtime;
                detailmodel.discount = item.discount;
                detailmodel.productcode = item.code;
                detailmodel.productid = product.productid;
                detailmodel.productname = product.name;
                // qty, rramt, rrprice and sellprice are negated, while discount is copied
                // unchanged. For example, qty 2 and total 30 become -2 and -30.
                detailmodel.qty = -item.qty;
                detailmodel.remark = item.memo;
                detailmodel.rramt = -item.total;
                detailmodel.rrprice = -item.rrprice;
                detailmodel.saleid = salemaster.saleid;
                detailmodel.sellprice = -item.price;
                detailmodel.sid = salemaster.sid;
                detailmodel.spid = salemaster.spid;
                detailmodel.status = 1;
                detailmodel.typeid = product.typeid;
                detailmodel.typename = product.typename;
                detailmodel.unit = product.unit;
                detailmodel.onlyid = CommBusiness.GetPrimaryID();
                // presentflag 2 and a remark taken from the item memo appear only on refund lines.
                detailmodel.presentflag = 2;
                detailmodel.cooktext = item.property;
                saledetaillist.Add(detailmodel);
            }

            return saledetaillist;
        }



        /// <summary>
        /// 获取退单平台支付
        /// </summary>
        /// <returns></returns>
        private List<t_sale_payway> GetReturnSalePaywayList(t_takeout_order_master_ModelDto orderMaster, decimal payamt, string saleid)
        {
            // The pay id selection is the same as for sale payments. payamt is used exactly as the
            // caller passes it, with no negation here.
            List<t_sale_payway> list = new List<t_sale_payway>();
            if (orderMaster.paytype != 1)
            {
                string payid = "";
                switch (orderMaster.takeout)
                {
                    case 1:
                        payid = Constants.PAY_TAKEOUT_ELM;
                        break;
                    case 2:
                        payid = Constants.PAY_METUAN;
                        break;
                    case 5:
                        payid = Constants.PAY_TAKEOUT_JDDJ;
                        break;

                }

                // The pay id and display name on the row come from this payway lookup, not from
                // the constant directly.
                t_bi_paywayDto paymodel = payBusiness.QueryPayway(payid);

                list.Add(new t_sale_payway()
                {
                    payid = paymodel.payid,
                    saleid = saleid,
                    payamt = payamt,
                    rramt = payamt,
                    sid = CommBusiness.SID,
                    spid = CommBusiness.SPID,
                    status = 1,
                    payname = paymodel.name,
                    machno = CommBusiness.MachNo,
                    clienttype = "0",
                    operid = CommBusiness.systemParam.SysUserModel.userid.ToString(),
                    opername = CommBusiness.systemParam.SysUserModel.name,
                    createname = CommBusiness.systemParam.SysUserModel.name,
                    createid = CommBusiness.systemParam.SysUserModel.userid.ToString()
                });
            }

            return list;

        }
    }
}
