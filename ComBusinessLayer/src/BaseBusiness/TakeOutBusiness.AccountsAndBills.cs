/*
 * Looks up or registers the store's account with the takeout service, and turns a platform order
 * into local sale or refund bill rows. QueryAccount and RegisterAccount each send their fields as
 * one JSON string in a single form field named data. The reply carries its own data member as a
 * second JSON string, which is parsed again. Both methods write the returned uuid and signature
 * into takeOutUuid and takeOutSignature, but only RegisterAccount saves them as stored parameters. A
 * bill is built master first, because the detail and payway builders copy its billno, saleid, sid
 * and createtime. getLocalBillCount matches the mallbillid that both master builders copy from the
 * order's orderview.
 */
using AutoMapper;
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
using System.Linq;
using SeviceLayer;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class TakeOutBusiness : ITakeOutBusiness
    {
        /// <summary>
        /// Returns true only when the service reports success and its data member is non-blank. A
        /// blank reply returns false with an empty message. Any exception, parse failures included,
        /// ends in the catch, and the exception text becomes the message.
        /// </summary>
        public BusunessResult QueryAccount(string account,long sid)
        {
            bool retResult = false;
            string retMsg = "";
            try
            {
                // No password is sent, so the empty value goes out as is. sid is sent as a string.
                var dic = new Dictionary<String, object>()
                {
                    {"status",0},
                    {"retmsg","成功"},
                    {"account",account},
                    {"password",""},
                    {"sid",sid.ToString()},
                    {"callBackUrl",CallBackURL}
                };
                string json = JsonConvert.SerializeObject(dic);
                // The whole payload travels as the value of one form field, data, so keys and
                // values each hold one element.
                Dictionary<string, string> parameters = new Dictionary<string, string>() { { "data", json } };
                string[] keys = parameters.Keys.ToArray();
                string[] values = parameters.Values.ToArray();
                string uri = Constants.TakeOutURI + "/search-third-account";
                Log4NetService.NotesToFile( "上传外卖账号查询参数");
                // The final argument 100 is passed unchanged to HttpUtils.request.
                string requestRet = HttpUtils.request(uri,keys, values, 100);
                Log4NetService.NotesToFile( "外卖账号查询返回:" +requestRet );
                if (!string.IsNullOrWhiteSpace(requestRet))
                {
                    // isSuccessOne decides success from the outer envelope. The payload is then
                    // read from its data member.
                    JObject retJobj = (JObject)JsonConvert.DeserializeObject(requestRet, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(retJobj))
                    {
                        if (retJobj["data"] != null && !string.IsNullOrWhiteSpace(retJobj["data"].ToString()))
                        {
                            retResult = true;
                            // data holds JSON text rather than a nested object, so it is
                            // deserialized a second time.
                            JObject retContentJObj = (JObject)JsonConvert.DeserializeObject(retJobj["data"].ToString(), ClientSynBusiness.JsonSeriSetting);

                            // Each flag is set to "send" when its reply member is present and
                            // non-blank. ElmTokenFlag follows uuid, MeituanTokenFlag follows
                            // token, and JDDJTokenFlag follows eleme, exactly as written.
                            if (retContentJObj["uuid"] != null && !string.IsNullOrWhiteSpace(retContentJObj["uuid"].ToString()))
                            {
                                ElmTokenFlag = "send";
                            }

                            if (retContentJObj["token"] != null && !string.IsNullOrWhiteSpace(retContentJObj["token"].ToString()))
                            {
                                MeituanTokenFlag = "send";
                            }

                            if (retContentJObj["eleme"] != null && !string.IsNullOrWhiteSpace(retContentJObj["eleme"].ToString()))
                            {
                                JDDJTokenFlag = "send";
                            }
                            // The credentials are taken from the reply only when GetSID() or
                            // GetPWD() is blank, so values already held are never overwritten
                            // here. Nothing is saved to parameters in this method.
                            if (string.IsNullOrWhiteSpace(GetSID()) || string.IsNullOrWhiteSpace(GetPWD()))
                            {
                                if (retContentJObj["uuid"] != null)
                                {
                                    takeOutUuid = retContentJObj["uuid"].ToString();
                                }
                                if (retContentJObj["signature"] != null)
                                {
                                    takeOutSignature = retContentJObj["signature"].ToString();
                                }
                            }
                        }

                    }
                    else
                    {
                        // On failure the service's retmsg becomes the message. If that member is
                        // missing, ToString throws and the catch supplies the message instead.
                        retMsg = retJobj["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                retMsg = ex.Message;
                Log4NetService.NotesToFile("QueryAccount错误:" + ex.ToString());
            }
            return new BusunessResult(retResult, retMsg);
        }

        /// <summary>
        /// Follows the same request and reply pattern as QueryAccount, but posts to /account. It
        /// overwrites the credentials whenever the reply carries them and then saves both to the
        /// parameter store.
        /// </summary>
        public BusunessResult RegisterAccount(string account, long sid)
        {
            bool retResult = false;
            string retMsg = "";
            try
            {
                // Unlike the query, this payload has no password entry and sends the account a
                // second time as cashname.
                var dic = new Dictionary<String, object>()
                {
                    {"status",0},
                    {"retmsg","成功"},
                    {"account",account},
                    {"sid",sid.ToString()},
                    {"cashname",account},
                    {"callBackUrl",CallBackURL}
                };
                string json = JsonConvert.SerializeObject(dic);
                Dictionary<string, string> parameters = new Dictionary<string, string>() { { "data", json } };
                string[] keys = parameters.Keys.ToArray();
                string[] values = parameters.Values.ToArray();
                string uri = Constants.TakeOutURI + "/account";
                Log4NetService.NotesToFile("上传注册外卖账号参数");
                string requestRet = HttpUtils.request(uri, keys, values, 100);
                Log4NetService.NotesToFile("上传注册外卖账号返回:" + requestRet);
                if (!string.IsNullOrWhiteSpace(requestRet))
                {
                    JObject retJobj = (JObject)JsonConvert.DeserializeObject(requestRet, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(retJobj))
                    {
                        if (retJobj["data"] != null && !string.IsNullOrWhiteSpace(retJobj["data"].ToString()))
                        {
                            retResult = true;
                            JObject data = (JObject)JsonConvert.DeserializeObject(retJobj["data"].ToString(), ClientSynBusiness.JsonSeriSetting);
                            // A blank uuid or signature leaves the field's earlier value in place,
                            // and that earlier value is what gets saved below.
                            if (data["uuid"] != null && !string.IsNullOrWhiteSpace(data["uuid"].ToString()))
                            {
                                takeOutUuid = data["uuid"].ToString();
                            }
                            if (data["signature"] != null && !string.IsNullOrWhiteSpace(data["signature"].ToString()))
                            {
                                takeOutSignature = data["signature"].ToString();
                            }
                            // Two rows are written under the current store keys: TakeOutID takes
                            // takeOutUuid and TakeOutPWD takes takeOutSignature, both marked
                            // SYS_PARAMETER.
                            List<t_bi_parameter> paramlist = new List<t_bi_parameter>();

                            paramlist.Add(new t_bi_parameter(CommBusiness.GetSID(), CommBusiness.GetSPID(), Constants.TakeOutID, takeOutUuid, Constants.SYS_PARAMETER));
                            paramlist.Add(new t_bi_parameter(CommBusiness.GetSID(), CommBusiness.GetSPID(), Constants.TakeOutPWD, takeOutSignature, Constants.SYS_PARAMETER));
                            // This runs whenever data was non-blank, even if neither credential
                            // changed.
                            paramBusiness.UpdateParameter(paramlist);
                        }
                    }
                    else
                    {
                        retMsg = retJobj["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                retMsg = ex.Message;
                Log4NetService.NotesToFile("RegisterAccount错误:" + ex.ToString());
            }
            return new BusunessResult(retResult, retMsg);
        }

        /// <summary>
        /// Counts this store's sale_master rows whose mallbillid, cast to char(32), equals billno
        /// and whose billtype matches. A result above zero means the order is already imported.
        /// </summary>
        public int getLocalBillCount(string billno, int billtype)
        {
            // Single quotes are doubled so the value stays inside the SQL literal: AB'1 becomes
            // 'AB''1'. A null billno is compared as an empty string.
            var execret = DbHelper.ExecuteScalar(string.Format("select count(1) from t_sale_master where sid ={0} and cast(mallbillid as char(32))='{1}' and billtype ={2}",CommBusiness.GetSID(),(billno ?? "").Replace("'", "''"),billtype));
            // A null scalar gives 0.
            if (execret != null)
            {
                return Convert.ToInt32(execret);
            }
            return 0;
        }

        /// <summary>
        /// Builds an unsaved sale master from the order with a fresh saleid and bill number. upflag
        /// 0 marks the row as not yet uploaded.
        /// </summary>
        public t_sale_master GetSaleMaster(t_takeout_order_master_ModelDto orderMaster)
        {
            t_sale_master salemaster = new t_sale_master();
            salemaster.spid = CommBusiness.GetSPID();
            salemaster.sid = CommBusiness.GetSID();
            salemaster.saleid = CommBusiness.GetVarcharPrimaryID();
            salemaster.billdate = CommBusiness.GetDateTimeNow();
            salemaster.billno = CommBusiness.GetCurrentBillNo();
            salemaster.createtime = CommBusiness.GetDateTimeNow();
            salemaster.createid = CommBusiness.systemParam.SysUserModel.userid;
            salemaster.createname = CommBusiness.systemParam.SysUserModel.name;
            salemaster.upflag = 0;
            // Orders whose takeout equals TakeoutType.elm get billtype 6. Every other platform
            // gets 5.
            salemaster.billtype = orderMaster.takeout == 1 ? 6 : 5;
            // A null userid gives an empty cashid and serverid rather than an exception.
            salemaster.cashid = CommBusiness.systemParam.SysUserModel.userid == null ? "" : CommBusiness.systemParam.SysUserModel.userid.ToString();
            salemaster.cashname = CommBusiness.systemParam.SysUserModel.name;
            salemaster.serverid = CommBusiness.systemParam.SysUserModel.userid == null ? "" : CommBusiness.systemParam.SysUserModel.userid.ToString();
            salemaster.servername = CommBusiness.systemParam.SysUserModel.name;
            salemaster.machno = CommBusiness.GetMachNo();
            salemaster.takeouttype = orderMaster.takeout;
            salemaster.retailamt = orderMaster.amt;
            salemaster.amt = orderMaster.rramt;
            salemaster.roundamt = 0;
            salemaster.payment = orderMaster.realamt;
            // A non-blank printmark is used as the remark. Otherwise memo is used.
            salemaster.remark = string.IsNullOrWhiteSpace(orderMaster.printmark) ? orderMaster.memo : orderMaster.printmark;
            // orderview goes into mallbillid, the key that getLocalBillCount and the refund lookup
            // search on.
            salemaster.mallbillid = orderMaster.orderview;
            salemaster.takeoutpayamt = orderMaster.onlinepayment;
            // Discount equals list total minus charged total. For example, amt 50 and rramt 42
            // give retailamt 50, amt 42 and dscamt 8.
            salemaster.dscamt = salemaster.retailamt - salemaster.amt;
            salemaster.address = orderMaster.address;
            salemaster.tel = orderMaster.phonelist;
            salemaster.customername = orderMaster.customer;
            return salemaster;
        }

        /// <summary>
        /// Builds one detail per order line, tied to the master through its billno, saleid, sid,
        /// spid and createtime.
        /// </summary>
        public List<t_sale_detail> GetSaleDetailList(t_takeout_order_master_ModelDto orderMaster, t_sale_master salemaster)
        {
            List<t_sale_detail> retlist = new List<t_sale_detail>();
            foreach (var d in orderMaster.detail)
            {
                // Each line's code is looked up as a barcode. Lines with no matching product are
                // skipped, so the result can hold fewer rows than the order has lines.
                t_bi_productDto product = productBusiness.QueryProductByBarcode(d.code);
                if (product != null)
                {
                    // Product id, name, type and unit come from the local product. Quantity,
                    // prices, discount and cooktext come from the order line. Each row gets a new
                    // onlyid.
                    t_sale_detail detail = new t_sale_detail()
                    {
                        billno = salemaster.billno,
                        combflag = product.combflag,
                        createid = CommBusiness.systemParam.SysUserModel.userid,
                        createname = CommBusiness.systemParam.SysUserModel.name,
                        createtime = salemaster.createtime,
                        discount = d.discount,
                        productcode = d.code,
                        productid = product.productid,
                        productname = product.name,
                        qty = d.qty,
                        rramt = d.total,
                        rrprice = d.rrprice,
                        saleid = salemaster.saleid,
                        sellprice = d.price,
                        sid = salemaster.sid,
                        spid = salemaster.spid,
                        status = 1,
                        typeid = product.typeid,
                        typename = product.typename,
                        unit = product.unit,
                        cooktext = d.property,
                        onlyid = CommBusiness.GetPrimaryID()
                    };
                    retlist.Add(detail);
                }
            }
            return retlist;
        }

        /// <summary>
        /// Returns an empty list when paytype is 1. Otherwise it returns one payment row for the
        /// platform, with both payamt and rramt set to the amount passed in.
        /// </summary>
        public List<t_sale_payway> GetSalePaywayList(t_takeout_order_master_ModelDto orderMaster, decimal payamt, string saleid)
        {
            List<t_sale_payway> payway = new List<t_sale_payway>();
            if (orderMaster.paytype != 1)
            {
                string paycodecache = "";
                // Takeout 1 maps to PAY_TAKEOUT_ELM, 2 to PAY_METUAN and 5 to PAY_TAKEOUT_JDDJ.
                // The payway record is then looked up by that code.
                switch (orderMaster.takeout)
                {
                    case 1:
                        paycodecache = Constants.PAY_TAKEOUT_ELM;
                        break;
                    case 2:
                        paycodecache = Constants.PAY_METUAN;
                        break;
                    case 5:
                        paycodecache = Constants.PAY_TAKEOUT_JDDJ;
                        break;
                }
                t_bi_paywayDto paywaymodel = payBusiness.QueryPayway(paycodecache);
                // Store keys come from CommBusiness.SID, SPID and MachNo rather than the getter
                // calls used by the master builder.
                payway.Add(new t_sale_payway()
                {
                    payid = paywaymodel.payid,
                    saleid = saleid,
                    payamt = payamt,
                    rramt = payamt,
                    sid = CommBusiness.SID,
                    spid = CommBusiness.SPID,
                    status = 1,
                    payname = paywaymodel.name,
                    machno = CommBusiness.MachNo,
                    clienttype = "0",
                    operid = CommBusiness.systemParam.SysUserModel.userid.ToString(),
                    opername = CommBusiness.systemParam.SysUserModel.name,
                    createname = CommBusiness.systemParam.SysUserModel.name,
                    createid = CommBusiness.systemParam.SysUserModel.userid.ToString()
                });
            }
            return payway;
        }

        /// <summary>
        /// Mirrors GetSaleMaster for a refund. It negates the money fields, marks opertype as
        /// Return, sets status to 1 and links back to the original bill when one is found.
        /// </summary>
        private t_sale_master getTakeOutReturnBill(t_takeout_order_master_ModelDto orderMaster)
        {
            t_sale_master salemaster = new t_sale_master();
            salemaster.spid = CommBusiness.GetSPID();
            salemaster.sid = CommBusiness.GetSID();
            salemaster.saleid = CommBusiness.GetVarcharPrimaryID();
            salemaster.billdate = CommBusiness.GetDateTimeNow();
            salemaster.billno = CommBusiness.GetCurrentBillNo();
            salemaster.createtime = CommBusiness.GetDateTimeNow();
            salemaster.createid = CommBusiness.systemParam.SysUserModel.userid;
            salemaster.createname = CommBusiness.systemParam.SysUserModel.name;
            salemaster.serverid = CommBusiness.systemParam.SysUserModel.userid;
            salemaster.servername = CommBusiness.systemParam.SysUserModel.name;
            salemaster.status = 1;
            salemaster.upflag = 0;
            salemaster.billtype = orderMaster.takeout == 1 ? 6 : 5;
            salemaster.cashid = CommBusiness.systemParam.SysUserModel.userid == null ? "" : CommBusiness.systemParam.SysUserModel.userid.ToString();
            salemaster.cashname = CommBusiness.systemParam.SysUserModel.name;
            salemaster.machno = CommBusiness.GetMachNo();
            salemaster.takeouttype = orderMaster.takeout;
            // For example, amt 50 and rramt 42 give retailamt -50 and amt -42.
            salemaster.retailamt = -orderMaster.amt;
            salemaster.amt = -orderMaster.rramt;
            salemaster.roundamt = 0;
            salemaster.payment = -orderMaster.realamt;
            salemaster.remark = string.IsNullOrWhiteSpace(orderMaster.printmark) ? orderMaster.memo : orderMaster.printmark;
            salemaster.mallbillid = orderMaster.orderview;
            salemaster.takeoutpayamt = -orderMaster.onlinepayment;
            // Both operands are already negative, so the discount is negative too: -50 minus -42
            // is -8.
            salemaster.dscamt = salemaster.retailamt - salemaster.amt;
            salemaster.opertype = 3;
            // The original sale is found by orderview. When none exists, returnbillno stays unset
            // and the refund still goes ahead.
            t_sale_master saleMaster = getTakeOutLocalBill(orderMaster.orderview);
            if (saleMaster != null)
            {
                salemaster.returnbillno = saleMaster.billno;
            }
            return salemaster;
        }

        /// <summary>
        /// Builds refund lines with qty, rramt, rrprice and sellprice negated and discount kept as
        /// it was. For example, qty 2, price 10 and total 20 give -2, -10 and -20. Unlike the sale
        /// path, it adds the line memo as remark and sets presentflag to DEFAULT.
        /// </summary>
        private List<t_sale_detail> getTakeOutReturnDetails(t_takeout_order_master_ModelDto orderMaster, t_sale_master salemaster)
        {
            List<t_sale_detail> retlist = new List<t_sale_detail>();
            foreach (var d in orderMaster.detail)
            {
                // Lines with no matching product are skipped, as in the sale path.
                t_bi_productDto product = productBusiness.QueryProductByBarcode(d.code);
                if (product == null)
                {
                    continue;
                }
                t_sale_detail detail = new t_sale_detail()
                {
                    billno = salemaster.billno,
                    combflag = product.combflag,
                    createid = CommBusiness.systemParam.SysUserModel.userid,
                    createname = CommBusiness.systemParam.SysUserModel.name,
                    createtime = salemaster.createtime,
                    discount = d.discount,
                    productcode = d.code,
                    productid = product.productid,
                    productname = product.name,
                    qty = -d.qty,
                    remark = d.memo,
                    rramt = -d.total,
                    rrprice = -d.rrprice,
                    saleid = salemaster.saleid,
                    sellprice = -d.price,
                    sid = salemaster.sid,
                    spid = salemaster.spid,
                    status = 1,
                    typeid = product.typeid,
                    typename = product.typename,
                    unit = product.unit,
                    onlyid = CommBusiness.GetPrimaryID(),
                    presentflag = 2,
                    cooktext = d.property
                };
                retlist.Add(detail);
            }
            return retlist;
        }

        /// <summary>
        /// Uses the same platform-to-pay-code mapping and paytype rule as GetSalePaywayList. The
        /// amount is stored exactly as passed, so a negative refund figure has to come from the
        /// caller.
        /// </summary>
        private List<t_sale_payway> getTakeOutReturnPayway(t_takeout_order_master_ModelDto orderMaster, decimal payamt, string saleid)
        {
            List<t_sale_payway> payway = new List<t_sale_payway>();
            if (orderMaster.paytype != 1)
            {
                string paycodecache = "";
                switch (orderMaster.takeout)
                {
                    case 1:
                        paycodecache = Constants.PAY_TAKEOUT_ELM;
                        break;
                    case 2:
                        paycodecache = Constants.PAY_METUAN;
                        break;
                    case 5:
                        paycodecache = Constants.PAY_TAKEOUT_JDDJ;
                        break;
                }
                t_bi_paywayDto paywaymodel = payBusiness.QueryPayway(paycodecache);
                // payamt and rramt both take the amount passed in, unchanged.
                payway.Add(new t_sale_payway()
                {
                    payid = paywaymodel.payid,
                    saleid = saleid,
                    payamt = payamt,
                    rramt = payamt,
                    sid = CommBusiness.SID,
                    spid = CommBusiness.SPID,
                    status = 1,
                    payname = paywaymodel.name,
                    machno = CommBusiness.MachNo,
                    clienttype = "0",
                    operid = CommBusiness.systemParam.SysUserModel.userid.ToString(),
                    opername = CommBusiness.systemParam.SysUserModel.name,
                    createname = CommBusiness.systemParam.SysUserModel.name,
                    createid = CommBusiness.systemParam.SysUserModel.userid.ToString()
                });

            }
            return payway;
        }
    }
}
