/*
 * Receives print requests over HTTP and passes them to the print business layer: shift handover
 * tickets, checkout receipts with label and delivery output, and reprints. The three printing
 * endpoints start their work with Task.Run and reply with a success result at once, so the caller
 * never learns whether printing worked. Failures reported by the print layer and exceptions thrown
 * inside the task are only written to the log file. Each endpoint reads the JSON under the
 * request's "data" property and deserializes it into its own DTO before building the object array
 * passed to prnModelService.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using Models.PrintModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using Swashbuckle.Swagger.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;

namespace BelvaVo.Controller
{
    /// <summary>
    /// Print控制器
    /// </summary>
    [RoutePrefix("api/print")]
    public class PrintController : ApiController
    {
        /// <summary>
        /// Every business object is created when the controller instance is constructed, so each
        /// instance holds its own set.
        /// </summary>
        ITableMasterTmpBusiness tableMaster = new TableMasterTmpBusiness();
        IHostTableDetailTmpBusiness tableDetail = new HostTableDetailTmpBusiness();
        ITablePayTmpBusiness tablePay = new TablePayTmpBusiness();
        ITableDetailTmpBusiness tableDetailTmp = new TableDetailTmpBusiness();
        IHandOverBusiness handOverService = new HandOverBusiness();//交班打印业务层
        IPrnModelBusiness prnModelService = new PrnModelBusiness();//打印模型业务层
        IApiPrintBusiness apiPrintService = new ApiPrintBusiness();//打印业务层
        IPrintService printJavaScriptService = new PrintService();//同步打印业务层
        
        /// <summary>
        /// 保存打印日志
        /// </summary>
        [HttpPost]
        [Route("SavePrintLog")]
        public IHttpActionResult SavePrintLog([FromBody] JObject requestData)
        {
            try
            {
                // The response is an empty list serialized as a JSON array, whatever requestData
                // contains.
                List<t_print_logDto> tmpdata = new List<t_print_logDto>();

                return Json(tmpdata);
            }
            catch (Exception ex)
            {

                // Only the exception message is logged here, and it is also returned in a failed
                // BusinessResult.
                Log4NetService.NotesToFile("SavePrintLog打印日志保存失败" + ex.Message);
                return Json(new BusinessResult(false, ex.Message));
            }



        }


        #region  Android发送信息
        /// <summary>
        /// 1 打印交班单
        /// </summary>
        [Route("PrintHandOver")]
        [SwaggerOperation(Tags = new[] { "打印服务" })]
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(AndroidPrintInfoDto))]
        [HttpPost]
        public IHttpActionResult PrintHandOver([FromBody]JObject requestData)
        {
            // The whole request is logged on the request thread, before the background task
            // starts.
            Log4NetService.NotesToFile("交班打印" + requestData.ToString());
            Task.Run(() =>
            {
              try
              {
                // A missing "data" property throws inside the task, so it is caught and logged
                // below rather than reaching the caller.
                string androidMasterInfo = requestData["data"].ToString();
                AndroidPrintInfoDto printDto = JsonConvert.DeserializeObject<AndroidPrintInfoDto>(androidMasterInfo);
                List<string> _printStrList = handOverService.GetAndroidHandOverInfo(printDto);
                List<PrnTicketInfo> otitle = new List<PrnTicketInfo>();


                // Each handover line becomes one ticket line with font number 8 and every other
                // formatting field set to 0.
                foreach (var item in _printStrList)
                {
                    PrnTicketInfo pts = new PrnTicketInfo();
                    pts.sPrnLineStr = item;
                    pts.iUnderLine = 0;
                    pts.iPrnFontNo = 8;
                    pts.iSolid = 0;
                    pts.iHeigtTimes = 0;
                    otitle.Add(pts);
                }

                // The three further lists are filled with the same lines and the same formatting
                // as otitle; each list holds its own PrnTicketInfo objects.
                List<PrnTicketInfo> pBankList = new List<PrnTicketInfo>();
                List<PrnTicketInfo> pNormalList = new List<PrnTicketInfo>();
                List<PrnTicketInfo> pThirdList = new List<PrnTicketInfo>();
                foreach (var item in _printStrList)
                {
                    PrnTicketInfo pts = new PrnTicketInfo();
                    pts.sPrnLineStr = item;
                    pts.iUnderLine = 0;
                    pts.iPrnFontNo = 8;
                    pts.iSolid = 0;
                    pts.iHeigtTimes = 0;
                    pBankList.Add(pts);
                }
                foreach (var item in _printStrList)
                {
                    PrnTicketInfo pts = new PrnTicketInfo();
                    pts.sPrnLineStr = item;
                    pts.iUnderLine = 0;
                    pts.iPrnFontNo = 8;
                    pts.iSolid = 0;
                    pts.iHeigtTimes = 0;
                    pNormalList.Add(pts);
                }
                foreach (var item in _printStrList)
                {
                    PrnTicketInfo pts = new PrnTicketInfo();
                    pts.sPrnLineStr = item;
                    pts.iUnderLine = 0;
                    pts.iPrnFontNo = 8;
                    pts.iSolid = 0;
                    pts.iHeigtTimes = 0;
                    pThirdList.Add(pts);
                }



                // The order in this array is the order in which the print layer receives the three
                // lists; otitle goes separately as the fourth argument.
                object[] parms = new object[] { pBankList, pNormalList, pThirdList };

                BusinessResult result = prnModelService.PrintAllTicketInfo(null, 10, null, otitle, parms, 0);

                if (!result.Success)
                {
                    Log4NetService.NotesToFile("PrintAndroidMasterInfo打印预结账单报错" + result.Message);
                }
              }
              catch (Exception ex)
              {
                Log4NetService.NotesToFile("PrintHandOver交班打印失败" + ex.ToString());
              }
            });

            // This reply is sent without waiting for the task, so it reports success even when the
            // handover print later fails.
            return Json(new BusinessResult(true, ""));

        }
        #endregion Android发送信息

        /// <summary>
        /// 结账打印
        /// </summary>
        [Route("PrintPayInfo")]
        [SwaggerOperation(Tags = new[] { "打印服务" })]
        [SwaggerResponse(HttpStatusCode.OK)]
        [HttpPost]
        public IHttpActionResult PrintPayInfo([FromBody] JObject requestData)
        {
            Log4NetService.NotesToFile("结账打印Info" + requestData.ToString());
            Task.Run(() =>
            {
              try
              {
                string printInfo = requestData["data"].ToString();
                PrintPayInfoDto dtoInfo = JsonConvert.DeserializeObject<PrintPayInfoDto>(printInfo);

                // The element order master, detailList, paywaylist, printMode is what the print
                // call below receives as its argument array.
                object[] objarray = new object[]
                {
                    dtoInfo.master,
                    dtoInfo.detailList,
                    dtoInfo.paywaylist,
                    dtoInfo.printMode
                };

                // When miniverflag is anything other than 2, nothing is printed or saved, yet the
                // endpoint still replies with success.
                if (CommBusiness.systemParam.StoreInfo.miniverflag == 2)
                {
                    tableMasterTmpDto tmpMasterConvert = new tableMasterTmpDto();
                    BusinessResult printresult;
                    //前台直接打印账单信息
                    if (dtoInfo.printMode == 1)
                    {
                        printresult = prnModelService.PrintAllTicketInfo(
                                null,
                                2,//2  打印结账单
                                null,//printerKitchenSetList060805
                                null,
                                objarray);
                        if (!printresult.Success)
                        {
                            Log4NetService.NotesToFile("PrintMasterInfo打印预结账单报错" + printresult.Message);
                        }
                    }


                    // Label and delivery handling are separate if blocks, and each one depends
                    // only on the table id of the master.
                    if (dtoInfo.master.tableid == Constants.labelareaid)//标签区打印
                    {
                        // Where never returns null, so the Count() test alone decides. A line
                        // qualifies only when its id is 0, its labelflag is 1 and its product is
                        // neither the pack product nor the ps product. For lines (id 0, labelflag
                        // 1, product A), (id 5, labelflag 1, product B) and (id 0, labelflag 1,
                        // pack product), only the first is printed. The same filter is evaluated
                        // again for the count and for the print call.
                        if (dtoInfo.detailList.Where(c => (c.id == 0 && c.labelflag == 1 &&
                        (c.productid != Constants.packproductid && c.productid != Constants.psproductid))) != null
                            && dtoInfo.detailList.Where(c => (c.id == 0 && c.labelflag == 1 &&
                     (c.productid != Constants.packproductid && c.productid != Constants.psproductid))).Count() > 0)
                        {
                            prnModelService.PrintLabelInfo(dtoInfo.master, dtoInfo.detailList.Where(c => (c.id == 0 && c.labelflag == 1 &&
                        (c.productid != Constants.packproductid && c.productid != Constants.psproductid)))
                            .ToList());
                        }
                        else
                        {
                            Log4NetService.NotesToFile("没有标签着要打印的产品");
                        }
                    }

                    if (dtoInfo.master.tableid == Constants.cateringAreaid)//送餐区打印送餐信息
                    {
                        // The master is wrapped in a tableMasterTmpDto whose tableid is set to
                        // "103" before the log is saved.
                        tmpMasterConvert.tmp = dtoInfo.master;
                        tmpMasterConvert.tableid = "103";

                        // Only detail lines whose id is 0 are passed, with false as the last
                        // argument.
                        printJavaScriptService.SavePrintLog(tmpMasterConvert, dtoInfo.detailList.Where(a => a.id == 0).ToList(), false);

                    }
                }
              }
              catch (Exception ex)
              {
                Log4NetService.NotesToFile("PrintPayInfo结账打印失败" + ex.ToString());
              }
            });

            // As with the other print endpoints, this success reply comes before, and without
            // regard to, the background work.
            return Json(new BusinessResult(true, ""));

        }
        /// <summary>
        /// 重新打印流水
        /// </summary>
        [Route("RePrint")]
        [SwaggerOperation(Tags = new[] { "打印服务" })]
        [SwaggerResponse(HttpStatusCode.OK)]
        [HttpPost]
        public IHttpActionResult RePrint([FromBody] JObject requestData)
        {
            // Unlike the other endpoints, RePrint writes no request log before starting the task.
            Task.Run(() =>
            {
              try
              {
                // A null tableMaster or detailList in the data throws inside the task and ends up
                // in the log.
                UpSaleMasterTmpParmDto resultInfo = JsonConvert.DeserializeObject<UpSaleMasterTmpParmDto>(requestData["data"].ToString());

                // The print call receives the saved master record (tableMaster.tmp) followed by a
                // list copy of the detail lines.
                object[] objarray = new object[]
            {
                resultInfo.tableMaster.tmp,
                resultInfo.detailList.ToList()
            };
                BusinessResult printresult = prnModelService.PrintAllTicketInfo(
                        null,
                        8,
                        null,//printerKitchenSetList060805
                        null,
                        objarray);
                if (!printresult.Success)
                {
                    Log4NetService.NotesToFile("RePrintLog打印预结账单报错" + printresult.Message);
                }
              }
              catch (Exception ex)
              {
                Log4NetService.NotesToFile("RePrint重新打印失败" + ex.ToString());
              }
            });
            // The caller gets success right away, even when deserialization or printing fails
            // later in the task.
            return Json(new BusinessResult(true, ""));
        }



    }
}
