/*
 * Wraps each dining-table operation as one round trip to the local host service. Every method
 * packs its arguments into a string dictionary, usually as one JSON-serialized DTO. It appends an
 * endpoint path from UrlConfig to HostCommBusiness.LocalHostServerURL and sends the request
 * through HostOwinSynBusiness, with or without a waiting message. The reply text is parsed as a
 * BusinessResult: a blank reply becomes a fixed communication-error failure, a server failure
 * keeps only its Message, and a success is repacked, sometimes after Data is parsed again into a
 * typed DTO. Any exception, malformed JSON included, is logged by method name and returned as a
 * failed result. The class keeps no state between calls; TableOpeFull is the one method that
 * writes back into the object its caller passed.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IClientWebApiBusiness;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using Newtonsoft.Json;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;

namespace ComBusinessLayer.ClientWebApiBusiness
{
    /// <summary>
    /// 桌台WebApi通讯业务层
    /// </summary>
    public class TableClientWebApiBusiness : ITableClientWebApiBusiness
    {
        /// <summary>
        /// Fetches one page of tables from FindGetMasterTableList. areaid, code, page, pagesize,
        /// tablestatus and pagetype each go as a separate form value, not as a JSON object. On
        /// success the reply is parsed into a MasterTableListDto.
        /// </summary>
        public BusinessResult GetMasterTableList(string areaid,string code, int pagesize,int page, string tablestatus = "99",bool isloading=false,int pagetype=0)
        {
            try
            {
                // The dictionary keys come from nameof, so renaming a parameter such as page or
                // pagesize silently changes the key the host service receives. Methods below whose
                // host action reads another key send that key by name.
                Dictionary<string, string> sArray = new Dictionary<string, string>();
                sArray.Add(nameof(areaid),areaid);
                sArray.Add(nameof(code), code);
                sArray.Add(nameof(page), page.ToString());
                sArray.Add(nameof(pagesize), pagesize.ToString());
                sArray.Add(nameof(tablestatus), tablestatus.ToString());
                sArray.Add(nameof(pagetype), pagetype.ToString());

                string resp = "";
                // Base address and endpoint path are joined by plain concatenation with no
                // separator added, so together they must already form a complete URL.
                string url = HostCommBusiness.LocalHostServerURL + UrlConfig.FindGetMasterTableList;
                // Both branches post the same values to the same URL. The loading branch also
                // passes a wait text and 10 as extra arguments, and the plain branch passes
                // neither.
                if (isloading)
                {
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray,"正在加载,请稍后",10);
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);                    
                }
                // A null, empty or whitespace-only reply means no usable answer arrived. The
                // caller gets a fixed communication-error message instead of a JSON parse
                // exception.
                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                // The reply envelope is itself a BusinessResult. Its Data comes back as an untyped
                // JSON object, which is why it is turned back into text with ToString and parsed a
                // second time below.
                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    // A success reply with no Data is turned into a failure here. Most other
                    // methods in this class return success with null data in that case instead.
                    if(res.Data != null)
                    {
                        // Only total, pages, tableMasterTmpList and tableStatusCountDto are copied
                        // into a fresh DTO. Any other member of the parsed object stays at its
                        // default in what the caller receives.
                        MasterTableListDto itms = JsonConvert.DeserializeObject<MasterTableListDto>(res.Data.ToString());
                        return new BusinessResult(true, "", 
                                new MasterTableListDto() 
                                { 
                                    total = itms.total, 
                                    pages = itms.pages, 
                                    tableMasterTmpList = itms.tableMasterTmpList,
                                    tableStatusCountDto = itms.tableStatusCountDto
                                });
                    }
                    else
                    {
                        return new BusinessResult(false, "未查询到桌台数据");
                    }
                }
                // A server-side failure keeps the server's Message but drops any Data it carried.
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                // Writes the method name followed directly by the exception message, with no
                // separator between them. The same message is then returned to the caller as a
                // failure.
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Loads a table's master record and its detail lines. The whole tableMasterTmpDto is sent
        /// as one JSON string under the key tableMasterTmpDto.
        /// </summary>
        public BusinessResult GetTableDetailList(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();
                sArray.Add(nameof(tableMasterTmpDto), JsonConvert.SerializeObject(tableMasterTmpDto));
                string resp = "";
                string url = HostCommBusiness.LocalHostServerURL + UrlConfig.FindGetTableDetailList;
                if(showLoading)
                {
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray,"正在加载,请稍后",10);
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);
                }
                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }
                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    // Data is read here without a null check. A success reply that lacks Data
                    // therefore raises an exception and comes back through the catch block as a
                    // failed result carrying the exception text.
                    UpSaleMasterTmpParmDto tmpData = JsonConvert.DeserializeObject<UpSaleMasterTmpParmDto>(res.Data.ToString());

                    // If Data parses to null, the null-conditional reads leave both members null,
                    // and the caller still gets success with an empty UpSaleMasterTmpParmDto.
                    return new BusinessResult(true, "", new UpSaleMasterTmpParmDto()
                    {
                        tableMaster = tmpData?.tableMaster,
                        detailList = tmpData?.detailList,
                    });
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Asks the host for the lock state of one table. On success the answer is taken from
        /// iRetValue rather than Data and placed in the result's data slot, so callers read it from
        /// there.
        /// </summary>
        public BusinessResult GetTableLockStatus(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();
                sArray.Add(nameof(tableMasterTmpDto), JsonConvert.SerializeObject(tableMasterTmpDto));

                string resp = "";
                string url = HostCommBusiness.LocalHostServerURL + UrlConfig.FindGetTableLockStatus;
                if(showLoading)
                {
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray,"正在加载,请稍后",10);
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);
                }
                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    return new BusinessResult(true, "",  res.iRetValue);
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Sends a lock request with flag and the table wrapped together in a TableLockParmDto. The
        /// form key is the parameter name tableMaster, even though the value sent is the whole
        /// wrapper DTO.
        /// </summary>
        public BusinessResult TableLock(tableMasterTmpDto tableMaster,int flag, bool showloading = true)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();
                TableLockParmDto parmDto = new TableLockParmDto()
                {
                    flag = flag,
                    tableMasterTmpDto = tableMaster,
                };
                sArray.Add("master", JsonConvert.SerializeObject(parmDto));
                string resp = "";
                 string url = HostCommBusiness.LocalHostServerURL + UrlConfig.FindTableLock;
                if(showloading)
                {
                    // flag only selects the wait text here: 0 gives the reverse-settle message,
                    // and any other value gives the table-opening message. The flag itself travels
                    // unchanged inside the DTO.
                    string info = flag == 0 ? "正在反结,请稍后" : "正在开台,请稍后";
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray, info+"...", 10);
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);
                }

                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    // On success both the server's Message and its Data are passed through
                    // untouched, so the caller must know the shape of Data.
                    return new BusinessResult(true, res.Message, res.Data);
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Opens a table through FindTableOpen. Besides the returned result, this method writes
        /// into its argument: on success with Data, tableMasterTmpDto.tmp is replaced by the parsed
        /// t_sale_master_tmpDto.
        /// </summary>
        public BusinessResult TableOpeFull(tableMasterTmpDto tableMasterTmpDto, bool showLoading=false)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();
                sArray.Add(nameof(tableMasterTmpDto), JsonConvert.SerializeObject(tableMasterTmpDto));
                string resp = "";
                string url = HostCommBusiness.LocalHostServerURL + UrlConfig.FindTableOpen;
                if(showLoading)
                {
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray,"正在处理,请稍候...",10);
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);
                }
                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    if(res.Data != null)
                    {
                        // This side effect is the only way the opened record reaches the caller,
                        // because the success result below carries no data. When Data is null, the
                        // caller's existing tmp value is left as it was.
                        tableMasterTmpDto.tmp = JsonConvert.DeserializeObject<t_sale_master_tmpDto>(res.Data.ToString());
                    }

                    return new BusinessResult(true, "");
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Saves a table's master record with its detail lines, both wrapped in one
        /// UpSaleMasterTmpParmDto under the key tableMaster, and passes the host's Message and Data
        /// back on success.
        /// </summary>
        public BusinessResult UpSaleMasterTmp(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool showloading=true)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();
                UpSaleMasterTmpParmDto parmDto = new UpSaleMasterTmpParmDto()
                {
                    detailList = detailList,
                    tableMaster = tableMaster,
                };
                sArray.Add("parm", JsonConvert.SerializeObject(parmDto));
                string resp = "";
                 string url = HostCommBusiness.LocalHostServerURL + UrlConfig.FindUpdateTableMaster;
                if(showloading)
                {
                    // Both branches of this method pass 30 as the trailing argument, where most
                    // methods pass 10 or nothing. If the value changes, keep the two branches in
                    // step.
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray,"正在保存下单数据,请稍候..", 30);
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray, 30);
                }

                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    return new BusinessResult(true, res.Message, res.Data);
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }
        /// <summary>
        /// Sends the same payload shape and key as UpSaleMasterTmp, but to FindKuiCanPrintTmp. On
        /// success it returns the host's Message and Data.
        /// </summary>
        public BusinessResult KuiCanPrintTmp(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool showloading = true)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();
                UpSaleMasterTmpParmDto parmDto = new UpSaleMasterTmpParmDto()
                {
                    detailList = detailList,
                    tableMaster = tableMaster,
                };
                sArray.Add("parm", JsonConvert.SerializeObject(parmDto));
                string resp = "";
                 string url = HostCommBusiness.LocalHostServerURL + UrlConfig.FindKuiCanPrintTmp;
                if(showloading)
                {
                    // The wait text passed here is an empty string, so this method supplies no
                    // message of its own for the loading indicator.
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray,"", 10);
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);
                }

                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    return new BusinessResult(true, res.Message, res.Data);
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Clears a table by posting the serialized DTO to FindClearTable. Success returns an empty
        /// message and no data, so the caller learns only that the call succeeded.
        /// </summary>
        public BusinessResult TableClear(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();
                sArray.Add(nameof(tableMasterTmpDto), JsonConvert.SerializeObject(tableMasterTmpDto));
                string resp = "";
                string url = HostCommBusiness.LocalHostServerURL + UrlConfig.FindClearTable;
                if (showLoading)
                {
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray, "正在清台,请稍后", 10);
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);
                }
                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    return new BusinessResult(true, "");
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Posts the serialized table to FindContractRoom while showing the cancel-opening wait
        /// text. Success returns only the success flag, with an empty message and no data.
        /// </summary>
        public BusinessResult TableCancel(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();
                sArray.Add(nameof(tableMasterTmpDto), JsonConvert.SerializeObject(tableMasterTmpDto));
                string resp = "";
                 string url = HostCommBusiness.LocalHostServerURL + UrlConfig.FindContractRoom;
                if(showLoading)
                {
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray,"正在取消开台,请稍后",10);
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);
                }
                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    return new BusinessResult(true, "");
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Lists the interim payment records of one sale. saleid goes as a plain string rather than
        /// JSON, and the reply is parsed into a list of t_sale_payway_fornowDto.
        /// </summary>
        public BusinessResult GetTableSalePayFornowList(string saleid, bool showLoading = true)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();
                sArray.Add("master", saleid);
                string resp = "";
                string url = HostCommBusiness.LocalHostServerURL + UrlConfig.FindGetSalePayFornowList;
                if (showLoading)
                {
                    // This overload is called without a message or extra argument, so whatever
                    // defaults HostOwinSynBusiness defines apply here.
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray);
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);
                }
                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    // itemlist stays null when Data is null, so a success result can carry a null
                    // list; callers must check for that before iterating.
                    List<t_sale_payway_fornowDto> itemlist = null;
                    if(res.Data != null)
                    {
                        itemlist = JsonConvert.DeserializeObject<List<t_sale_payway_fornowDto>>(res.Data.ToString());
                    }

                    return new BusinessResult(true, "", itemlist);
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Records interim payment lines. master, fornowid and paywaylist travel together in one
        /// InsertPayawyFornowDto under the key master, and the host's Message and Data come back on
        /// success.
        /// </summary>
        public BusinessResult InsertPayawyFornow(t_sale_master_tmpDto master, string fornowid, List<t_sale_payway_fornowDto> paywaylist, bool showloading = true)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();
                InsertPayawyFornowDto insertPayaw = new InsertPayawyFornowDto()
                {
                    master = master,
                    fornowid = fornowid,
                    paywaylist = paywaylist,
                };
                sArray.Add("parm", JsonConvert.SerializeObject(insertPayaw));
                string resp = "";
                 string url = HostCommBusiness.LocalHostServerURL + UrlConfig.FindInsertPayawyFornow;
                if(showloading)
                {
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray);
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);
                }
                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    return new BusinessResult(true, res.Message, res.Data);
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Loads master and detail rows for a group of merged tables. The host answers in ArrayData
        /// rather than Data: index 0 holds the master list and index 1 the detail list.
        /// </summary>
        public BusinessResult GetUnionALLDetailList(tableMasterTmpDto tableMasterTmpDto, bool showLoading = false)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();
                sArray.Add(nameof(tableMasterTmpDto), JsonConvert.SerializeObject(tableMasterTmpDto));
                string resp = "";
                 string url = HostCommBusiness.LocalHostServerURL + UrlConfig.FindGetUnionALLDetailList;
                if(showLoading)
                {
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray,"正在加载,请稍后",10);
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);
                }
                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    List<t_sale_master_tmpDto> tmpmaster = null;
                    List<t_sale_detail_tmpDto> tmpdetails = null;
                    // ArrayData is indexed directly, so it must be non-null and hold at least two
                    // entries. A shorter or missing array throws, and the call ends as a failed
                    // result through the catch block.
                    if (res.ArrayData[0] != null)
                    {
                        tmpmaster = JsonConvert.DeserializeObject<List<t_sale_master_tmpDto>>(res.ArrayData[0].ToString());
                    }
                    if (res.ArrayData[1] != null)
                    {
                        tmpdetails = JsonConvert.DeserializeObject<List<t_sale_detail_tmpDto>>(res.ArrayData[1].ToString());
                    }

                    // Callers receive an object array of two elements: [0] is a
                    // List<t_sale_master_tmpDto> and [1] is a List<t_sale_detail_tmpDto>. Either
                    // element may be null, and callers must cast each one themselves.
                    return new BusinessResult(true, "",
                        new object[] { tmpmaster, tmpdetails });
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Updates a table's sale master. inTableDto is optional and rides in the same
        /// UpdateSaleMasterTmpDto; Newtonsoft writes it as null when it is omitted, because its
        /// default settings include null members.
        /// </summary>
        public BusinessResult UpdateSaleMasterTmp(tableMasterTmpDto masterTmpDto, tableMasterTmpDto inTableDto = null, bool showloading = false)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();
                var updMasterTmp = new UpdateSaleMasterTmpDto()
                {
                    masterTmpDto = masterTmpDto,
                    inTableDto = inTableDto
                };
                // The form key is masterTmpDto, the parameter name, not the wrapper's type name.
                // The host reads the whole UpdateSaleMasterTmpDto from this single value.
                sArray.Add("parm", JsonConvert.SerializeObject(updMasterTmp));
                string resp = "";
                 string url = HostCommBusiness.LocalHostServerURL + UrlConfig.Findupdatesalemastertmp;
                if(showloading)
                {
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray,"正在保存下单数据,请稍候..");
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);
                }
                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    return new BusinessResult(true, res.Message, res.Data);
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Transfers a table. It builds the same UpdateSaleMasterTmpDto, under the same key, as
        /// UpdateSaleMasterTmp, so only the endpoint FindTableChange distinguishes the two
        /// requests.
        /// </summary>
        public BusinessResult TableChange(tableMasterTmpDto masterTmpDto,tableMasterTmpDto inTableDto, bool showloading=false)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();
                var updMasterTmp = new UpdateSaleMasterTmpDto()
                {
                    masterTmpDto = masterTmpDto,
                    inTableDto = inTableDto
                };
                sArray.Add("parm", JsonConvert.SerializeObject(updMasterTmp));
                string resp = "";
                 string url = HostCommBusiness.LocalHostServerURL + UrlConfig.FindTableChange;
                if(showloading)
                {
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray,"正在转台,请稍候..");
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);
                }
                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    return new BusinessResult(true, res.Message, res.Data);
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Posts to FindTableCleanupClick an UpdateSaleMasterTmpDto with only masterTmpDto set. Its
        /// other members are serialized at their defaults, and the host's Message and Data come
        /// back on success.
        /// </summary>
        public BusinessResult TableToBeClear(tableMasterTmpDto tableMaster, bool showloading = true)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();
                var updMasterTmp = new UpdateSaleMasterTmpDto()
                {
                    masterTmpDto = tableMaster,
                };
                sArray.Add("parm", JsonConvert.SerializeObject(updMasterTmp));
                string resp = "";
                 string url = HostCommBusiness.LocalHostServerURL + UrlConfig.FindTableCleanupClick;
                if(showloading)
                {
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray);
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);
                }
                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    return new BusinessResult(true, res.Message, res.Data);
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Sends the same payload shape and key as TableToBeClear, but to FindTableToBePrePaid, and
        /// passes the host's Message and Data through on success.
        /// </summary>
        public BusinessResult TableToBePrePaid(tableMasterTmpDto tableMaster ,bool showloading=true)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();
                var updMasterTmp = new UpdateSaleMasterTmpDto()
                {
                    masterTmpDto = tableMaster,
                };
                sArray.Add("parm", JsonConvert.SerializeObject(updMasterTmp));
                string resp = "";
                 string url = HostCommBusiness.LocalHostServerURL + UrlConfig.FindTableToBePrePaid;
                if(showloading)
                {
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray);
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);
                }
                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    return new BusinessResult(true, res.Message, res.Data);
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Saves orders across merged tables. The per-table entries go as a list of object-keyed
        /// dictionaries in dicUnionList, next to optional detail and print lists; any list that is
        /// omitted is serialized as null.
        /// </summary>
        public BusinessResult UpUnionSaleMasterTmp(List<Dictionary<object, object>> dicList,
            List<t_sale_detail_tmpDto> detailList = null,
            List<UpUnionPrnDto> prnDataTmpDtolist = null,
            bool showloading = true)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();
                var tmpDto = new UpSaleMasterTmpParmDto()
                {
                    dicUnionList = dicList,
                    detailList = detailList,
                    prnDataTmpDtolist = prnDataTmpDtolist
                };
                // The form key is dicList, even though the value also carries detailList and
                // prnDataTmpDtolist inside the same UpSaleMasterTmpParmDto.
                sArray.Add("parm", JsonConvert.SerializeObject(tmpDto));
                string resp = "";
                 string url = HostCommBusiness.LocalHostServerURL + UrlConfig.FindUpUnionSaleMasterTmp;
                if(showloading)
                {
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray,"正在保存下单数据,请稍候..",10);
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);
                }
                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    // Unlike UpSaleMasterTmp, success here keeps only the host's Message; any Data
                    // the host sends is dropped.
                    return new BusinessResult(true, res.Message);
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Lock request for merged tables. It uses the same TableLockParmDto and the same
        /// flag-based wait text as TableLock, posts to FindtableLockByUnion, and returns the
        /// Message without Data on success.
        /// </summary>
        public BusinessResult TableLockByUnion(tableMasterTmpDto tableMaster, int flag, bool showloading = true)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();
                TableLockParmDto parmDto = new TableLockParmDto()
                {
                    flag = flag,
                    tableMasterTmpDto = tableMaster,
                };
                sArray.Add("master", JsonConvert.SerializeObject(parmDto));
                string resp = "";
                 string url = HostCommBusiness.LocalHostServerURL + UrlConfig.FindtableLockByUnion;
                if(showloading)
                {
                    string info = flag == 0 ? "正在反结,请稍后" : "正在开台,请稍后";
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray, info+"...", 10);
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);
                }
                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    return new BusinessResult(true, res.Message);
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Pages through tables returned for masterTable by GetCanUnionTables. Unlike
        /// GetMasterTableList, the filters go as one JSON GetCanUniTablesRequestDto under the key
        /// dto, and code is part of the request.
        /// </summary>
        public BusinessResult GetCanUniTables(string areaid, string code, int pagesize, int page,t_table_infoDto masterTable, bool isloading = false)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();

                // masterTable.tableid is read while the request is built, so a null masterTable
                // throws before any request is sent and comes back as a failed result.
                var dto = new GetCanUniTablesRequestDto()
                {
                    areaid = areaid,
                    code = code,
                    page = page,
                    pagesize = pagesize,
                    tableid = masterTable.tableid
                };
                sArray.Add("parm", JsonConvert.SerializeObject(dto));

                string resp = "";
                string url = HostCommBusiness.LocalHostServerURL + UrlConfig.GetCanUnionTables;
                if (isloading)
                {
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray,"正在加载,请稍候...",10);
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);
                }

                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    // A success reply with null Data yields success with a null MasterTableListDto
                    // here, where GetMasterTableList reports a failure for the same reply.
                    MasterTableListDto masterdto = null;
                    if (res.Data != null)
                    {
                        masterdto = JsonConvert.DeserializeObject<MasterTableListDto>(res.Data.ToString());
                    }
                    return new BusinessResult(true, "", masterdto);
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Posts tableid, unionList and cancelList together in one TableUnionRequestDto under the
        /// key dto, so the host receives both lists in a single request. Success returns only the
        /// Message.
        /// </summary>
        public BusinessResult TableUnion(string tableid, List<tableMasterTmpDto> unionList, List<tableMasterTmpDto> cancelList, bool showloading = true)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();

                var dto = new TableUnionRequestDto()
                {
                    tableid = tableid,
                    unionList = unionList,
                    cancelList = cancelList
                };
                sArray.Add("parm", JsonConvert.SerializeObject(dto));

                string resp = "";
                 string url = HostCommBusiness.LocalHostServerURL + UrlConfig.TableUnion;
                if(showloading)
                {
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray, "正在保存联台台桌信息...", 10);
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);
                }

                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);
                if (res.Success)
                {
                    return new BusinessResult(true, res.Message);
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Sends the table DTO itself, not a wrapper, under the key table, while the indicator
        /// shows the table-printing text. Success returns only the host's Message.
        /// </summary>
        public BusinessResult TableDaTai(tableMasterTmpDto table, bool showloading = true)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();

                sArray.Add("master", JsonConvert.SerializeObject(table));

                string resp = "";
                 string url = HostCommBusiness.LocalHostServerURL + UrlConfig.TableDaTai;
                if(showloading)
                {
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray,"正在打台,请稍候...");
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);
                }
                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);
                if (res.Success)
                {
                    return new BusinessResult(true, res.Message);
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Opens a table and saves its dishes in one request. The table, the detail lines and the
        /// EnumTableStatus value are wrapped in a TableOpenFullOrderDishesDto under the key dt.
        /// </summary>
        public BusinessResult TableOpeFullOrderDishes(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, EnumTableStatus tablestatus, bool showloading=true)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();

                var dt = new TableOpenFullOrderDishesDto()
                {
                    tableMaster = tableMaster,
                    detailList = detailList,
                    tablestatus = tablestatus
                };
                // Newtonsoft writes an enum as its numeric value unless a string enum converter is
                // configured, so the host has to map that number back to the same EnumTableStatus
                // member.
                sArray.Add("parm", JsonConvert.SerializeObject(dt));

                string resp = "";
                 string url = HostCommBusiness.LocalHostServerURL + UrlConfig.TableOpenFullOrderDishes;
                if(showloading)
                {
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray, "正在保存开台/点菜/下单信息...", 10);
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);
                }

                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);
                if (res.Success)
                {
                    return new BusinessResult(true, res.Message);
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Uses the same GetCanUniTablesRequestDto and key as GetCanUniTables, but posts to
        /// GetCanAddTables and returns Data untouched. Callers therefore get the raw parsed JSON
        /// object and must convert it themselves.
        /// </summary>
        public BusinessResult GetCanAddTables(string areaid, string code, int pagesize, int page, t_table_infoDto masterTable, bool isloading = false)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();

                var dto = new GetCanUniTablesRequestDto()
                {
                    areaid = areaid,
                    code = code,
                    page = page,
                    pagesize = pagesize,
                    tableid = masterTable.tableid
                };
                sArray.Add("parm", JsonConvert.SerializeObject(dto));

                string resp = "";
                string url = HostCommBusiness.LocalHostServerURL + UrlConfig.GetCanAddTables;
                if (isloading)
                {
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray,"正在加载,请稍候...",10);
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);
                }

                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    return new BusinessResult(true, "", res.Data);
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Saves ordered products for a table through FindSaveProduct. unionFlag travels inside the
        /// UpSaleMasterTmpParmDto, while GetSaveProductList sends the same flag as a separate form
        /// value.
        /// </summary>
        public BusinessResult SaveProduct(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool unionFlag=false, bool showloading=true)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();
                var dto = new UpSaleMasterTmpParmDto()
                {
                    tableMaster = tableMaster,
                    detailList = detailList,
                    unionFlag = unionFlag
                };
                sArray.Add("parm", JsonConvert.SerializeObject(dto));
                string resp = "";
                 string url = HostCommBusiness.LocalHostServerURL + UrlConfig.FindSaveProduct;
                if(showloading)
                {
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray,"正在保存下单数据,请稍候..");
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);
                }
                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    return new BusinessResult(true, res.Message, res.Data);
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Reads back the saved master and detail rows of a table from FindGetDetailTmpList, with
        /// the table as JSON and unionFlag as a second form value.
        /// </summary>
        public BusinessResult GetSaveProductList(tableMasterTmpDto tableMasterTmpDto, bool unionFlag=false, bool showLoading = false)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();
                sArray.Add(nameof(tableMasterTmpDto), JsonConvert.SerializeObject(tableMasterTmpDto));
                // The flag is sent as the text of Boolean.TrueString or Boolean.FalseString
                // ("True" or "False"), which the host has to parse back into a bool.
                sArray.Add(nameof(unionFlag), unionFlag? Boolean.TrueString: Boolean.FalseString);
                string resp = "";
                 string url = HostCommBusiness.LocalHostServerURL + UrlConfig.FindGetDetailTmpList;
                if(showLoading)
                {
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray,"正在加载,请稍后",10);
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);
                }
                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    // As in GetTableDetailList, Data is parsed without a null check. A success
                    // reply without Data therefore ends in the catch block as a failure carrying
                    // the exception text.
                    UpSaleMasterTmpParmDto itms = JsonConvert.DeserializeObject<UpSaleMasterTmpParmDto>(res.Data.ToString());
                    return new BusinessResult(true, "", new UpSaleMasterTmpParmDto()
                    {
                        tableMaster = itms?.tableMaster,
                        detailList = itms?.detailList
                    });
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Loads the detail lines of one sale from FindSaleDetailTmpList. saleid is sent as plain
        /// text, not JSON.
        /// </summary>
        public BusinessResult GetSaleDetailTmpList(string saleid, bool showLoading = false)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();
                sArray.Add("master", saleid);
                string resp = "";
                 string url = HostCommBusiness.LocalHostServerURL + UrlConfig.FindSaleDetailTmpList;
                if(showLoading)
                {
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray);
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);
                }

                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    // Data is parsed straight into a list, so a success reply with null Data
                    // throws and comes back through the catch block as a failed result.
                    List<t_sale_detail_tmpDto> itms = JsonConvert.DeserializeObject<List<t_sale_detail_tmpDto>>(res.Data.ToString());
                    return new BusinessResult(true, "",itms);
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Posts a return to FindReturnFornow, reusing InsertPayawyFornowDto with only master and
        /// fornowid set, so paywaylist is serialized at its default. Success returns neither
        /// message nor data.
        /// </summary>
        public BusinessResult ReturnFornow(t_sale_master_tmpDto master, string fornowid,bool showLoading=true)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();
                InsertPayawyFornowDto insertPayaw = new InsertPayawyFornowDto()
                {
                    master = master,
                    fornowid=fornowid,
                };
                sArray.Add("parm", JsonConvert.SerializeObject(insertPayaw));
                string resp = "";
                 string url = HostCommBusiness.LocalHostServerURL + UrlConfig.FindReturnFornow;
                if(showLoading)
                {
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray,"正在处理退菜,请稍候..");
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);
                }
                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    return new BusinessResult(true, "");
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Sends many table saves in one call. The list of UpSaleMasterTmpParmDto sits in
        /// upSaleMasterTmpParmDtos of an UpdateSaleMasterTmpDto under the key tableDtos, with
        /// masterTmpDto and inTableDto left unset.
        /// </summary>
        public BusinessResult BatchUpdateSaleTmpData(List<UpSaleMasterTmpParmDto> tableDtos,bool showloading = false)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();
                var updDto = new UpdateSaleMasterTmpDto()
                {
                    upSaleMasterTmpParmDtos = tableDtos,                     
                };
                sArray.Add("requestdata", JsonConvert.SerializeObject(updDto));
                string resp = "";
                 string url = HostCommBusiness.LocalHostServerURL + UrlConfig.BatchUpdateSaleTmpData;
                if(showloading)
                {
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray, "正在保存下单数据,请稍候..");
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray);

                }
                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    return new BusinessResult(true, res.Message, res.Data);
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Posts a table and its detail lines to FindDeleteReturnList, in the same wrapper and
        /// under the same key as UpSaleMasterTmp, passing 30 as the trailing argument in both
        /// branches.
        /// </summary>
        public BusinessResult CancelReturnList(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool showloading = true)
        {
            try
            {
                Dictionary<string, string> sArray = new Dictionary<string, string>();
                UpSaleMasterTmpParmDto parmDto = new UpSaleMasterTmpParmDto()
                {
                    detailList = detailList,
                    tableMaster = tableMaster,
                };
                sArray.Add("parm", JsonConvert.SerializeObject(parmDto));
                string resp = "";
                 string url = HostCommBusiness.LocalHostServerURL + UrlConfig.FindDeleteReturnList;

                if(showloading)
                {
                    resp = HostOwinSynBusiness.OwinHttpRequestLoading(url, sArray,"正在处理退菜,请稍候..", 30);
                }
                else
                {
                    resp = HostOwinSynBusiness.OwinHttpRequest(url, sArray, 30);
                }

                if (string.IsNullOrWhiteSpace(resp))
                {
                    return new BusinessResult(false, "服务器通讯错误,请联系管理员");
                }

                BusinessResult res = JsonConvert.DeserializeObject<BusinessResult>(resp);

                if (res.Success)
                {
                    return new BusinessResult(true, res.Message, res.Data);
                }
                return new BusinessResult(false, res.Message);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(MethodBase.GetCurrentMethod().Name + ex.Message);
                return new BusinessResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Its field initializer creates a new SaleDetailTmpBusiness for each instance of this
        /// class, before the constructor body runs.
        /// </summary>
        private ISaleDetailTmpBusiness saleDetailTmpLoalBll = new SaleDetailTmpBusiness();
        /// <summary>
        /// Its field initializer likewise creates a new PrintService for each instance, held behind
        /// the IPrintService interface.
        /// </summary>
        private IPrintService penService = new PrintService();
    }
}
