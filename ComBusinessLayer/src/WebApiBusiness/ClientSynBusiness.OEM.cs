/*
 * CheckOEM, the one member of ClientSynBusiness that only the copy hiding its strings
 * (ClientSynBusiness.cs, not built) holds; LoginLoadingViewModel calls it at the end of the data
 * download. Taken over as it stands there: its texts stay hidden (stubs/HiddenStrings).
 */
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.WebApiBusiness
{
    public static partial class ClientSynBusiness
    {
        /// <summary>
        /// Runs only when OEMID is above zero. The address is SERVER_URL cut before the first
        /// occurrence of a stored substring, with a stored suffix added. If the substring is
        /// missing or at index 0, found is not above zero and SERVER_URL is used whole.
        /// </summary>
        public static void CheckOEM()
        {
            if (OEMService.OEMID > 0)
            {
                try
                {
                    var dicParam = new Dictionary<string, string>();
                    dicParam.Add(StringStore.Get(1067833832 >> 6 ^ 16697953), OEMService.OEMID.ToString());

                    var url  = Constants.SERVER_URL;
                    var found= url.IndexOf(StringStore.Get(1211420009 >> 4 ^ 75698626));
                    if(found>0)
					{
                        url=url.Substring(0,found)+StringStore.Get(893741503 ^ 893727897);
					}

                    string resjson = ZMHttpRequest(url, dicParam);
                    if (!string.IsNullOrWhiteSpace(resjson))
                    {
                        JObject joResult = (JObject)JsonConvert.DeserializeObject(resjson, JsonSeriSetting);
                        if (isSuccess(joResult))
                        {
                            // Only a successful reply with a non-blank field is decoded into
                            // t_oem_ModelDto and passed to OEMService.UpdateOEM. Failures and
                            // errors leave the current OEM data unchanged, and errors are logged.
                            var respjosn = joResult[StringStore.Get(1676312322 ^ 1676310294)] == null ? "" : joResult[StringStore.Get(434997628 ^ 434995560)].ToString();
                            if (!string.IsNullOrWhiteSpace(respjosn))
                            {
                                t_oem_ModelDto oemobj = JsonConvert.DeserializeObject<t_oem_ModelDto>(respjosn);
                                if (OEMService.OEMID > 0)
                                {
                                    OEMService.UpdateOEM(oemobj);
                                }
                            }

                        }
                    }

                }
                catch (Exception err)
                {
                    Log4NetService.NotesToFile(StringStore.Get(-2106707149 << 6 ^ -1685286512) + err.ToString());
                }
            }
        }
    }
}
