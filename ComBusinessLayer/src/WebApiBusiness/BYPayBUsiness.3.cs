/*
 * Builds signed requests for a payment gateway and reads its XML replies. It covers QR-code
 * payment, barcode payment, order query, refund, refund query and order close. Each of those
 * operations follows the same path: collect the terminal serial, a 32-character random string, the
 * shop id and call-specific fields in a dictionary; sign them with CreateSign; add the sign; sort
 * with SortDictionary; log; post to BYPayURI; then read a two-level status from the reply's first
 * XML node into a PaymentResult. Terminal serial, terminal key and shop id are read lazily from
 * CommBusiness.systemParam and kept in static fields, so once cached they no longer follow
 * configuration changes. Barcode payment posts through HttpRequestLoading, which runs the request
 * on a background worker and shows a waiting dialog only when no reply has arrived during a short
 * polling window.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Xml;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// Every member is static, so the cached terminal and shop fields below are shared by all
    /// callers in the process and are filled on first use.
    /// </summary>
    public class BYPayBusiness
    {
        /// <summary>
        /// Used only by GetShopId, as a fallback when the shop id in the system parameters is
        /// blank.
        /// </summary>
        private static ComBusinessLayer.IBaseBusiness.IStoreBusiness storeBusiness = new ComBusinessLayer.BaseBusiness.StoreBusiness();

        /// <summary>
        /// Endpoint that every request in this class is posted to; it is also written in front of
        /// the query string in each request log line.
        /// </summary>
        public static string BYPayURI = OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(293759840 + 13209716) ^ 306942610);

        /// <summary>
        /// Callback address sent as a parameter with both payment requests, PayQrcode and
        /// PayBarcode.
        /// </summary>
        public static string notify_url = OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-134721326 ^ 992851314 ^ -858420182);

        public static string WeiChat = OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(~-1944294776 ^ 1944308727);

        public static string Alipay = OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1788571084 ^ -847550021 ^ -1478468893);

        /// <summary>
        /// Filled by GetTerminalSn from the store information the first time it is blank; it stays
        /// null until then.
        /// </summary>
        private static string terminalSn = null;

        /// <summary>
        /// Filled by GetTerminalKey; CreateSign appends it to the signed content, so a wrong value
        /// here makes every signature wrong.
        /// </summary>
        private static string terminalKey = null;

        /// <summary>
        /// Holds the rewritten bill number of the most recent PayBarcode call; it is set before the
        /// request is sent, so it is updated even when the payment fails.
        /// </summary>
        private static string clientSNNew = null;

        /// <summary>
        /// Cache for GetShopId; it stays blank, and lookup is retried on each call, until some
        /// source yields a non-blank id.
        /// </summary>
        private static string shopId = null;

        /// <summary>
        /// Posts dicParam to url on a BackgroundWorker owned by a BusLoadingWait and returns the
        /// response text. The caller gets the text at once if it arrives during the short polling
        /// window; otherwise the waiting dialog is shown modally. It returns "" when the dialog
        /// result is false, and rethrows any exception the worker captured.
        /// </summary>
        public static string HttpRequestLoading(string url, Dictionary<string, string> dicParam, string loadingtext = "", int timeout = 0)
		{
			// This object is the only channel between the calling thread and the worker. DoRequest
			// writes Result or Error on it, and the loop below reads those fields.
			BYPayBusiness.HttpRequestState state = new BYPayBusiness.HttpRequestState();
			state.Url = url;
			state.Params = dicParam;
			state.Timeout = timeout;
			state.Result = null;
			// A blank loading text is replaced with a default message before the dialog is
			// created.
			if (string.IsNullOrWhiteSpace(loadingtext))
			{
				loadingtext = OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(~-2039419496 ^ 2039437119);
			}
			state.Error = null;
			BusLoadingWait busLoadingWait = new BusLoadingWait(loadingtext);
			// DoRequest must be attached before RunBWAsyn starts the worker, or the worker would
			// run with no handler and Result would never be set.
			busLoadingWait.BWAsyn.DoWork += new System.ComponentModel.DoWorkEventHandler(state.DoRequest);
			busLoadingWait.RunBWAsyn();
			// Busy-polls until the TimeOutService built with 500 reports timeout. It leaves early
			// only when Result becomes non-null, so a request that fails waits out the whole
			// window before its error is rethrown below.
			TimeOutService timeOutService = new TimeOutService(500);
			while (!timeOutService.isTimeOutByMilliseconds())
			{
				if (state.Result != null)
				{
					break;
				}
			}
			// An exception captured by the worker is thrown on the calling thread, so callers see
			// HTTP failures such as WebException as if the post had run inline.
			if (state.Error != null)
			{
				throw state.Error;
			}
			// No reply yet, so the modal dialog is shown and blocks here until it closes; the
			// worker may still complete during that time.
			if (state.Result == null)
			{
				bool? flag = busLoadingWait.ShowDialog();
				// The worker may have failed while the dialog was open, so Error is checked again
				// after the dialog closes.
				if (state.Error != null)
				{
					throw state.Error;
				}
				bool flag2 = false;
				// True only when the dialog result is exactly false; a null or true result falls
				// through and returns whatever Result holds, which can still be null.
				if (flag.GetValueOrDefault() == flag2 & flag.HasValue)
				{
					return "";
				}
			}
			return state.Result;
		}

        /// <summary>
        /// Turns sale lines into a JSON array for one pay way. Each entry holds the product code,
        /// the product name cleaned by ReplaceProductName, the quantity and the price in minor
        /// units. The result is a bare array, unlike the ZFB and YL variants, which wrap the list
        /// in an object.
        /// </summary>
        public static string GetWXGoodsDetail(ObservableCollection<Models.DtoModels.t_sale_detail_tmpDto> list)
        {
            List<Dictionary<object, object>> list2 = new List<Dictionary<object, object>>();
            foreach (Models.DtoModels.t_sale_detail_tmpDto current in list)
            {
                // Lines with a blank product code are dropped, so a list made only of such lines
                // produces "".
                if (!(string.IsNullOrWhiteSpace(current.productcode)))
                {
                    Dictionary<object, object> dictionary = new Dictionary<object, object>();
                    dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-184765349 ^ -184755041), current.productcode);
                    dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(748225458 ^ 748252010), BYPayBusiness.ReplaceProductName(current.productname));
                    dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(690959683 ^ 690970035), current.qty);
                    // The price is rounded to two places with the default decimal rounding, which
                    // rounds to even, then multiplied by 100. For example, 12.345 becomes 12.34
                    // and then 1234.00, while 12.355 becomes 12.36 and then 1236.00.
                    dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(580700502 ^ 580690002), Math.Round(current.rrprice, 2) * 100m);
                    list2.Add(dictionary);
                }
            }
            // An empty string, rather than "[]", lets PayBarcode's IsNullOrWhiteSpace check leave
            // the detail parameter out entirely.
            if (list2.Count > 0)
            {
                return JsonConvert.SerializeObject(list2);
            }
            return "";
        }

        /// <summary>
        /// Same line filter and fields as GetWXGoodsDetail, but the price is sent as the rounded
        /// decimal in major units, converted to a string. The list is serialized under a single key
        /// inside an outer object.
        /// </summary>
        public static string GetZFBGoodsDetail(ObservableCollection<Models.DtoModels.t_sale_detail_tmpDto> list)
        {
            List<Dictionary<object, object>> list2 = new List<Dictionary<object, object>>();
            foreach (Models.DtoModels.t_sale_detail_tmpDto current in list)
            {
                if (!(string.IsNullOrWhiteSpace(current.productcode)))
                {
                    Dictionary<object, object> dictionary = new Dictionary<object, object>();
                    dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1106984468 ^ -1106990808), current.productcode);
                    dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1436074524 ^ -397730519 ^ -1110198291), BYPayBusiness.ReplaceProductName(current.productname));
                    dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-513148858 >> 3 ^ -64137224), current.qty);
                    // decimal.ToString() uses the current culture, so the decimal separator in
                    // this field follows the machine's regional settings. For example, 12.345
                    // rounds to 12.34 and is sent as the string form of 12.34, not as 1234.
                    dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1436417395 ^ 1436390519), Math.Round(current.rrprice, 2).ToString());
                    list2.Add(dictionary);
                }
            }
            if (list2.Count > 0)
            {
                // The wrapper object has exactly one entry, whose value is the list built above.
                return JsonConvert.SerializeObject(new Dictionary<object, object>
                {

                    {
                        OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(855426652 ^ 855418780),
                        list2
                    }
                });
            }
            return "";
        }

        /// <summary>
        /// Removes a fixed series of substrings from a product name before it goes into a
        /// goods-detail payload. Null, empty or whitespace names are returned unchanged.
        /// </summary>
        public static string ReplaceProductName(string productName)
        {
            string productName2 = productName;
            if (string.IsNullOrWhiteSpace(productName2))
            {
                return productName2;
            }
            // Seven check-and-remove steps run in order. Each step runs IndexOf and, on a hit,
            // removes every occurrence through Replace with "". Later steps see the output of
            // earlier ones, so reordering them can change the result when the removed strings
            // overlap.
            if (productName2.IndexOf(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1225514553 ^ 1225504555)) >= 0)
            {
                productName2 = productName2.Replace(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-(1759342281)) ^ -1759315931), "");
            }
            if (productName2.IndexOf(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1898262083 ^ 1898268507)) >= 0)
            {
                productName2 = productName2.Replace(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1607226211 ^ -1607219835), "");
            }
            if (productName2.IndexOf(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-(674239548)) ^ -674266406)) >= 0)
            {
                productName2 = productName2.Replace(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(35748347 ^ 35721445), "");
            }
            if (productName2.IndexOf(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-801922747 ^ -801912735)) >= 0)
            {
                productName2 = productName2.Replace(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-(293509115)) ^ -293535455), "");
            }
            if (productName2.IndexOf(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-(1441233587)) ^ -1441207193)) >= 0)
            {
                productName2 = productName2.Replace(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-301494309 ^ -301472015), "");
            }
			if (productName2.IndexOf(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1898262083 ^ 1898278957)) >= 0)
			{
				productName2 = productName2.Replace(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1788571084 ^ -847550021 ^ -1478469095), "");
			}
			if (productName2.IndexOf(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(934707642 ^ 934723724)) >= 0)
			{
				productName2 = productName2.Replace(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-(949818471)) ^ -949835089), "");
			}
			// The result can be shorter than the input or empty, but it is never null unless the
			// input was null.
			return productName2;
        }

        /// <summary>
        /// Same filter and fields as GetWXGoodsDetail, including the price rounded and multiplied
        /// by 100, but the list is wrapped under one key in an outer object, as in
        /// GetZFBGoodsDetail.
        /// </summary>
        public static string GetYLGoodsDetail(ObservableCollection<Models.DtoModels.t_sale_detail_tmpDto> list)
        {
            List<Dictionary<object, object>> list2 = new List<Dictionary<object, object>>();
            foreach (Models.DtoModels.t_sale_detail_tmpDto current in list)
            {
                if (!(string.IsNullOrWhiteSpace(current.productcode)))
                {
                    Dictionary<object, object> dictionary = new Dictionary<object, object>();
                    dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-394769900 ^ -394760310), current.productcode);
                    dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1653798409 ^ 1653789109), BYPayBusiness.ReplaceProductName(current.productname));
                    dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1157041155 ^ -1157063923), current.qty);
                    // For example, a rrprice of 8.5 rounds to 8.50 and is sent as 850.00.
                    dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(892785744 ^ 892779860), Math.Round(current.rrprice, 2) * 100m);
                    list2.Add(dictionary);
                }
            }
            if (list2.Count > 0)
            {
                return JsonConvert.SerializeObject(new Dictionary<object, object>
                {

                    {
                        OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-1796105149 + 1736720887) ^ -59394294),
                        list2
                    }
                });
            }
            return "";
        }

        /// <summary>
        /// 二维码支付
        /// </summary>
        public static Models.PayModels.PaymentResult PayQrcode(string billno, string amount, string payway)
        {
            // Requests a QR code for billno and amount with the given pay way. On success it fills
            // OrderNo, QrCode, PaymentNo and a converted PayWay. Any exception, including a
            // missing XML node, ends up only as Message, with Success false.
            Models.PayModels.PaymentResult paymentResult = new Models.PayModels.PaymentResult();
            paymentResult.Success = false;
            paymentResult.Message = "";
            try
            {
                string machNodi = GetTerminalSn();
                string oldRandomStr = ComBusinessLayer.BaseBusiness.CommBusiness.GetRandomString(32);
                // Hyphens become 'Z', then a separator and the current time of day, in a fixed
                // format, are appended. Repeated calls for the same bill therefore send different
                // order numbers; for example, "A-1" becomes "AZ1" followed by the suffix.
                billno = billno.Replace('-', 'Z');
                billno = (billno + OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1653798409 ^ 1653778681) + DateTime.Now.TimeOfDay.ToString(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-133899435 + -1085004593) ^ -1218879790)));
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(543221287 >> 5 ^ 16996407), OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(657067323 ^ 657084963));
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-(1759342281)) ^ -1759326713), payway);
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1140746751 ^ -1140733629), machNodi);
                // A parameter with an empty value is still added, so it takes part in the
                // signature and is posted.
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-133899435 + -1085004593) ^ -1218879624), "");
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1839604363 ^ 812792904 ^ -1574191537), billno);
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-(1441233587)) ^ -1441211681), amount);
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1839604363 ^ 812792904 ^ -1574191457), OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(1551987320 - 770124227) ^ 781861321));
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-4816194 ^ 1163910027 ^ -1159133553), BYPayBusiness.notify_url);
                // The external IP is added only when it differs from one fixed value, so the
                // parameter set, and with it the signature input, can vary between calls.
                string xipAddress = ComBusinessLayer.BaseBusiness.CommBusiness.GetExternalIPAddress(true);
                if (!xipAddress.Equals(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1315776471 << 1 ^ 1663430528)))
                {
                    dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(204679751 << 5 ^ -2040195326), xipAddress);
                }
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(35898807 ^ 35887695), OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1028927334 ^ -1028935522));
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-1994100286 + 2091995039) ^ 97881955), oldRandomStr);
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-165992623 ^ -165984445), BYPayBusiness.GetAccept());
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-1796105149 + 1736720887) ^ -59392480), BYPayBusiness.GetShopId());
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-(293509115)) ^ -293510817), ComBusinessLayer.BaseBusiness.CommBusiness.GetMachNo());
                // The sign must be computed before the sign key is added; Dictionary.Add throws on
                // a duplicate key, so this step cannot be repeated on the same dictionary.
                string mdStr = BYPayBusiness.CreateSign(dictionary);
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(~-1741281406 ^ 1741266031), mdStr);
                // Sorted copy that is actually posted; the unsorted dictionary is still used for
                // the log line.
                Dictionary<string, string> dicParam = BYPayBusiness.SortDictionary(dictionary);
                // Unlike PayBarcode, PayQuery, Refund and RefundQuery, this log line is built from
                // the dictionary after the sign was added.
                SeviceLayer.Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-(1441233587)) ^ -1441208985) + BYPayBusiness.BYPayURI + BYPayBusiness.BuildQueryString(dictionary) + OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1931018034 ^ -1930993570));
                // Posts directly with a fixed 30 rather than GetTimeout, and without the waiting
                // dialog used by PayBarcode.
                string xmlStr = HttpUtils.httpPost(BYPayBusiness.BYPayURI, dicParam, 30);
                SeviceLayer.Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(537746913 >> 5 ^ 16779897) + xmlStr + OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1470809244 ^ -1470800908));
                // A blank reply leaves Success false and Message "", and AppendTerminalInfo leaves
                // an empty message unchanged.
                if (!string.IsNullOrWhiteSpace(xmlStr))
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(xmlStr);
                    // Only the document's first child is read. SelectSingleNode returns null for a
                    // missing node, and the following InnerText access then throws into the catch
                    // below.
                    XmlNode xmlNode = xmlDocument.FirstChild;
                    // First level: the transport-level code must equal its expected value;
                    // otherwise the outer message node is reported.
                    if (xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1931018034 ^ -1930993664)).InnerText.Equals(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-500468383 << 3 ^ 291218036)))
                    {
                        // Second level: the business result must also match before the payment
                        // counts as successful.
                        if (xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-597766361 ^ -597774397)).InnerText.Equals(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(2015937647 >> 2 ^ 503986279)))
                        {
                            paymentResult.Success = true;
                            paymentResult.OrderNo = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(1408265616 - 1904390321) ^ -496116703)).InnerText;
                            paymentResult.QrCode = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(580700502 ^ 580692086)).InnerText;
                            paymentResult.PaymentNo = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(~718786688 ^ -718770163)).InnerText;
                            // The PayWay is converted from the requested pay way, not from the
                            // reply.
                            paymentResult.PayWay = BYPayBusiness.ConvertPayWay(payway);
                        }
                        else
                        {
                            paymentResult.Message = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-(1759342281)) ^ -1759318011)).InnerText;
                        }
                    }
                    else
                    {
                        paymentResult.Message = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1113902552 ^ -1113894048)).InnerText;
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure path here sets only Message; IsException and IsWebException stay
                // at their defaults.
                paymentResult.Message = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1137125095 ^ -963974161 ^ 2058507178) + ex.ToString());
            }
            // Every exit passes through this step, so any non-blank message gains the terminal
            // serial suffix.
            paymentResult.Message = BYPayBusiness.AppendTerminalInfo(paymentResult.Message);
            return paymentResult;
        }

        public static Models.PayModels.PaymentResult PayBarcode(string billno, string amount, string auth_code, string payway, ObservableCollection<Models.DtoModels.t_sale_detail_tmpDto> detailList)
        {

            // Charges a customer's scanned auth_code through HttpRequestLoading. It can attach
            // goods details for three pay ways. A reply that cannot be obtained, other than a
            // connect failure, is reported as a success with status 0 and the caller's own bill
            // number, so the caller can go on with that number.
            Models.PayModels.PaymentResult paymentResult = new Models.PayModels.PaymentResult();
            paymentResult.Success = false;
            paymentResult.Message = "";
            try
            {
                string machNodi = GetTerminalSn();
                string oldRandomStr = ComBusinessLayer.BaseBusiness.CommBusiness.GetRandomString(32);
                // Same rewrite as in PayQrcode: '-' becomes 'Z', then a separator and a time
                // suffix are added. The result is stored in clientSNNew before any network call.
                billno = billno.Replace('-', 'Z');
                billno = (billno + OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(715955975 ^ 715964919) + DateTime.Now.TimeOfDay.ToString(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(537746913 >> 5 ^ 16790553)));
                BYPayBusiness.clientSNNew = billno;
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-500468383 << 3 ^ 291238926), OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1296893318 ^ 1296917526));
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1296893318 ^ 1296915126), payway);
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-133899435 + -1085004593) ^ -1218879642), machNodi);
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-(-252494828)) ^ 252484784), "");
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1186141164 << 3 ^ -899203118), billno);
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1113902552 ^ -1113887302), amount);
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(934707642 ^ 934731288), OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1414369665 >> 4 ^ -88395877));
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(293759840 + 13209716) ^ 306947182), BYPayBusiness.notify_url);
                string xipAddress = ComBusinessLayer.BaseBusiness.CommBusiness.GetExternalIPAddress(true);
                if (!xipAddress.Equals(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(115250591 ^ 115264077)))
                {
                    dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-184776998 ^ 1546923569 ^ -1463224567), xipAddress);
                }
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(715955975 ^ 715964671), OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(804010031 ^ 804018589));
                // The scanned code is a signed parameter like the others, so it must be added
                // before CreateSign.
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1097953694 ^ -1097948760), auth_code);
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1644091907 ^ 1644073985), oldRandomStr);
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(2091929208 + -359142173) ^ 1732795209), BYPayBusiness.GetAccept());
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-218847706 ^ -218839492), BYPayBusiness.GetShopId());
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-1796105149 + 1736720887) ^ -59386016), ComBusinessLayer.BaseBusiness.CommBusiness.GetMachNo());

                // Goods details are attached only when the pay way matches, the matching upload
                // flag in systemParam equals its enabled value, detailList is not null, and the
                // built JSON is not blank. A list whose lines all lack product codes therefore
                // adds nothing.
                if (payway == OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-134721326 ^ 992851314 ^ -858408160) && ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.uploadWXGoodsFlag == OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-165992623 ^ -165993845) && detailList != null)
                {
                    string detailstr = BYPayBusiness.GetWXGoodsDetail(detailList);
                    if (!string.IsNullOrWhiteSpace(detailstr))
                    {
                        dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1607226211 ^ -1607217827), detailstr);
                    }
                }
                if (payway == OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(715955975 ^ 715964819) && ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.uploadZFBGoodsFlag == OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-651643156 ^ -651644106) && detailList != null)
                {
                    string detailstr2 = BYPayBusiness.GetZFBGoodsDetail(detailList);
                    if (!string.IsNullOrWhiteSpace(detailstr2))
                    {
                        dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-513148858 >> 3 ^ -64135468), detailstr2);
                    }
                }
                if (payway == OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1538521490 ^ -1538500414) && ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.uploadYLGoodsFlag == OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-983707691 - -1268546631) ^ 284838342) && detailList != null)
                {
                    string detailstr3 = BYPayBusiness.GetYLGoodsDetail(detailList);
                    if (!string.IsNullOrWhiteSpace(detailstr3))
                    {
                        dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1467580941 ^ 1467605965), detailstr3);
                    }
                }
                // The copy is taken before the sign is added, so the log line written from it
                // leaves the sign out.
                Dictionary<string, string> dictionary2 = new Dictionary<string, string>(dictionary);
                string mdStr = BYPayBusiness.CreateSign(dictionary);
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-(-252494828)) ^ 252479486), mdStr);
                Dictionary<string, string> dicParam = BYPayBusiness.SortDictionary(dictionary);
                SeviceLayer.Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(35748347 ^ 35724279) + BYPayBusiness.BYPayURI + BYPayBusiness.BuildQueryString(dictionary2) + OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(2099507803 ^ 2099483339));
                // The configured timeout is passed on; if the user closes the waiting dialog with
                // a false result, the reply is "" and takes the empty-reply branch below.
                string xmlStr = BYPayBusiness.HttpRequestLoading(BYPayBusiness.BYPayURI, dicParam, ComBusinessLayer.BaseBusiness.ConstantMessages.AliPayingWarning, BYPayBusiness.GetTimeout());
                SeviceLayer.Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-394769900 ^ -394778548) + xmlStr + OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-(1441233587)) ^ -1441208867));
                // The parsing rules match PayQrcode, except that missing optional nodes are
                // checked for null before they are read.
                if (!string.IsNullOrWhiteSpace(xmlStr))
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(xmlStr);
                    XmlNode xmlNode = xmlDocument.FirstChild;
                    if (xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1717425904 ^ 1717417534)).InnerText.Equals(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(690959683 ^ 690961471)))
                    {
                        if (xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1931018034 ^ -1930993622)).InnerText.Equals(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(~718786688 ^ -718789117)))
                        {
                            paymentResult.Success = true;
                            paymentResult.OrderNo = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-(-661415701)) ^ 661391339)).InnerText;
                            paymentResult.PaymentNo = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1653798409 ^ 1653778811)).InnerText;
                            paymentResult.PayWay = BYPayBusiness.ConvertPayWay(payway);
                            // When the requested pay way converts to a blank value and the reply
                            // carries its own pay-way node, that value is converted instead.
                            if (string.IsNullOrWhiteSpace(paymentResult.PayWay) && xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(~-408766802 ^ 408753761)) != null)
                            {
                                paymentResult.PayWay = BYPayBusiness.ConvertPayWay(xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(290877931 ^ 290860763)).InnerText);
                            }

                            // The status is parsed only when its node exists and is not blank;
                            // otherwise LeShuaOrderStatus keeps its default. Convert.ToInt32
                            // throws on non-numeric text, and that error lands in the general
                            // catch.
                            if (xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1414369665 >> 4 ^ -88407733)) != null && !string.IsNullOrWhiteSpace(xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(524092718 ^ 524100226)).InnerText))
                            {
                                paymentResult.LeShuaOrderStatus = Convert.ToInt32(xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(537746913 >> 5 ^ 16796995)).InnerText);
                            }
                            // ClientSN mirrors PaymentNo on every path that sets PaymentNo.
                            paymentResult.ClientSN = paymentResult.PaymentNo;
                            // A message node in the reply is copied even on success, so a
                            // successful result can carry a non-empty Message, which is then
                            // suffixed with the terminal serial.
                            if (xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-1994100286 + 2091995039) ^ 97886249)) != null && !string.IsNullOrWhiteSpace(xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1809682591 >> 3 ^ -226218844)).InnerText))
                            {
                                paymentResult.Message = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(715955975 ^ 715980367)).InnerText;
                            }
                        }
                        else
                        {
                            // On a business failure the payment number is still read from the
                            // reply; if that node is missing, the resulting exception goes to the
                            // general catch.
                            paymentResult.Message = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1106984468 ^ -1106992930)).InnerText;
                            paymentResult.PaymentNo = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-106494315 ^ -106472985)).InnerText;
                            paymentResult.ClientSN = paymentResult.PaymentNo;
                        }
                    }
                    else
                    {
                        paymentResult.Message = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1097953694 ^ -1097928918)).InnerText;
                    }
                }
                else
                {
                    // An empty reply is flagged as a web exception but not as a connect failure,
                    // so the fallback at the end marks the call successful with status 0.
                    paymentResult.IsWebException = true;
                    paymentResult.Message = OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(690959683 ^ 690968529);
                }
            }
            catch (System.Net.WebException ex)
            {

                // IsConnectServerFail is set only when the exception message contains one fixed
                // string; only that case is excluded from the success fallback below.
                paymentResult.IsWebException = true;
                paymentResult.Message = ex.Message;
                if (paymentResult.Message.Contains(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-(-252494828)) ^ 252485978)))
                {
                    paymentResult.IsConnectServerFail = true;
                }
                SeviceLayer.Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1414369665 >> 4 ^ -88390175) + ex.Status.ToString() + OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(934707642 ^ 934727642) + ex.ToString());
            }
            catch (Exception ex2)
            {
                // Non-web exceptions, such as XML parse errors, missing nodes or a bad status
                // number, set IsException and never trigger the fallback.
                paymentResult.IsException = true;
                paymentResult.Message = ex2.Message;
                SeviceLayer.Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(~-2039419496 ^ 2039443761) + ex2.ToString());
            }
            // Set on every path, including failures, to the rewritten bill number that was sent.
            paymentResult.ClientSNCheck = billno;
            paymentResult.Message = BYPayBusiness.AppendTerminalInfo(paymentResult.Message);
            // For example, a timeout gives IsWebException true and IsConnectServerFail false, so
            // the result becomes Success true with LeShuaOrderStatus 0 and PaymentNo and ClientSN
            // both equal to billno. A refused connection whose message contains the marker keeps
            // Success false.
            if (paymentResult.IsWebException && !paymentResult.IsConnectServerFail)
            {
                paymentResult.Success = true;
                paymentResult.LeShuaOrderStatus = 0;
                paymentResult.PaymentNo = billno;
                paymentResult.ClientSN = billno;
            }
            return paymentResult;
        }

        /// <summary>
        /// 商户订单查询
        /// </summary>
        /// <param name="third_order_id"></param>
        /// <returns></returns>
        public static Models.PayModels.PaymentResult PayQuery(string third_order_id)
        {
            // Queries the order third_order_id and fills status, order number, payment number,
            // amount and converted pay way from the reply. Failures that the gateway reports carry
            // status 8, so callers can tell them apart from a status that was never set.
            Models.PayModels.PaymentResult paymentResult = new Models.PayModels.PaymentResult();
            paymentResult.Success = false;
            paymentResult.Message = "";
            try
            {
                string machNodi = BYPayBusiness.GetTerminalSn();
                string oldRandomStr = ComBusinessLayer.BaseBusiness.CommBusiness.GetRandomString(32);
                // Collection-initializer syntax calls Add for each pair, so a duplicate key here
                // would throw just as explicit Add calls do.
                Dictionary<string, string> dictionary = new Dictionary<string, string>
                {

                    {
                        OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1272358975 ^ 504817417 ^ -1438650418),
                        OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1717425904 ^ 1717417340)
                    },

                    {
                        OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-967682434 ^ -967702212),
                        machNodi
                    },

                    {
                        OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-597766361 ^ -597782443),
                        third_order_id
                    },

                    {
                        OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(31364994 - 325758961) ^ -294409837),
                        oldRandomStr
                    },

                    {
                        OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(892785744 ^ 892777546),
                        BYPayBusiness.GetShopId()
                    }
                };
                // Snapshot without the sign, used only for the log line.
                Dictionary<string, string> dictionary2 = new Dictionary<string, string>(dictionary);
                string mdStr = BYPayBusiness.CreateSign(dictionary);
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(~1744345746 ^ -1744363137), mdStr);
                Dictionary<string, string> dicParam = BYPayBusiness.SortDictionary(dictionary);
                SeviceLayer.Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1644091907 ^ 1644083627) + BYPayBusiness.BYPayURI + BYPayBusiness.BuildQueryString(dictionary2) + OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(204679751 << 5 ^ -2040190864));
                // Posted directly with GetTimeout, without the waiting dialog.
                string xmlStr = HttpUtils.httpPost(BYPayBusiness.BYPayURI, dicParam, BYPayBusiness.GetTimeout());
                SeviceLayer.Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1408674597 ^ 1408682197) + xmlStr + OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1718406827 << 6 ^ 1691104720));
                if (!string.IsNullOrWhiteSpace(xmlStr))
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(xmlStr);
                    XmlNode xmlNode = xmlDocument.FirstChild;
                    if (xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1853539989 ^ -1853531739)).InnerText.Equals(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(1408265616 - 1904390321) ^ -496126557)))
                    {
                        if (xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1888833697 ^ 1888825413)).InnerText.Equals(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1357853370 >> 6 ^ -21214647)))
                        {
                            paymentResult.Success = true;
                            // Unlike PayBarcode, the status node is read without a null check, so
                            // a successful reply without it throws and ends in the catch with
                            // Success still true.
                            paymentResult.LeShuaOrderStatus = Convert.ToInt32(xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1221405520 ^ -1221397732)).InnerText);
                            paymentResult.OrderNo = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1098307944 ^ 1098299798)).InnerText;
                            paymentResult.PaymentNo = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(970294454 - 1138024384) ^ -167707772)).InnerText;
                            paymentResult.Amount = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(892785744 ^ 892767170)).InnerText;
                            paymentResult.PayWay = BYPayBusiness.ConvertPayWay(xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1097953694 ^ -1097936558)).InnerText);
                            paymentResult.ClientSN = paymentResult.PaymentNo;
                            // The message node is optional here and is copied only when present.
                            if (xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(855426652 ^ 855418734)) != null)
                            {
                                paymentResult.Message = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-806081176 ^ -806073254)).InnerText;
                            }
                        }
                        else
                        {
                            // Status 8 is set only when an error-code node exists; a business
                            // failure without one keeps the default status and only gets a
                            // message.
                            if (xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(855426652 ^ 855417466)) != null)
                            {
                                paymentResult.ErrorCode = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(576920044 + -119659045) ^ 457268193)).InnerText;
                                paymentResult.LeShuaOrderStatus = 8;
                            }
                            paymentResult.Message = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1809682591 >> 3 ^ -226218786)).InnerText;
                        }
                    }
                    else
                    {
                        // A first-level failure always sets status 8, whatever nodes the reply
                        // holds.
                        paymentResult.LeShuaOrderStatus = 8;
                        paymentResult.Message = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1717425904 ^ 1717417912)).InnerText;
                    }
                }
                else
                {
                    // A blank reply sets a fixed message; Success stays false and the status keeps
                    // its default.
                    paymentResult.Message = OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(2091929208 + -359142173) ^ 1732796261);
                }
            }
            catch (Exception ex)
            {
                paymentResult.Message = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1607226211 ^ -1607218947) + ex.ToString());
            }
            paymentResult.Message = BYPayBusiness.AppendTerminalInfo(paymentResult.Message);
            return paymentResult;


        }

        /// <summary>
        /// 商户退款
        /// </summary>
        /// <param name="third_order_id"></param>
        /// <returns></returns>
        public static Models.PayModels.PaymentResult Refund(string third_order_id, string leshua_order_id, string refund_amount, string original_total_amount)
        {

            // Requests a refund of refund_amount against an order, identified by both the merchant
            // order id and the gateway order id. On success it fills RefundOrderNo. The merchant
            // refund id created here is returned even when the request fails, so RefundQuery can
            // be called later with this result.
            Models.PayModels.PaymentResult paymentResult = new Models.PayModels.PaymentResult();
            paymentResult.Success = false;
            paymentResult.Message = "";
            try
            {
                string machNodi = BYPayBusiness.GetTerminalSn();
                string oldRandomStr = ComBusinessLayer.BaseBusiness.CommBusiness.GetRandomString(32);
                // A new merchant refund id is created on each call, so retrying Refund sends a
                // different id each time.
                string merchantRefundId = BYPayBusiness.GetMerchantRefundId();
                Dictionary<string, string> dictionary = new Dictionary<string, string>
                {

                    {
                        OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-799511081 + -1097161929) ^ -1896657400),
                        OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(715955975 ^ 715979669)
                    },

                    {
                        OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1225514553 ^ 1225490811),
                        machNodi
                    },

                    {
                        OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-1945430268 - 1560328551) ^ 789185263),
                        third_order_id
                    },

                    {
                        OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(1551987320 - 770124227) ^ 781854795),
                        leshua_order_id
                    },

                    {
                        OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-806081176 ^ -806073910),
                        refund_amount
                    },

                    {
                        OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1717425904 ^ 1717416496),
                        merchantRefundId
                    },

                    {
                        OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-651643156 ^ -651636220),
                        original_total_amount
                    },

                    {
                        OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(855426652 ^ 855410782),
                        oldRandomStr
                    },

                    {
                        OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(381638156 ^ 381629974),
                        BYPayBusiness.GetShopId()
                    }
                };
                Dictionary<string, string> dictionary2 = new Dictionary<string, string>(dictionary);
                string mdStr = BYPayBusiness.CreateSign(dictionary);
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1408674597 ^ 1408692023), mdStr);
                // These fields are set before the request is posted, so they survive a later
                // exception and the caller can still follow up with RefundQuery.
                paymentResult.OrderNo = leshua_order_id;
                paymentResult.PaymentNo = third_order_id;
                paymentResult.MerchantRefundId = merchantRefundId;
                Dictionary<string, string> dicParam = BYPayBusiness.SortDictionary(dictionary);
                SeviceLayer.Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(2015937647 >> 2 ^ 503993357) + BYPayBusiness.BYPayURI + BYPayBusiness.BuildQueryString(dictionary2) + OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1186141164 << 3 ^ -899219408));
                // Posted directly with GetTimeout and no waiting dialog.
                string xmlStr = HttpUtils.httpPost(BYPayBusiness.BYPayURI, dicParam, BYPayBusiness.GetTimeout());
                SeviceLayer.Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(580700502 ^ 580693004) + xmlStr + OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-983707691 - -1268546631) ^ 284830860));
                if (!string.IsNullOrWhiteSpace(xmlStr))
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(xmlStr);
                    XmlNode xmlNode = xmlDocument.FirstChild;
                    if (xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(~136359317 ^ -136367452)).InnerText.Equals(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1050078896 ^ 1566862342 ^ -1676839894)))
                    {
                        if (xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-184776998 ^ 1546923569 ^ -1463236593)).InnerText.Equals(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1717425904 ^ 1717428108)))
                        {
                            paymentResult.Success = true;
                            // RefundOrderNo is set only here. A failed refund leaves it blank, and
                            // RefundQuery then leaves that parameter out.
                            paymentResult.RefundOrderNo = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1028927334 ^ -1028943896)).InnerText;
                            paymentResult.OrderNo = leshua_order_id;
                            paymentResult.PaymentNo = third_order_id;
                        }
                        else
                        {
                            // A business failure reports only the reply's message node; Success
                            // stays false.
                            paymentResult.Message = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-(949818471)) ^ -949843285)).InnerText;
                        }
                    }
                    else
                    {
                        paymentResult.Message = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(290877931 ^ 290853027)).InnerText;
                    }
                }
                else
                {
                    paymentResult.Message = OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1315776471 << 1 ^ 1663423966);
                }
            }
            catch (Exception ex)
            {
                paymentResult.Message = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(657067323 ^ 657090705) + ex.ToString());
            }
            paymentResult.Message = BYPayBusiness.AppendTerminalInfo(paymentResult.Message);
            return paymentResult;



        }

        /// <summary>
        /// 退款查询
        /// </summary>
        /// <param name="third_order_id"></param>
        /// <returns></returns>
        public static Models.PayModels.PaymentResult RefundQuery(string third_order_id, string leshua_order_id, Models.PayModels.PaymentResult queryResult)
        {
            // Queries the state of a refund using the ids returned by an earlier Refund, passed in
            // as queryResult. A null queryResult throws on the first field access and is reported
            // through the catch as Message.
            Models.PayModels.PaymentResult paymentResult = new Models.PayModels.PaymentResult();
            paymentResult.Success = false;
            paymentResult.Message = "";
            try
            {
                string machNodi = BYPayBusiness.GetTerminalSn();
                string oldRandomStr = ComBusinessLayer.BaseBusiness.CommBusiness.GetRandomString(32);
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1788571084 ^ -847550021 ^ -1478468751), OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(35748347 ^ 35724327));
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1296893318 ^ 1296915140), machNodi);
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1653798409 ^ 1653778811), third_order_id);
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-500976242 ^ -500968080), leshua_order_id);
                // MerchantRefundId is always sent; a blank RefundOrderNo is left out, so the
                // signed set has one parameter fewer in that case.
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(524092718 ^ 524116462), queryResult.MerchantRefundId);
                if (!string.IsNullOrWhiteSpace(queryResult.RefundOrderNo))
                {
                    dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1538521490 ^ -1538497642), queryResult.RefundOrderNo);
                }
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-184765349 ^ -184747431), oldRandomStr);
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1097953694 ^ -1097929096), BYPayBusiness.GetShopId());

                // Snapshot without the sign, used only for the log line.
                Dictionary<string, string> dictionary2 = new Dictionary<string, string>(dictionary);
                string mdStr = BYPayBusiness.CreateSign(dictionary);
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(204679751 << 5 ^ -2040197902), mdStr);
                Dictionary<string, string> dicParam = BYPayBusiness.SortDictionary(dictionary);
                SeviceLayer.Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(537746913 >> 5 ^ 16780531) + BYPayBusiness.BYPayURI + BYPayBusiness.BuildQueryString(dictionary2) + OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1199538585 << 1 ^ 1895865438));
                string xmlStr = HttpUtils.httpPost(BYPayBusiness.BYPayURI, dicParam, BYPayBusiness.GetTimeout());
                SeviceLayer.Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1281626504 ^ 1281652706) + xmlStr + OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(~-1741281406 ^ 1741273325));
                if (!string.IsNullOrWhiteSpace(xmlStr))
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(xmlStr);
                    XmlNode xmlNode = xmlDocument.FirstChild;
                    if (xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1186141164 << 3 ^ -899219346)).InnerText.Equals(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(804010031 ^ 804008275)))
                    {
                        if (xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(1962210523 + 1353077955) ^ -979687046)).InnerText.Equals(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(35748347 ^ 35745927)))
                        {
                            paymentResult.Success = true;
                            // The status is parsed before the inner try, so a non-numeric value
                            // escapes to the outer catch, where Success has already been set to
                            // true.
                            paymentResult.LeShuaOrderStatus = Convert.ToInt32(xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1137125095 ^ -963974161 ^ 2058491226)).InnerText);
                            // Failures while reading these extra fields are only logged; Success
                            // and the status stay as already set, and the later fields remain at
                            // their defaults.
                            try
                            {

                                if (xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1436074524 ^ -397730519 ^ -1110197869)) != null)
                                {
                                    paymentResult.RefundOrderNo = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1272358975 ^ 504817417 ^ -1438656914)).InnerText;
                                }
                                paymentResult.OrderNo = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1888833697 ^ 1888825439)).InnerText;
                                paymentResult.PaymentNo = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(381638156 ^ 381618558)).InnerText;
                                if (xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(35748347 ^ 35726953)) != null)
                                {
                                    paymentResult.Amount = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(1962210523 + 1353077955) ^ -979692020)).InnerText;

                                }
                            }
                            catch (Exception ex1)
                            {
                                SeviceLayer.Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-(-1810432829)) ^ 1810457985) + ex1.ToString());
                            }
                        }
                        else
                        {
                            // Business failure: only the reply's message is kept, and the status
                            // keeps its default.
                            paymentResult.Message = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-651643156 ^ -651634722)).InnerText;
                        }
                    }
                    else
                    {
                        // First-level failure: only the outer message node is reported.
                        paymentResult.Message = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1853539989 ^ -1853532125)).InnerText;
                    }
                }
                else
                {
                    paymentResult.Message = OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(115250591 ^ 115274565);
                }
            }
            catch (Exception ex)
            {
                paymentResult.Message = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1414369665 >> 4 ^ -88391195) + ex.ToString());
            }
            paymentResult.Message = BYPayBusiness.AppendTerminalInfo(paymentResult.Message);
            return paymentResult;
        }

        //关闭订单
        public static Models.PayModels.PaymentResult CloseOrder(string third_order_id)
        {
            // Asks the gateway to close order third_order_id. On success it fills status, order
            // and payment numbers, amount and, when present, the pay way. On a business failure it
            // keeps the error code, the message and, when present, the payment number.
            Models.PayModels.PaymentResult paymentResult = new Models.PayModels.PaymentResult();
            paymentResult.Success = false;
            paymentResult.Message = "";
            try
            {
                string machNodi = BYPayBusiness.GetTerminalSn();
                string oldRandomStr = ComBusinessLayer.BaseBusiness.CommBusiness.GetRandomString(32);
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-163192383 ^ -163201337), OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-163192383 ^ -163215619));
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(524092718 ^ 524114540), machNodi);
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(1551987320 - 770124227) ^ 781850567), third_order_id);
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(2015937647 >> 2 ^ 504004377), oldRandomStr);
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-341671993 << 2 ^ -1366712570), GetShopId());
                // Signed before the sign key is added; the log line below is built from the same
                // dictionary, so it includes the sign.
                string mdStr = BYPayBusiness.CreateSign(dictionary);
                dictionary.Add(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1718406827 << 6 ^ 1691095378), mdStr);
                // The sorted copy is what gets posted, with the configured timeout and no waiting
                // dialog.
                Dictionary<string, string> dictionary2 = BYPayBusiness.SortDictionary(dictionary);
                SeviceLayer.Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-(248403621)) ^ -248394227) + BYPayBusiness.BYPayURI + BYPayBusiness.BuildQueryString(dictionary) + OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1547933761 ^ 1547958481));
                string xmlStr = HttpUtils.httpPost(BYPayBusiness.BYPayURI, dictionary2, BYPayBusiness.GetTimeout());
                SeviceLayer.Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1644091907 ^ 1644084641) + xmlStr + OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-166239594 ^ -166264314));
                if (!string.IsNullOrWhiteSpace(xmlStr))
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(xmlStr);
                    XmlNode xmlNode = xmlDocument.FirstChild;
                    if (xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1186141164 << 3 ^ -899219346)).InnerText.Equals(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(855426652 ^ 855428896)))
                    {
                        if (xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1348103957 ^ -1348079601)).InnerText.Equals(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(~1370772268 ^ -1370774097)))
                        {
                            paymentResult.Success = true;
                            // The status, order number, payment number and amount nodes are read
                            // without null checks; a missing node throws into the general catch.
                            paymentResult.LeShuaOrderStatus = Convert.ToInt32(xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-1796105149 + 1736720887) ^ -59377258)).InnerText);
                            paymentResult.OrderNo = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(~1744345746 ^ -1744370285)).InnerText;
                            paymentResult.PaymentNo = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(934707642 ^ 934731464)).InnerText;
                            paymentResult.Amount = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1607226211 ^ -1607208177)).InnerText;
                            // The pay way is optional in this reply and is converted only when
                            // present.
                            if (xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1322559787 ^ -1322579483)) != null)
                            {
                                paymentResult.PayWay = BYPayBusiness.ConvertPayWay(xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-184765349 ^ -184751253)).InnerText);
                            }
                            paymentResult.ClientSN = paymentResult.PaymentNo;
                        }
                        else
                        {
                            // The error-code node is read without a null check, so a failure reply
                            // without it ends in the general catch instead.
                            paymentResult.ErrorCode = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1355480541 ^ 1355454971)).InnerText;
                            paymentResult.Message = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1157041155 ^ -1157066033)).InnerText;
                            // The payment number is copied only when present, and ClientSN follows
                            // it.
                            if (xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-806081176 ^ -806063590)) != null)
                            {
                                paymentResult.PaymentNo = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-(178785383)) ^ -178803477)).InnerText;
                                paymentResult.ClientSN = paymentResult.PaymentNo;
                            }
                        }
                    }
                    else
                    {
                        paymentResult.Message = xmlNode.SelectSingleNode(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1296893318 ^ 1296917710)).InnerText;
                    }
                }
                else
                {
                    paymentResult.Message = OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(339213155 ^ 339188927);
                }
            }
            catch (System.Net.WebException ex)
            {
                // Flags the web failure. Unlike PayBarcode, this does not turn it into a success;
                // Success stays false.
                paymentResult.Message = ex.Message;
                paymentResult.IsWebException = true;
                SeviceLayer.Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-(178785383)) ^ -178807909) + ex.ToString());
            }
            catch (Exception ex)
            {
                paymentResult.Message = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-222340142 ^ -222350460) + ex.ToString());
            }
            paymentResult.Message = BYPayBusiness.AppendTerminalInfo(paymentResult.Message);
            return paymentResult;
        }

        /// <summary>
        /// Returns the bill number of the last PayBarcode call, or null before any such call.
        /// Because the field is static, concurrent payments share it.
        /// </summary>
        public static string GetClientSNNew()
        {
            return clientSNNew;
        }

        /// <summary>
        /// 退款订单号：设备号 + 日期 + 12位随机串
        /// </summary>
        /// <returns></returns>
        public static string GetMerchantRefundId()
        {
            // Concatenates the machine number, the current local time in a fixed format and a
            // 12-character random string; the random part separates ids created at the same moment
            // on the same machine.
            return ComBusinessLayer.BaseBusiness.CommBusiness.GetMachNo() + DateTime.Now.ToString(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-603321362 << 4 ^ -1063201214)) + ComBusinessLayer.BaseBusiness.CommBusiness.GetRandomString(12);
        }

        /// <summary>
        /// Returns the cached terminal serial, filling it from the store information when it is
        /// null, empty or whitespace. A blank configured value is not cached, so each call reads
        /// the configuration again until a real value appears.
        /// </summary>
        private static string GetTerminalSn()
        {

            if (string.IsNullOrWhiteSpace(BYPayBusiness.terminalSn))
            {
                BYPayBusiness.terminalSn = ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.StoreInfo.terminalsn;
            }

            return BYPayBusiness.terminalSn;
        }

        /// <summary>
        /// Same lazy cache pattern as GetTerminalSn, but for the key CreateSign appends to the
        /// signed content.
        /// </summary>
        private static string GetTerminalKey()
        {
            if (string.IsNullOrWhiteSpace(BYPayBusiness.terminalKey))
            {
                BYPayBusiness.terminalKey = ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.StoreInfo.terminalkey;
            }

            return BYPayBusiness.terminalKey;
        }

        /// <summary>
        /// Not cached: it reads the store information on every call and formats the value with
        /// ToString.
        /// </summary>
        private static string GetAccept()
        {
            return ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.StoreInfo.accept.ToString();
        }

        /// <summary>
        /// Falls back to 30 when the configured value is not a number or is not positive.
        /// int.TryParse sets time to 0 on failure, so "abc" gives 0 and then 30, "-5" gives 30, and
        /// "45" gives 45.
        /// </summary>
        private static int GetTimeout()
        {
            int time = 30;
            int.TryParse(ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.WechatPayTimeOutBYPay, out time);
            if (time <= 0)
            {
                time = 30;
            }
            return time;
        }

        /// <summary>
        /// Returns the cached shop id. When it is blank, the id is taken from the system parameters
        /// and, failing that, from the store record found by the current SID through storeBusiness.
        /// </summary>
        private static string GetShopId()
        {

            if (string.IsNullOrWhiteSpace(BYPayBusiness.shopId))
            {
                BYPayBusiness.shopId = ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.StoreInfo.shopid;
                if (string.IsNullOrWhiteSpace(BYPayBusiness.shopId))
                {
                    // The blank shop id is logged before the database fallback runs.
                    SeviceLayer.Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(-(-252494828)) ^ 252485140));
                    // A null store record leaves the id blank, so the same lookup and log entry
                    // repeat on the next call.
                    Models.DBModels.sys_store storeInfo = BYPayBusiness.storeBusiness.GetStoreById(ComBusinessLayer.BaseBusiness.CommBusiness.GetSID().ToString());
                    if (storeInfo != null)
                    {
                        BYPayBusiness.shopId = storeInfo.shopid;
                        // The id found is also written back to the shared system parameters, so
                        // other readers of StoreInfo see it too.
                        ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.StoreInfo.shopid = storeInfo.shopid;
                        SeviceLayer.Log4NetService.NotesToFile(OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-500468383 << 3 ^ 291239234) + JsonConvert.SerializeObject(storeInfo));
                    }
                }
            }
            return BYPayBusiness.shopId;
        }

        /// <summary>
        /// 根据传入的字典排序，生成新的字典
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        private static Dictionary<string, string> SortDictionary(Dictionary<string, string> dic)
        {
            // Orders the entries by key with the default string comparer and copies them into a
            // new dictionary; the input dictionary is not changed. Posting depends on the new
            // dictionary enumerating in that sorted order.
            return dic.OrderBy(p => p.Key).ToDictionary(p => p.Key, o => o.Value);
        }

        /// <summary>
        /// Joins the entries in their current enumeration order, placing a separator between each
        /// key and value and a trailing separator after each pair. Trailing '&amp;' characters are
        /// then trimmed from the end.
        /// </summary>
        private static string BuildQueryString(Dictionary<string, string> dic)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (KeyValuePair<string, string> current in dic)
            {
                stringBuilder.Append(current.Key + OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1898262083 ^ 1898278773) + current.Value + OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(892785744 ^ 892766782));
            }
            // TrimEnd removes every trailing '&', not just one, so an empty final value does not
            // keep its separator.
            return stringBuilder.ToString().TrimEnd(new char[]
            {

                '&'
            });
        }

        /// <summary>
        /// 根据传入的字典排序，拼接成新的url加密，生成sign
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        private static string CreateSign(Dictionary<string, string> dic)
        {
            // The signature covers the entries in key order with the default string comparer, so
            // the input's insertion order does not matter. Any parameter added after this call,
            // such as the sign itself, is not covered.
            var sortedDic = dic.OrderBy(p => p.Key);
            StringBuilder stringBuilder = new StringBuilder();
            foreach (KeyValuePair<string, string> objDic in sortedDic)
            {
                // Each pair is written as the key, a separator, the value and a terminator; null
                // and empty values add nothing between the separators, but their keys are still
                // included.
                stringBuilder.Append(objDic.Key + OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(576920044 + -119659045) ^ 457277169) + objDic.Value + OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(1888833697 ^ 1888816847));
            }
            string content = stringBuilder.ToString();
            // The terminal key is appended after a fixed separator, so both sides must use the
            // same key. A blank key still yields a hash, but one the gateway should not accept.
            string terKey = GetTerminalKey();
            // The hash from Md5 is uppercased before it is sent.
            return SeviceLayer.ServiceHelper.EncryptionUtils.Md5(content + OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-801922747 ^ -801898703) + terKey).ToUpper();
        }

        /// <summary>
        /// Adds the terminal serial, wrapped in fixed prefix and suffix strings, to non-blank
        /// messages. It reads the serial from StoreInfo directly rather than from the terminalSn
        /// cache. Blank or null messages are returned as they are.
        /// </summary>
        private static string AppendTerminalInfo(string message)
        {
            if (!string.IsNullOrWhiteSpace(message))
            {
                return message + OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1607226211 ^ -1607220205) + ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.StoreInfo.terminalsn + OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(817054358 ^ 817048074);
            }
            return message;
        }

        /// <summary>
        /// Maps two gateway pay-way codes in each of four branches to one display value; any other
        /// input, including null, is returned unchanged. Callers can therefore get back the raw
        /// code.
        /// </summary>
        private static string ConvertPayWay(string payWay)
        {
            if (payWay == OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(748225458 ^ 748248370) || payWay == OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(576920044 + -119659045) ^ 457269579))
            {
                return OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(115250591 ^ 115249221);
            }
            if (payWay == OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1931018034 ^ -1930994086) || payWay == OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1097953694 ^ -1097936704))
            {
                return OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(~1370772268 ^ -1370767447);
            }
            if (payWay == OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(2128151034 ^ 1656527391 ^ 476431689) || payWay == OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-394769900 ^ -394783576))
            {
                return OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-184776998 ^ 1546923569 ^ -1463224821);
            }
            if (payWay == OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(unchecked(576920044 + -119659045) ^ 457269507) || payWay == OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1157041155 ^ -1157059281))
            {
                return OYS34Qir39fVIag8bL9K.SMZPqUirM3vrxaSxkkKc.APwirJgW2OJ(-1414369665 >> 4 ^ -88377329);
            }
            return payWay;
        }

        /// <summary>
        /// State passed from HttpRequestLoading to its BackgroundWorker. The calling thread sets
        /// the inputs before the worker starts; DoRequest sets exactly one of Result and Error
        /// unless httpPost returns null without throwing.
        /// </summary>
        private sealed class HttpRequestState
        {
            /// <summary>
            /// Polled by HttpRequestLoading; null means no reply yet, so a null return from
            /// httpPost cannot be told apart from a pending request.
            /// </summary>
            public string Result;

            public string Url;

            public Dictionary<string, string> Params;

            public int Timeout;

            /// <summary>
            /// Captured here instead of being raised inside the worker, so HttpRequestLoading can
            /// rethrow it on the calling thread.
            /// </summary>
            public Exception Error;

			/// <summary>
			/// DoWork handler: performs the blocking post on the worker thread and stores either
			/// the response or the exception.
			/// </summary>
			internal void DoRequest(object s, System.ComponentModel.DoWorkEventArgs e)
			{
				try
				{
					this.Result = HttpUtils.httpPost(this.Url, this.Params, this.Timeout);
				}
				catch (Exception ex)
				{
					this.Error = ex;
				}
			}
		}
    }
}
