/*
 * Sends cart-order requests to the server and turns its JSON replies into BusinessResult objects.
 * Every method follows the same path: it fills a string dictionary with form fields and posts it
 * with ClientSynBusiness.ZMHttpRequest or ZMHttpRequestLoading to a path under
 * Constants.SERVER_URL. It then parses the reply into a JObject, checks it with
 * ClientSynBusiness.isSuccess, and reads either the payload or an error text. An empty or
 * whitespace reply leaves success false with an empty message, and any exception is caught, its
 * message returned and the full exception logged through Log4NetService. The only shared state is
 * the saleTakeBusiness field, which UpLoad uses to flag rows locally once the server has accepted
 * them.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiSaleTakeBusiness : IApiSaleTakeBusiness
    {
        /// <summary>
        /// Local store used only by UpLoad to flag sent rows. One instance is created with each
        /// ApiSaleTakeBusiness object and is never replaced.
        /// </summary>
        ISaleTakeBusiness saleTakeBusiness = new ComBusinessLayer.BaseBusiness.SaleTakeBusiness();
        /// <summary>
        /// 上传购物车单据
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public BusinessResult UpLoad(List<t_sale_takeDto> list)
        {
            // Stays false unless a non-blank reply passes isSuccess, so a blank reply comes back
            // as a failure with an empty message.
            bool success = false;
            string msg = "";
            try
            {
                // The payload is a one-element array whose single object holds a fixed entry plus
                // the whole order list under a second key. All orders therefore travel in one
                // request rather than one request per order.
                List<Dictionary<string, object>> postData = new List<Dictionary<string, object>>();
                postData.Add(new Dictionary<string, object>() { { sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(-1447572827 + 1977549741) ^ 529981976), sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1977953161 ^ -1977968081) }, { sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1138079237 ^ -1138081297), list } });

                Dictionary<string, string> data = new Dictionary<string, string>();
                // The array is serialized to JSON and posted as the value of a single form field.
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(-(656164553)) ^ -656166621), JsonConvert.SerializeObject(postData));
                string responseStr = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(-852928374 - -613723239) ^ -239187325), data, 10);

                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    // A reply that is not a JSON object makes the parse or this cast throw, and
                    // control moves to the catch block.
                    JObject j = (JObject)JsonConvert.DeserializeObject(responseStr, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(j))
                    {
                        success = true;

                        //更新上传状态
                        string ids = string.Join(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(52761169 ^ 52757559), list.Select(c => c.id));
                        // The id string built just above joins the id of every order in the list,
                        // and an empty list gives an empty string. Local flags change only after
                        // the server accepted the batch. Because success is already true here, an
                        // exception from this call returns true together with the exception's
                        // message.
                        saleTakeBusiness.UpdateUpflag(ids);
                    }
                    else
                    {
                        // The error text is read from a fixed key. If that key is absent, the
                        // indexer yields null and ToString throws, so the caught exception's
                        // message becomes msg instead.
                        msg = j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1527110219 ^ -1527108099)].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                // The log entry is a fixed prefix followed by the full exception text, including
                // the stack trace.
                Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1837317754 ^ 1837330644) + e.ToString());
            }
            return new BusinessResult(success, msg);
        }
        /// <summary>
        /// 获取购物车单据列表
        /// </summary>
        /// <param name="status"></param>
        /// <param name="cond"></param>
        /// <returns></returns>
        public BusinessResult GetSaleTakeList(int status, string cond, int pagesize,int page)
        {
            // Every counter starts at zero and the list at null. Each one keeps that value unless
            // its own field is present and non-blank in the reply.
            bool success = false;
            string msg = "";
            int totalCount = 0;
            int pageCount = 0;
            int blank = 0;
            int pendingCount = 0;
            int succCount = 0;
            ObservableCollection<t_sale_takeDto> list = null;
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                // A status of 0 is sent as an empty value rather than as "0". Any other value,
                // e.g. 2, goes out as its decimal text.
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(484895596 << 5 ^ -1663213304), status == 0 ? "" : status.ToString());
                // This field is always sent empty.
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1297116082 ^ -1287185734 ^ -32023868), "");
                // cond is passed through unchanged.
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1860219744 ^ -1860222786), cond);
                // This field and the next carry fixed values.
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1102106503 ^ 1102108187), sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-932806319 ^ -932786271));
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1157440856 ^ -1157441836), sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(~-1246032664 ^ 1246030505));
                // pagesize and page are sent as decimal text without range checks. For example,
                // pagesize 20 and page 3 go out as "20" and "3".
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(-1821354341 - 336812515) ^ 2136800196), pagesize.ToString());
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1665135395 ^ -1310211137 ^ -757582068), page.ToString());

                string responseStr = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(~839929959 ^ -839917424), data, 10);

                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    JObject j = (JObject)JsonConvert.DeserializeObject(responseStr, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(j))
                    {
                        success = true;

                        // The payload field must exist and be non-blank before any field inside it
                        // is read. Otherwise the method returns success true with a null list and
                        // zero counts.
                        if (j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(-2101073589 + 1170429217) ^ -930646408)] != null && !string.IsNullOrWhiteSpace(j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1676312322 ^ 1676310294)].ToString()))
                        {
                            if (j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(~-1246032664 ^ 1246034691)][sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(690667308 ^ 616605318 ^ 233443722)] != null && !string.IsNullOrWhiteSpace(j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1720411857 ^ 1720413893)][sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1774263152 ^ -1774261072)].ToString()))
                            {
                                // The row field is converted to JSON text and deserialized into an
                                // ObservableCollection of t_sale_takeDto.
                                list = JsonConvert.DeserializeObject<ObservableCollection<t_sale_takeDto>>(j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-932806319 ^ -932804283)][sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(-(1924785214)) ^ -1924787230)].ToString());
                            }
                            if (j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(555177025 ^ 555179093)][sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-520848878 ^ -520850882)] != null && !string.IsNullOrWhiteSpace(j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(780782044 >> 1 ^ 390393082)][sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(~192381085 ^ -192383154)].ToString()))
                            {
                                // Convert.ToInt32 is applied to the token itself. A value that
                                // cannot be converted throws, and the catch block replaces msg
                                // while success stays true.
                                totalCount = Convert.ToInt32(j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(52761169 ^ 52763205)][sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-104300599 >> 3 ^ -13039659)]);
                            }
                            if (j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1268333269 ^ -1268331201)][sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(434997628 ^ 434995526)] != null && !string.IsNullOrWhiteSpace(j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-998109428 ^ -998111464)][sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1948111527 ^ -1948113565)].ToString()))
                            {
                                // The page count follows the same present-and-non-blank check and
                                // conversion as the total.
                                pageCount = Convert.ToInt32(j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(780782044 >> 1 ^ 390393082)][sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1837317754 ^ 1837315648)]);
                            }

                            if (j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(826880235 ^ 826882303)][sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(-2077579647 + 781346774) ^ -1296229275)] != null && !string.IsNullOrWhiteSpace(j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1328222875 ^ 1328224911)][sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1636610495 ^ 1636606861)].ToString()))
                            {
                                // The per-status counts field is turned into text and parsed again
                                // into its own JObject. This works whether it arrives as a nested
                                // object or as a string holding JSON.
                                JObject countJson = (JObject)JsonConvert.DeserializeObject(j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(501959223 ^ 501957155)][sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(-974022258 - -393099331) ^ -580926493)].ToString(), ClientSynBusiness.JsonSeriSetting);

                                // Each of the three counts is checked on its own, so a missing one
                                // only leaves its variable at zero.
                                if (countJson[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-292534406 ^ -292536108)] != null && !string.IsNullOrWhiteSpace(countJson[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1860219744 ^ -1860220146)].ToString()))
                                {
                                    blank = Convert.ToInt32(countJson[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1067833832 >> 6 ^ 16683209)]);
                                }
                                if (countJson[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1050943203 ^ 1050937647)] != null && !string.IsNullOrWhiteSpace(countJson[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(238832037 ^ 238837353)].ToString()))
                                {
                                    pendingCount = Convert.ToInt32(countJson[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(-(706984894)) ^ -706980978)]);
                                }
                                if (countJson[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1910391437 ^ -1910398961)] != null && !string.IsNullOrWhiteSpace(countJson[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-2120736687 ^ -2120729299)].ToString()))
                                {
                                    succCount = Convert.ToInt32(countJson[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1910391437 ^ -1910398961)]);
                                }
                            }
                        }
                    }
                    else
                    {
                        // The error text is read the same way as in UpLoad and throws into the
                        // catch block if the key is missing.
                        msg = j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(644049832 - 1536543436) ^ -892491628)].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1407081341 ^ -1407063097) + e.ToString());
            }
            // Whatever was filled before an exception is still returned. The order of arguments is
            // total count, page count, list, then the three per-status counts.
            return new BusinessResult(success, msg, totalCount, pageCount, list, blank, pendingCount, succCount);
        }
        /// <summary>
        /// 获取明细
        /// </summary>
        /// <param name="takeDto"></param>
        /// <returns></returns>
        public BusinessResult GetSaleTakeDetailList(t_sale_takeDto takeDto)
        {
            bool success = false;
            string msg = "";

            ObservableCollection<t_sale_detail_tmpDto> list = null;

            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                // The order is identified by saleid, billno and billtype, with billtype sent as
                // text.
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1297116082 ^ -1287185734 ^ -32015282), takeDto.saleid);
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1781418102 ^ -1781416514), takeDto.billno);
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1102106503 ^ 1102111819), takeDto.billtype.ToString());

                string responseStr = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(52761169 ^ 52780487), data, 10);

                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    JObject j = (JObject)JsonConvert.DeserializeObject(responseStr, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(j))
                    {
                        success = true;

                        // Both the payload field and its list field must be present and non-blank.
                        // If either is missing, the method returns success true with a null list.
                        if (j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-232094054 << 5 ^ 1162926932)] != null && !string.IsNullOrWhiteSpace(j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1234792309 ^ 1234790241)].ToString()) && j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-512849076 ^ -512851112)][sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(713948520 ^ 713946440)] != null && !string.IsNullOrWhiteSpace(j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-923251738 ^ -923253774)][sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(871537072 ^ 871534992)].ToString()))
                        {
                            list = JsonConvert.DeserializeObject<ObservableCollection<t_sale_detail_tmpDto>>(j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(205351483 ^ 205349423)][sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(2065217485 << 1 ^ -164534342)].ToString());
                        }
                    }
                    else
                    {
                        msg = j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1102106503 ^ 1102104527)].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(431475777 ^ 431457177) + e.ToString());
            }
            // The detail rows travel as the third constructor argument.
            return new BusinessResult(success, msg, list);
        }
        /// <summary>
        /// 更新购物车状态
        /// </summary>
        /// <param name="takeDto"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public BusinessResult UpdateSaleTakeStatus(t_sale_takeDto takeDto, int status)
        {
            bool success = false;
            string msg = "";
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                // Sends the order id, the requested status and flowno.
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-512849076 ^ -512837402), takeDto.id.ToString());
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(1291443137 + 59980725) ^ 1351425022), status.ToString());
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-775989281 >> 1 ^ -387974183), takeDto.flowno);
                // A fourth field gets one of two fixed values depending on whether the requested
                // status equals the order's current one. For example, takeDto.status 1 with status
                // 1 picks the first value, and status 2 picks the second.
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(~839929959 ^ -839909410), takeDto.status == status ? sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1692260050 ^ 1692261252) : sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1837317754 ^ 1837316564));
                
                // Uses the loading variant of the request helper, which takes an extra text
                // argument before the 10.
                string responseStr = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(-(706984894)) ^ -706997216), data, sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(-1821354341 - 336812515) ^ 2136779812), 10);

                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    JObject j = (JObject)JsonConvert.DeserializeObject(responseStr, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(j))
                    {
                        // Success comes from isSuccess alone, and takeDto itself is not modified
                        // here.
                        success = true;
                    }
                    else
                    {
                        msg = j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(-852928374 - -613723239) ^ -239203143)].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(~-1629614058 ^ 1629601581) + e.ToString());
            }
            return new BusinessResult(success, msg);
        }
        /// <summary>
        /// 获取短码
        /// </summary>
        /// <param name="master"></param>
        /// <returns></returns>
        public BusinessResult GetSaleTakeCode(t_sale_master_tmpDto master)
        {
            bool success = false;
            string msg = "";
            string code = "";
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                // The sale's ids, date, bill type, machno, mallbillid and three amounts are all
                // sent as text.
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-2005655446 ^ -2005652180), master.saleid);
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1592297173 ^ 1592298721), master.billno);
                // billdate is formatted with a fixed format string before sending.
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1268333269 ^ -1268327295), master.billdate.ToString(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(287905469 - 399140844) ^ -111238511)));
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1350282210 ^ 1350271022), master.billtype.ToString());
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1750640364 ^ -1750644266), master.machno);
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(789247299 + 1582116951) ^ -1923582790), master.mallbillid);
                // Amounts use the parameterless ToString, which for numeric types formats with the
                // current culture.
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(789247299 + 1582116951) ^ -1923596698), master.amt.ToString());
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(576088632 ^ 576076544), master.retailamt.ToString());
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1829400480 ^ 1829388014), master.dscamt.ToString());
                // This call passes 5 as the last argument, where the other calls pass 10.
                string responseStr = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(2137048806 ^ 1713422332 ^ 423635012), data, sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1977953161 ^ -1977973293), 5);

                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    JObject j = (JObject)JsonConvert.DeserializeObject(responseStr, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(j))
                    {
                        // Unlike the other methods, success is set only when the accepted reply
                        // also carries a non-blank code field. An accepted reply without it
                        // returns false with an empty message.
                        if (j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1297116082 ^ -1287185734 ^ -32016100)] != null && !string.IsNullOrWhiteSpace(j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1922998993 ^ -1923001029)].ToString()))
                        {
                            success = true;
                            code = j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1997126448 << 1 ^ -300712332)].ToString();
                        }
                    }
                    else
                    {
                        msg = j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1062701075 ^ 1062699099)].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1781418102 ^ -1781406138) + e.ToString());
            }
            // The short code travels as the third constructor argument and is empty on any
            // failure.
            return new BusinessResult(success, msg , code);
        }
    }
}
