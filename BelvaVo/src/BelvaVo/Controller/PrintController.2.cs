/*
 * Print endpoints for the till; the responses report only that a print job was started, not that
 * it printed. Each print action logs the request, then starts an STA background thread that
 * deserializes one property of the JSON body into a DTO. The thread builds the ticket content and
 * calls _prnModelBusiness.PrintAllTicketInfo with a mode number and an object array of extra
 * content. The HTTP response is returned as soon as the thread starts, so print failures reach
 * only the log file, never the caller. The business objects are instance fields that the threads
 * capture, so they stay reachable after the request has completed.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using Models.PrintModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Swashbuckle.Swagger.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Web.Http;
using System.Web.Http.Results;

namespace BelvaVo.Controller
{
    //æ‰“å°æ§åˆ¶ç±»
    [RoutePrefix("api/print")]
    public class PrintController : ApiController
    {
        /// <summary>
        /// Each field gets a fresh business object whenever the controller is constructed, so state
        /// held in these objects is not shared between requests.
        /// </summary>
        ITableMasterTmpBusiness _tableMasterTmpBusiness = new TableMasterTmpBusiness();
        IHostTableDetailTmpBusiness _hostTableDetailTmpBusiness = new HostTableDetailTmpBusiness();
        ITablePayTmpBusiness _tablePayTmpBusiness = new TablePayTmpBusiness();
        ITableDetailTmpBusiness _tableDetailTmpBusiness = new TableDetailTmpBusiness();
        IHandOverBusiness _handOverBusiness = new HandOverBusiness();
        IPrnModelBusiness _prnModelBusiness = new PrnModelBusiness();
        IApiPrintBusiness _apiPrintBusiness = new ApiPrintBusiness();
        IPrintService _printService = new PrintService();
        [HttpPost, Route("SavePrintLog")]
        public IHttpActionResult SavePrintLog([FromBody] JObject requestData)
        {
            try
            {
                List<t_print_logDto> plist = new List<t_print_logDto>();
                return Json(plist);
            }
            catch (Exception E)
            {

                // Failures are written to the log with the exception message, and the same message
                // is returned to the caller in a failed BusinessResult.
                SeviceLayer.Log4NetService.NotesToFile(ConstantStrings.StringLookup.Get(572) + E.Message);
                return Json(new BusinessResult(false, E.Message));
            }
        }
        /// <summary>
        /// 1.2.5.å®‰å“ç«¯æ‰“å°äº¤æ¥ç­è®°å½•
        /// </summary>
        /// <param name="requestData">æµæ°´ID</param>
        /// <returns>æ‰“å°è·¯å¾„</returns>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(AndroidPrintInfoDto))]
        [SwaggerOperation(null)]
        [HttpPost, Route("PrintHandOver")]
        public IHttpActionResult PrintHandOver([FromBody] JObject requestData)
        {
            // The raw body is logged on the request thread first, so it is recorded even if
            // deserialization inside the worker thread fails.
            SeviceLayer.Log4NetService.NotesToFile(ConstantStrings.StringLookup.Get(616) + requestData);
            Thread thread = new System.Threading.Thread(() =>
            {
                //è·å–äº¤æ¥ç­æ‰“å°ä¿¡æ¯
                try
                {
                AndroidPrintInfoDto data = Newtonsoft.Json.JsonConvert.DeserializeObject<AndroidPrintInfoDto>(requestData[ConstantStrings.StringLookup.Get(1456)].ToString());
                // Each string returned here becomes exactly one printed line.
                List<string> hoTxt = _handOverBusiness.GetAndroidHandOverInfo(data);
                List<PrnTicketInfo> prnTicketInfolist = new List<PrnTicketInfo>();
                foreach (string Str in hoTxt)
                {
                    PrnTicketInfo PrnTicketInfo = new PrnTicketInfo();
                    // Every line gets identical formatting: font number 8, with underline, solid
                    // and height-times all set to zero.
                    PrnTicketInfo.sPrnLineStr = Str; PrnTicketInfo.iUnderLine = 0; PrnTicketInfo.iPrnFontNo = 8; PrnTicketInfo.iSolid = 0; PrnTicketInfo.iHeigtTimes = 0;
                    prnTicketInfolist.Add(PrnTicketInfo);
                }
                // Three more lists are filled from the same lines with new PrnTicketInfo objects,
                // so no two lists share an instance; five handover lines give four lists of five
                // entries, 20 objects in all.
                List<PrnTicketInfo> prnTicketInfolist2 = new List<PrnTicketInfo>(); List<PrnTicketInfo> prnTicketInfolist3 = new List<PrnTicketInfo>(); List<PrnTicketInfo> prnTicketInfolist4 = new List<PrnTicketInfo>();
                foreach (string Str in hoTxt)
                {
                    PrnTicketInfo PrnTicketInfo = new PrnTicketInfo();
                    PrnTicketInfo.sPrnLineStr = Str; PrnTicketInfo.iUnderLine = 0; PrnTicketInfo.iPrnFontNo = 8; PrnTicketInfo.iSolid = 0; PrnTicketInfo.iHeigtTimes = 0;
                    prnTicketInfolist2.Add(PrnTicketInfo);
                }
                foreach (string Str in hoTxt)
                {
                    PrnTicketInfo PrnTicketInfo = new PrnTicketInfo();
                    PrnTicketInfo.sPrnLineStr = Str; PrnTicketInfo.iUnderLine = 0; PrnTicketInfo.iPrnFontNo = 8; PrnTicketInfo.iSolid = 0; PrnTicketInfo.iHeigtTimes = 0;
                    prnTicketInfolist3.Add(PrnTicketInfo);
                }
                foreach (string Str in hoTxt)
                {
                    PrnTicketInfo PrnTicketInfo = new PrnTicketInfo();
                    PrnTicketInfo.sPrnLineStr = Str; PrnTicketInfo.iUnderLine = 0; PrnTicketInfo.iPrnFontNo = 8; PrnTicketInfo.iSolid = 0; PrnTicketInfo.iHeigtTimes = 0;
                    prnTicketInfolist4.Add(PrnTicketInfo);
                }
                // The first list goes in as its own argument to mode 10, and the three copies go
                // in through moreCon.
                object[] moreCon = new object[] { prnTicketInfolist2, prnTicketInfolist3, prnTicketInfolist4 };
                BusinessResult result = _prnModelBusiness.PrintAllTicketInfo(null, 10, null, prnTicketInfolist, moreCon);
                // A failed print is only logged, because the caller has already been told the job
                // succeeded.
                if (result.Success == false)
                {
                    SeviceLayer.Log4NetService.NotesToFile(ConstantStrings.StringLookup.Get(2494) + result.Message);
                }
                }
                catch (Exception E)
                {
                    SeviceLayer.Log4NetService.NotesToFile(ConstantStrings.StringLookup.Get(2494) + E.Message);
                }
            });
            // The apartment state has to be set before Start, because .NET rejects the change once
            // the thread is running; IsBackground lets the process exit without waiting for a
            // print to finish.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            // This success means only that the thread was started.
            return Json(new BusinessResult(true, ""));
        }

        /// <summary>
        /// 1.3.6.	å‰å°æ‰“å°è¡¥å°ç¥¨æ¥å£
        /// </summary>
        /// <param name="requestData">è¡¥å°ç¥¨ä¿¡æ¯</param>
        /// <returns>æ“ä½œç»“æœ</returns>
        [SwaggerResponse(HttpStatusCode.OK)]
        [SwaggerOperation(null)]
        [HttpPost, Route("PrintPayInfo")]
        public IHttpActionResult PrintPayInfo([FromBody] JObject requestData)
        {
            SeviceLayer.Log4NetService.NotesToFile(ConstantStrings.StringLookup.Get(642) + requestData);
            Thread thread = new System.Threading.Thread(() =>
            {
                // This reads the same property name that PrintHandOver uses, but parses its value
                // as PrintPayInfoDto.
                try
                {
                PrintPayInfoDto data = Newtonsoft.Json.JsonConvert.DeserializeObject<PrintPayInfoDto>(requestData[ConstantStrings.StringLookup.Get(1456)].ToString());
                // The extra content for mode 2 is master, detail list, payment list and print
                // mode, in that order.
                object[] moreCon = new object[] { data.master, data.detailList, data.paywaylist, data.printMode };
                // All printing and recording happens only when miniverflag is 2; for any other
                // value the thread ends without doing anything, and the caller has still received
                // success.
                if (CommBusiness.systemParam.StoreInfo.miniverflag == 2)
                {
                    tableMasterTmpDto mastertmp = new tableMasterTmpDto();
                    //æ”¶é“¶è¡¥å°
                    if (data.printMode == 1)
                    {
                        // Receipt printing runs only for printMode 1; the label and print-log
                        // steps below depend on tableid and not on printMode.
                        BusinessResult result = _prnModelBusiness.PrintAllTicketInfo(null, 2, null, null, moreCon);
                        if (result.Success == false)
                        {
                            SeviceLayer.Log4NetService.NotesToFile(ConstantStrings.StringLookup.Get(2518) + result.Message);
                        }
                    }
                    // Labels are printed only when the order's tableid equals a looked-up constant
                    // string.
                    if (data.master.tableid == ConstantStrings.StringLookup.Get(2544))
                    {
                        // The filter keeps new lines (id 0) that are marked for labels (labelflag
                        // 1), except the pack and ps products. For lines {id 0, labelflag 1,
                        // product A}, {id 7, labelflag 1, product B} and {id 0, labelflag 1,
                        // packproductid}, only product A is kept.
                        if (data.detailList.Where(c => c.id == 0 && c.labelflag == 1 && c.productid != Constants.packproductid && c.productid != Constants.psproductid) != null)
                        {
                            // The filter is evaluated again for each use; when no line qualifies,
                            // a message is logged and no label is printed.
                            if (data.detailList.Where(c => c.id == 0 && c.labelflag == 1 && c.productid != Constants.packproductid && c.productid != Constants.psproductid).Count() > 0)
                            {
                                _prnModelBusiness.PrintLabelInfo(data.master, data.detailList.Where(c => c.id == 0 && c.labelflag == 1 && c.productid != Constants.packproductid && c.productid != Constants.psproductid)?.ToList());
                            }
                            else
                            {
                                SeviceLayer.Log4NetService.NotesToFile(ConstantStrings.StringLookup.Get(2552));
                            }
                        }
                        else 
                        {
                            SeviceLayer.Log4NetService.NotesToFile(ConstantStrings.StringLookup.Get(2552));
                        }

                        
                    }
                    // The print log is saved whenever tableid matches, including when no label was
                    // printed. It records every line with id 0, whatever its labelflag or product.
                    if (data.master.tableid == ConstantStrings.StringLookup.Get(2544))
                    {
                        // The master is wrapped in a tableMasterTmpDto, and that wrapper is given
                        // the same tableid string used in the check above.
                        mastertmp.tmp = data.master;
                        mastertmp.tableid = ConstantStrings.StringLookup.Get(2544);
                        _printService.SavePrintLog(mastertmp, data.detailList.Where(a => a.id == 0)?.ToList());
                    }
                }
                }
                catch (Exception E)
                {
                    SeviceLayer.Log4NetService.NotesToFile(ConstantStrings.StringLookup.Get(2518) + E.Message);
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            return Json(new BusinessResult(true, ""));
        }
        
        /// <summary>
        /// 1.3.7.	å‰å°æ‰“å°è´¦å•é‡å°æ¥å£
        /// </summary>
        /// <param name="requestData">è¡¥å°ç¥¨ä¿¡æ¯</param>
        /// <returns>æ“ä½œç»“æœ</returns>
        [SwaggerResponse(HttpStatusCode.OK)]
        [HttpPost, Route("RePrint")]
        [SwaggerOperation(null)]
        public IHttpActionResult RePrint([FromBody] JObject requestData)
        {
            // Unlike the other print actions, this one logs nothing before starting its thread.
            Thread thread = new System.Threading.Thread(() =>
            {
                // The payload sits under a different property name from the other print actions
                // and parses into UpSaleMasterTmpParmDto.
                try
                {
                UpSaleMasterTmpParmDto data = Newtonsoft.Json.JsonConvert.DeserializeObject<UpSaleMasterTmpParmDto>(requestData[ConstantStrings.StringLookup.Get(968)].ToString());
                // Mode 8 receives the inner tmp master plus a List copy of the detail lines.
                object[] moreCon = new object[] { data.tableMaster.tmp, data.detailList.ToList() };
                BusinessResult result = _prnModelBusiness.PrintAllTicketInfo(null, 8, null, null, moreCon);
                if (result.Success == false)
                {
                    SeviceLayer.Log4NetService.NotesToFile(ConstantStrings.StringLookup.Get(2588) + result.Message);
                }
                }
                catch (Exception E)
                {
                    SeviceLayer.Log4NetService.NotesToFile(ConstantStrings.StringLookup.Get(2588) + E.Message);
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            return Json(new BusinessResult(true, ""));
        }
    }
}
