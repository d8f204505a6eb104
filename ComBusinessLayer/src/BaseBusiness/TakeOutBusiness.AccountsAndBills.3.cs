/*
 * Exchanges account data with the takeout service and turns takeout order DTOs into local sale
 * records. QueryAccount and RegisterAccount post a JSON string as the single form field "data" to
 * takeout.jsp under Constants.TakeOutURI, parse the reply and write shopId and shopToken into
 * siuio3dg9KE and Tjbio1vRBwR, state shared across the partial class; RegisterAccount also
 * persists both as parameters. The local section maps an order to a t_sale_master header,
 * t_sale_detail lines and t_sale_payway rows, with lines copying ids from a header built
 * beforehand. The "Feild" builders produce the same records with negated amounts as a linked
 * return bill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Windows;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using SeviceLayer.DbService;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class TakeOutBusiness : ITakeOutBusiness 
    {
        #region 获取接口账号

        /// <summary>
        /// Queries the takeout service for the shop named by account on device sid and returns
        /// success plus an error text. Success needs a non-blank reply that
        /// ClientSynBusiness.isSuccessOne accepts and a non-blank "data" member. A blank reply
        /// returns false with an empty error.
        /// </summary>
        public BusunessResult QueryAccount(string account, long sid)
        {
            // isSuccess becomes true only on the path where "data" is present, so every failure
            // and every exception returns false.
            bool isSuccess = false;
            string error = "";
            try
            {
                //请求参数
                string paramStr = JsonConvert.SerializeObject(new Dictionary<string, object>() { { "flag", 0 }, { "account", "1" }, { "shopid", account }, { "version", "" }, { "devid", sid.ToString() }, { "callbacks", CallBackURL } });
                // For account "S1" and sid 7, the field value is
                // {"flag":0,"account":"1","shopid":"S1","version":"","devid":"7","callbacks":CallBackURL},
                // with devid carrying sid as text.
                Dictionary<string, string> paramDic = new Dictionary<string, string>() { { "data", paramStr } };
                // Both arrays come from a one-entry dictionary, so keys holds "data" and parms
                // holds the JSON at the same index 0.
                string[] keys = paramDic.Keys.ToArray();
                string[] parms = paramDic.Values.ToArray();
                string url = Constants.TakeOutURI + "takeout.jsp";
                Log4NetService.NotesToFile("[RegisterAccount]参数组装完毕");
                string res = HttpUtils.request(url, keys, parms, 100);
                Log4NetService.NotesToFile("[QueryAccount]返回参数" + res);
                if (!string.IsNullOrWhiteSpace(res))
                {
                    // The reply is parsed with the shared ClientSynBusiness.JsonSeriSetting. A
                    // reply that is not a JSON object throws here, and the catch turns that into
                    // the error text.
                    JObject joResult = (JObject)JsonConvert.DeserializeObject(res, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(joResult))
                    {
                        if (joResult["data"] != null && !string.IsNullOrWhiteSpace(joResult["data"].ToString()))
                        {
                            isSuccess = true;
                            // "data" holds a JSON string, so it is parsed a second time. Each of
                            // the three token flags is set to "true" only when its key is present
                            // and non-blank, and nothing here sets a flag back, so a flag raised
                            // by an earlier call stays raised.
                            JObject joData = (JObject)JsonConvert.DeserializeObject(joResult["data"].ToString(), ClientSynBusiness.JsonSeriSetting);
                            
                            //保存token授权标识
                            if (joData["eleTokenFlag"] != null && !string.IsNullOrWhiteSpace(joData["eleTokenFlag"].ToString()))
                            {
                                //如果存在，保存下来
                                ElmTokenFlag = "true";
                            }
                            //保存token授权标识
                            if (joData["mtTokenFlag"] != null && !string.IsNullOrWhiteSpace(joData["mtTokenFlag"].ToString()))
                            {
                                //如果存在，保存下来
                                MeituanTokenFlag = "true";
                            }
                            //保存token授权标识
                            if (joData["jdddTokenFlag"] != null && !string.IsNullOrWhiteSpace(joData["jdddTokenFlag"].ToString()))
                            {
                                //如果存在，保存下来
                                JDDJTokenFlag = "true";
                            }
                            //本地未配置账号时，保存下来
                            if ( string.IsNullOrWhiteSpace(this.GetSID()) || string.IsNullOrWhiteSpace(this.GetPWD()))
                            {
                                // Reached only when GetSID or GetPWD is blank, so locally
                                // configured credentials are kept. Unlike RegisterAccount, only
                                // presence is checked here, so an empty shopId or shopToken is
                                // still stored. The values stay in the fields and are not written
                                // as parameters in this method.
                                if (joData["shopId"] != null)
                                {
                                    //如果存在，保存下来
                                    siuio3dg9KE = joData["shopId"].ToString();
                                }
                                if (joData["shopToken"] != null)
                                {
                                    //如果存在，保存下来
                                    Tjbio1vRBwR = joData["shopToken"].ToString();
                                }
                            }
                        }
                    }
                    else
                    {
                        // When isSuccessOne rejects the reply, fail_desc becomes the error text.
                        // If fail_desc is absent, ToString throws and the catch reports that
                        // exception's message instead.
                        error = joResult["fail_desc"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is returned to the caller, while the log receives the full
                // exception text including the stack.
                error = ex.Message;
                Log4NetService.NotesToFile("[QueryAccount]查询错误：" + ex.ToString());
            }
            return new BusunessResult(isSuccess, error);
        }

        /// <summary>
        /// Registers the shop with the takeout service through the same endpoint and form field as
        /// QueryAccount. The request adds "name" set to account and has no "version" key. On
        /// success it stores the returned credentials in memory and persists them.
        /// </summary>
        public BusunessResult RegisterAccount(string account, long sid)
        {
            bool isSuccess = false;
            string error = "";
            try
            {
                //请求参数
                string paramStr = JsonConvert.SerializeObject(new Dictionary<string, object>() { { "flag", 0 }, { "account", "1" }, { "shopid", account }, { "devid", sid.ToString() }, { "name", account }, { "callbacks", CallBackURL } });
                Dictionary<string, string> paramDic = new Dictionary<string, string>() { { "data", paramStr } };
                string[] keys = paramDic.Keys.ToArray();
                string[] parms = paramDic.Values.ToArray();
                string url = Constants.TakeOutURI + "takeout.jsp";
                Log4NetService.NotesToFile("[RegisterAccount]参数组装完毕");
                string res = HttpUtils.request(url, keys, parms, 100);
                Log4NetService.NotesToFile("[RegisterAccount]返回数据" + res);
                if (!string.IsNullOrWhiteSpace(res))
                {
                    // Parsing and the isSuccessOne check match QueryAccount, and any exception
                    // from them lands in the catch below.
                    JObject joResult = (JObject)JsonConvert.DeserializeObject(res, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccessOne(joResult))
                    {
                        if (joResult["data"] != null && !string.IsNullOrWhiteSpace(joResult["data"].ToString()))
                        {
                            isSuccess = true;
                            // Unlike QueryAccount, each value is taken only when non-blank, and
                            // this happens whether or not local credentials already exist.
                            JObject joData = (JObject)JsonConvert.DeserializeObject(joResult["data"].ToString(), ClientSynBusiness.JsonSeriSetting);
                            //如果存在，保存下来
                            if (joData["shopId"] != null && !string.IsNullOrWhiteSpace(joData["shopId"].ToString()))
                            {
                                //如果存在，保存下来
                                siuio3dg9KE = joData["shopId"].ToString();
                            }
                            //如果存在，保存下来
                            if (joData["shopToken"] != null && !string.IsNullOrWhiteSpace(joData["shopToken"].ToString()))
                            {
                                //如果存在，保存下来
                                Tjbio1vRBwR = joData["shopToken"].ToString();
                            }

                            //保存更改的账号信息
                            List<t_bi_parameter> parms1 = new List<t_bi_parameter>();
                            // Both rows are written even when the reply lacked shopId or
                            // shopToken. In that case siuio3dg9KE or Tjbio1vRBwR still holds its
                            // earlier value and that value is saved again. The id goes under
                            // Constants.TakeOutID and the token under Constants.TakeOutPWD, both
                            // for the current SID and SPID as Constants.SYS_PARAMETER.
                            parms1.Add(new t_bi_parameter(CommBusiness.GetSID(), CommBusiness.GetSPID(), Constants.TakeOutID, siuio3dg9KE, Constants.SYS_PARAMETER));
                            parms1.Add(new t_bi_parameter(CommBusiness.GetSID(), CommBusiness.GetSPID(), Constants.TakeOutPWD, Tjbio1vRBwR, Constants.SYS_PARAMETER));
                            // EaViolyrGIW.UpdateParameter receives both rows in a single call.
                            EaViolyrGIW.UpdateParameter(parms1);
                        }
                    }
                    else
                    {
                        // Same failure handling as QueryAccount: fail_desc becomes the error, and
                        // isSuccess stays false.
                        error = joResult["fail_desc"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                Log4NetService.NotesToFile("[RegisterAccount]注册错误：" + ex.ToString());
            }
            return new BusunessResult(isSuccess, error);
        }
        #endregion


        #region 本地业务处理

        /// <summary>
        /// 获取本地订单数量
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="billtype"></param>
        /// <returns></returns>
        public int getLocalBillCount(string billno,int billtype)
        {
            // Counts t_sale_master rows for the current SID with this billno and billtype. Single
            // quotes are doubled so they stay inside the SQL literal; for example, A'1 becomes
            // 'A''1'. A null billno is matched as the empty string.
            object obj= DbHelper.ExecuteScalar(string.Format("select count(1) from t_sale_master where sid={0} and billno='{1}' and billtype={2}", 
                CommBusiness.GetSID(),(billno ?? "").Replace("'", "''"),billtype));
            // A null scalar yields 0. Otherwise Convert.ToInt32 turns the database count into an
            // int.
            if(obj!=null)
            {
                return Convert.ToInt32(obj);
            }
            return 0;
        }

        /// <summary>
        /// 生成本地订单单头
        /// </summary>
        /// <param name="takeOutInfo"></param>
        /// <returns></returns>
        private t_sale_master FormatLocalMaster(t_takeout_order_master_ModelDto takeOutInfo)
        {
            // Builds a sale header for an incoming takeout order, filling ids, times, operator and
            // amounts. The status field is not set here, unlike FormatLocalMasterFeild, which sets
            // 1.
            t_sale_master master = new t_sale_master();
            master.spid = CommBusiness.GetSPID();
            master.sid = CommBusiness.GetSID();
            master.saleid = CommBusiness.GetVarcharPrimaryID();
            master.billdate = CommBusiness.GetDateTimeNow();
            // GenBillNo supplies a fresh bill number, whereas the return header uses
            // GetCurrentBillNo.
            master.billno = CommBusiness.GenBillNo();
            master.createtime = CommBusiness.GetDateTimeNow();
            master.createid = CommBusiness.systemParam.SysUserModel.userid;
            master.createname = CommBusiness.systemParam.SysUserModel.name;
                // serverid and cashid take userid as text, with null mapped to "", while createid
                // takes userid directly.
                master.serverid = CommBusiness.systemParam.SysUserModel.userid == null ? "" : CommBusiness.systemParam.SysUserModel.userid.ToString();
                master.servername = CommBusiness.systemParam.SysUserModel.name;
            master.upflag = 0;
            // takeout 1 gives billtype 6, and any other value, including 2 and 5, gives 5.
            // takeouttype keeps the raw code.
            master.billtype = takeOutInfo.takeout == 1 ? 6 : 5;
            master.cashid = CommBusiness.systemParam.SysUserModel.userid==null?"": CommBusiness.systemParam.SysUserModel.userid.ToString();
            master.cashname = CommBusiness.systemParam.SysUserModel.name;
            master.machno = CommBusiness.GetMachNo();
            master.takeouttype = takeOutInfo.takeout;

            // retailamt is the gross amt, amt is rramt and roundamt is their difference. For
            // example, amt 50.00 and rramt 45.50 give roundamt 4.50. dscamt adds takeoutfavour and
            // shopfavour, so 3 and 2 give 5.
            master.retailamt = takeOutInfo.amt;
            master.amt = takeOutInfo.rramt;
            master.roundamt = takeOutInfo.amt - takeOutInfo.rramt;
            master.payment = takeOutInfo.realamt;
            // printmark is used when it has text; otherwise memo is used, even if memo is null.
            master.remark =string.IsNullOrWhiteSpace(takeOutInfo.printmark)?takeOutInfo.memo:takeOutInfo.printmark;
            //外卖订单流水
            master.mallbillid = takeOutInfo.orderview;
            //平台支付金额
            master.takeoutpayamt = takeOutInfo.onlinepayment;
            //订单折扣
            master.dscamt = takeOutInfo.takeoutfavour + takeOutInfo.shopfavour;
            return master;
        }


        /// <summary>
        /// 生成本地订单商品项
        /// </summary>
        /// <param name="takeOutInfo"></param>
        /// <param name="master"></param>
        /// <returns></returns>
        private List<t_sale_detail> FormatLocalDetailList(t_takeout_order_master_ModelDto takeOutInfo, t_sale_master master)
        {
            List<t_sale_detail> details = new List<t_sale_detail>();
            foreach (var item in takeOutInfo.detail)
            {
                // Each order line is matched to a local product by item.code through
                // f1YioC3KZ2g.QueryProductByBarcode.
                t_bi_productDto product = f1YioC3KZ2g.QueryProductByBarcode(item.code);
                if (product == null)
                {
                    // Lines without a matching product are dropped silently, so the details can
                    // sum to less than master.amt.
                    continue;
                }

                t_sale_detail detail = new t_sale_detail();
                // billno, saleid, createtime, sid and spid are copied from master, which ties
                // every line to the header passed in.
                detail.billno = master.billno;
                detail.combflag = product.combflag;
                detail.createid = CommBusiness.systemParam.SysUserModel.userid;
                detail.createname = CommBusiness.systemParam.SysUserModel.name;
                detail.createtime = master.createtime;
                // Quantities and prices come from the order item unchanged. The product record
                // supplies only the id, name, type, unit and combflag.
                detail.discount = item.discount;
                detail.productcode = item.code;
                detail.productid = product.productid;
                detail.productname = product.name;
                detail.qty = item.qty;
                detail.rramt = item.total;
                detail.rrprice = item.rrprice;
                detail.saleid = master.saleid;
                detail.sellprice = item.price;
                detail.sid = master.sid;
                detail.spid = master.spid;
                detail.status = 1;
                detail.typeid = product.typeid;
                detail.typename = product.typename;
                detail.unit = product.unit;
                detail.cooktext = item.property;
                // Each line gets its own new onlyid, so two lines for the same product stay
                // distinct.
                detail.onlyid = CommBusiness.GetPrimaryID();
                details.Add(detail);
            }
            return details;
        }

        /// <summary>
        /// 生成本地订单支付方式项
        /// </summary>
        /// <param name="takeOutInfo"></param>
        /// <param name="realWECHATAmt"></param>
        /// <param name="masterId"></param>
        /// <returns></returns>
        private List<t_sale_payway> FormatPaywayList(t_takeout_order_master_ModelDto takeOutInfo,decimal realWECHATAmt, string masterId)
        {
            // Returns an empty list when paytype is 1. Otherwise it returns exactly one row.
            List<t_sale_payway> paywaylist = new List<t_sale_payway>();
            //营员卡
            if (takeOutInfo.paytype != 1)
            {
                //获得外卖支付
                string payid = "";
                // takeout 1, 2 and 5 select PAY_TAKEOUT_ELM, PAY_METUAN and PAY_TAKEOUT_JDDJ. Any
                // other value leaves payid as initialized above.
                switch (takeOutInfo.takeout)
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
                // The payway record found by payid supplies the row's payid and payname.
                t_bi_paywayDto wayModel = vmxiobEgtPo.QueryPayway(payid);
                // payamt and rramt both take realWECHATAmt from the caller rather than any amount
                // on takeOutInfo, and saleid is masterId. Ids here come from the CommBusiness.SID,
                // SPID and MachNo properties, not the Get methods the headers use.
                paywaylist.Add(new t_sale_payway() { payid = wayModel.payid, saleid = masterId, payamt = realWECHATAmt, rramt = realWECHATAmt, sid = CommBusiness.SID, spid = CommBusiness.SPID, status = 1, payname = wayModel.name, machno = CommBusiness.MachNo, clienttype = "3", operid = CommBusiness.systemParam.SysUserModel.userid.ToString(), opername = CommBusiness.systemParam.SysUserModel.name, createname = CommBusiness.systemParam.SysUserModel.name, createid = CommBusiness.systemParam.SysUserModel.userid.ToString() });
            }
            return paywaylist;
        }

        /// <summary>
        /// 生成本地订单单头
        /// </summary>
        /// <param name="takeOutInfo"></param>
        /// <returns></returns>
        private t_sale_master FormatLocalMasterFeild(t_takeout_order_master_ModelDto takeOutInfo)
        {
            // Builds the return header for a takeout order, mirroring FormatLocalMaster with every
            // amount negated and opertype set to 3.
            t_sale_master master = new t_sale_master();
            master.spid = CommBusiness.GetSPID();
            master.sid = CommBusiness.GetSID();
            master.saleid = CommBusiness.GetVarcharPrimaryID();
            master.billdate = CommBusiness.GetDateTimeNow();
            // GetCurrentBillNo is used instead of GenBillNo.
            master.billno = CommBusiness.GetCurrentBillNo();
            master.createtime = CommBusiness.GetDateTimeNow();
            master.createid = CommBusiness.systemParam.SysUserModel.userid;
            master.createname = CommBusiness.systemParam.SysUserModel.name;
            // serverid takes userid directly here, without the null-to-text mapping
            // FormatLocalMaster applies.
            master.serverid = CommBusiness.systemParam.SysUserModel.userid;
            master.servername = CommBusiness.systemParam.SysUserModel.name;
            master.status = 1;
            master.upflag = 0;
            master.billtype = takeOutInfo.takeout == 1 ? 6 : 5;
            master.cashid = CommBusiness.systemParam.SysUserModel.userid == null ? "" : CommBusiness.systemParam.SysUserModel.userid.ToString();
            master.cashname = CommBusiness.systemParam.SysUserModel.name;
            master.machno = CommBusiness.GetMachNo();
            master.takeouttype = takeOutInfo.takeout;

            // For amt 50.00 and rramt 45.50, the results are retailamt -50.00, amt -45.50 and
            // roundamt -4.50. A takeoutfavour of 3 plus a shopfavour of 2 gives dscamt -5.
            master.retailamt = -takeOutInfo.amt;
            master.amt = -takeOutInfo.rramt;
            master.roundamt = -(takeOutInfo.amt - takeOutInfo.rramt);
            master.payment = -takeOutInfo.realamt;
            master.remark = string.IsNullOrWhiteSpace(takeOutInfo.printmark) ? takeOutInfo.memo : takeOutInfo.printmark; 
            //外卖订单流水
            master.mallbillid = takeOutInfo.orderview;
            //平台支付金额
            master.takeoutpayamt = -takeOutInfo.onlinepayment;
            //订单折扣
            master.dscamt = -(takeOutInfo.takeoutfavour + takeOutInfo.shopfavour);
            //1.普通交易2.冲正交易3退菜退货交易
            master.opertype = 3;

            //关联退单的流水号
            t_sale_master localBill = getTakeOutLocalBill(takeOutInfo.orderview);
            // returnbillno is filled only when getTakeOutLocalBill finds a local bill for
            // orderview; otherwise it stays unset and the header is still returned. mallbillid is
            // the same orderview, so both bills carry it.
            if (localBill != null)
            {
                master.returnbillno = localBill.billno;
            }
            return master;
        }
        /// <summary>
        /// 生成本地订单商品项
        /// </summary>
        /// <param name="takeOutInfo"></param>
        /// <param name="master"></param>
        /// <returns></returns>
        private List<t_sale_detail> FormatLocalDetailListFeild(t_takeout_order_master_ModelDto takeOutInfo, t_sale_master master)
        {
            List<t_sale_detail> details = new List<t_sale_detail>();
            foreach (var item in takeOutInfo.detail)
            {
                // Order lines without a local product are skipped, as in FormatLocalDetailList.
                t_bi_productDto product = f1YioC3KZ2g.QueryProductByBarcode(item.code);
                if (product == null)
                {
                    continue;
                }

                t_sale_detail detail = new t_sale_detail();
                detail.billno = master.billno;
                detail.combflag = product.combflag;
                detail.createid = CommBusiness.systemParam.SysUserModel.userid;
                detail.createname = CommBusiness.systemParam.SysUserModel.name;
                detail.createtime = master.createtime;
                detail.discount = item.discount;
                detail.productcode = item.code;
                detail.productid = product.productid;
                detail.productname = product.name;
                // qty, rramt, rrprice and sellprice are negated; for example, qty 2 and total 30
                // become -2 and -30. The discount is copied unchanged.
                detail.qty = -item.qty;
                // remark takes item.memo, which FormatLocalDetailList does not set.
                detail.remark = item.memo;
                detail.rramt = -item.total;
                detail.rrprice = -item.rrprice;
                detail.saleid = master.saleid;
                detail.sellprice = -item.price;
                detail.sid = master.sid;
                detail.spid = master.spid;
                detail.status = 1;
                detail.typeid = product.typeid;
                detail.typename = product.typename;
                detail.unit = product.unit;
                detail.onlyid = CommBusiness.GetPrimaryID();
                // Every return line gets presentflag 2, which the sale lines do not set.
                detail.presentflag = 2;
                detail.cooktext = item.property;
                details.Add(detail);
            }
            return details;
        }

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="takeOutInfo"></param>
        /// <param name="realWECHATAmt"></param>
        /// <param name="masterId"></param>
        /// <returns></returns>
        private List<t_sale_payway> FormatPaywayListFeild(t_takeout_order_master_ModelDto takeOutInfo, decimal realWECHATAmt, string masterId)
        {
            // Returns an empty list when paytype is 1, and otherwise a single row chosen by
            // takeout code as in FormatPaywayList.
            List<t_sale_payway> paywaylist = new List<t_sale_payway>();
            //营员卡
            if (takeOutInfo.paytype != 1)
            {
                //获得外卖支付
                string payid = "";
                switch (takeOutInfo.takeout)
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
                t_bi_paywayDto wayModel = vmxiobEgtPo.QueryPayway(payid);
                // realWECHATAmt is used as passed, without negation, unlike the header and lines,
                // so the sign of this row follows the caller's value.
                paywaylist.Add(new t_sale_payway() { payid = wayModel.payid, saleid = masterId, payamt = realWECHATAmt, rramt = realWECHATAmt, sid = CommBusiness.SID, spid = CommBusiness.SPID, status = 1, payname = wayModel.name, machno = CommBusiness.MachNo, clienttype = "3", operid = CommBusiness.systemParam.SysUserModel.userid.ToString(), opername = CommBusiness.systemParam.SysUserModel.name, createname = CommBusiness.systemParam.SysUserModel.name, createid = CommBusiness.systemParam.SysUserModel.userid.ToString() });
            }
            return paywaylist;
        }

        #endregion


    }
}
