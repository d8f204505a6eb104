/*
 * Checks stock for ordered items by posting each item's product id, product name, spec id, spec
 * name and quantity to the server, and returns the server's list of navigateStockDto entries. It
 * follows the same post, parse, isSuccess check and catch-and-log path as ApiSaleTakeBusiness,
 * using the loading variant of the request helper.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiStockBusiness : IApiStockBusiness
    {
        /// <summary>
        /// The request rows are built before the try block. A null list or a null element therefore
        /// throws out of the method instead of coming back as a failed result.
        /// </summary>
        public BusinessResult CheckOrderStock(List<navigateStockDto> list)
        {
            bool success = false;
            string msg = "";
            List<navigateStockDto> navigateList =null;
            List<Dictionary<object, object>> postData = new List<Dictionary<object, object>>();
            foreach (var p in list)
            {
                // Each item becomes a dictionary with five fixed keys, so other navigateStockDto
                // properties are not sent. qty is serialized in its own type rather than as text.
                Dictionary<object, object> data = new Dictionary<object, object>();
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(282615191 ^ 282620503), p.productid);
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1040539227 ^ 1875105865 ^ 1371975832), p.productname);
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1114545942 ^ 1114550464), p.specid);
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1860219744 ^ -1860231490), p.specname);
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1837317754 ^ 1837305742), p.qty);
                postData.Add(data);
            }
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                // All rows go as one JSON array in a single form field.
                data.Add(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(~875850639 ^ -875837886), JsonConvert.SerializeObject(postData));
               
                string responseStr = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1128916250 ^ -1128904532), data, sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-520848878 ^ -520869782), 10);

                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    JObject j = (JObject)JsonConvert.DeserializeObject(responseStr, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(j))
                    {
                        success = true;
                        // The list is reached through three nested keys. If either outer key is
                        // missing, the indexer chain throws, and the catch block reports it while
                        // success is already true.
                        if (j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(~1825653853 ^ -1825655882)][sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(1928929754 - 2058441276) ^ -129513590)][sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-130768858 ^ -130747716)] != null
                            && !string.IsNullOrWhiteSpace(j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(434997628 ^ 434995560)][sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1692260050 ^ 1692262086)][sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-104300599 >> 3 ^ -13017757)].ToString()))
                        {
                            navigateList = JsonConvert.DeserializeObject<List<navigateStockDto>>(j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(282615191 ^ 282613123)][sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(-1223626350 + -649033192) ^ -1872661570)][sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-726653260 ^ -726633426)].ToString());
                            
                        }
                        
                    }
                    else
                    {
                        msg = j[sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1922998993 ^ -1923000985)].ToString();
                    }
                }
            }
            catch(Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1977953161 ^ -1977973029) + e.ToString());
            }
            // navigateList stays null on any failure or when the reply holds no list.
            return new BusinessResult(success, msg, navigateList);
        }
    }
}
