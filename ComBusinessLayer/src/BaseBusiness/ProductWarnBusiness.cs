/*
 * Checks the quantities on a sales order against per-product sales limits, and sends limit edits
 * and deletions to whichever store holds them. Every entry point branches on the store's
 * miniverflag: a value of 1 routes to the cloud API object, and any other value routes to the
 * host-side object. JudgeOrderProductWarnDetail drives the check. It fetches every limit through
 * GetProductWarnALL and GetProductWarnListEntrance, then passes the order lines and limits to
 * CheckProductWarn, which merges the lines and reports overruns. Connection state is read from the
 * shared CommBusiness.systemParam, so results depend on what other code has set there before the
 * call.
 */
using AutoMapper;
using AutoMapper.Execution;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models;
using Models.DtoModels;
using Models.ProductWarnModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Each instance builds its own cloud and host back-end objects in field initializers, so no
    /// setup call is needed before use.
    /// </summary>
    public class ProductWarnBusiness : IProductWarnBusiness
    {
        /// <summary>
        /// 云端数据接口
        /// </summary>
        IApiProductWarnBusiness apiProductWarnBusiness = new ApiProductWarnBusiness();

        /// <summary>
        /// 标识物流软件没有连接网络,云端连接中断,本地模拟这样的结果
        /// </summary>
        public bool IsOnLine = false;

        IProductBusiness productBusiness = new ProductBusiness();

        /// <summary>
        /// 主机数据接口
        /// </summary>
        IHostProductWarnTmpBusiness hostWarnTemplateBusiness = new HostProductWarnTmpBusiness();

        IUpdateDataBusiness updateDataBusiness = new UpdateDataBusiness();

        /// <summary>
        /// 获取预警信息入口
        /// </summary>
        /// <param name="DetailList"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public List<t_productwarn_detail_tmpDto> ChangeProductWarnDetail(List<t_sale_detail_tmpDto> DetailList, bool isShowLoading = false)
        {
            // An empty input yields an empty list rather than null; the loop copies the
            // identifiers, limit and sold quantity field by field into a new warn-detail object.
            List<t_productwarn_detail_tmpDto> detailTmps = new List<t_productwarn_detail_tmpDto>();
            if (DetailList.Count > 0)
            {
                foreach (var detail in DetailList)
                {
                    var temp = new t_productwarn_detail_tmpDto()
                    {
                        sid = detail.sid,
                        spid = detail.spid,
                        id = detail.id,
                        productid = detail.productid,
                        specid = detail.specid,
                        warnqty = detail.warnqty,
                        saleqty = detail.saleqty,
                    };
                    // onlyid is assigned only when the source has real text, so a blank or
                    // whitespace id leaves the target's own default in place.
                    if (!string.IsNullOrWhiteSpace(detail.onlyid))
                    {
                        temp.onlyid = detail.onlyid;
                    };
                    detailTmps.Add(temp);
                }
            }
            return detailTmps;
        }

        /// <summary>
        /// 主控机后台获取商品所有预警
        /// </summary>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult GetProductWarnALL(bool isShowLoading = false)
        {
            // is_page is sent as "false" together with page 1 and size 15, and productid and
            // specid go out as empty strings; every field of this request object is a string, and
            // GetProductWarnListEntrance decides which back end receives it.
            var warnfindListParam = new warnfindListDto();
            warnfindListParam.is_page = "false";
            warnfindListParam.page = "1";
            warnfindListParam.pagesize = "15";
            warnfindListParam.productid = "";
            warnfindListParam.specid = "";
            return GetProductWarnListEntrance(warnfindListParam, isShowLoading);
        }

        /// <summary>
        /// 校验预警
        /// </summary>
        /// <returns></returns>
        public BusinessResult CheckProductWarn(List<t_sale_detail_tmpDto> detailList, ObservableCollection<t_sale_detail_tmpDto> warnList)
        {
            bool success = true;
            string message = "";
            List<t_productwarn_detail_tmpDto> detailTmps = new List<t_productwarn_detail_tmpDto>();
            // Order lines are first merged per product and spec: quantities are summed and each
            // name field takes the smallest string by Min. Only productid, specid, the two names
            // and qty are set on the merged line, so its other fields hold their defaults.
            // Example: two lines of product P spec S with qty 3 and 5 become one line with qty 8.
            foreach (var detail in detailList.GroupBy(x => new { x.productid, x.specid }).Select(a => new t_sale_detail_tmpDto() { productid = a.Key.productid, specid = a.Key.specid, productname = a.Min(c => c.productname), specname = a.Min(c => c.specname), qty = a.Sum(c => c.qty) }).ToList())
            {
                // A limit matches on the same product and either the same spec or an empty limit
                // spec, so a product-wide limit applies to every spec. FirstOrDefault takes the
                // first match in list order, and merged lines with no match are skipped entirely.
                var one = warnList.FirstOrDefault(c => detail.productid == c.productid && (detail.specid == c.specid || string.IsNullOrEmpty(c.specid)));
                if (one != null)
                {
                    var temp = new t_productwarn_detail_tmpDto()
                    {
                        sid = detail.sid,
                        spid = detail.spid,
                        productid = detail.productid,
                        specid = detail.specid,
                        warnqty = one.warnqty,
                        onlyid = one.onlyid,
                        saleqty = one.saleqty
                    };
                    // The projected total is the quantity the limit already records as sold plus
                    // this order's merged quantity, and for the check also the quantity of other
                    // specs that fall under the same limit; continuing the example, a limit with
                    // saleqty 4 and a merged qty of 8 gives 12, and the DTO's leftqty decides
                    // whether that is over.
                    temp.saleqty += detail.qty;
                    var otherqty = detailList.Where(d => (d.productid != detail.productid || d.specid != detail.specid) && warnList.FirstOrDefault(c => d.productid == c.productid && (d.specid == c.specid || string.IsNullOrEmpty(c.specid))) == one).Sum(d => d.qty);
                    temp.saleqty += otherqty;
                    // An overrun does not stop the loop: every offending product adds its own line
                    // to the message, separated by \r\n, and the whole result fails, so all
                    // offenders are reported at once.
                    if (temp.leftqty < 0)
                    {
                        message = message + detail.productname + "-" + detail.specname + "超出预警数量,请更改！\r\n";
                        success = false;
                    }
                    temp.saleqty -= otherqty;
                    // A later merged line that matches an entry already collected, by product and
                    // either an equal spec or an entry whose spec is empty, is folded into that
                    // entry by adding its quantity instead of creating a second entry.
                    if (detailTmps.Where(c => c.productid == detail.productid && (detail.specid == c.specid || string.IsNullOrEmpty(c.specid))).Count() > 0)
                    {
                        var one2 = detailTmps.FirstOrDefault(c => c.productid == detail.productid && (detail.specid == c.specid || string.IsNullOrEmpty(c.specid)));
                        if (one2 != null)
                        {
                            one2.warnqty = one.warnqty;
                            one2.saleqty += detail.qty;
                        }
                    }
                    else
                    {
                        detailTmps.Add(temp);
                    }
                }
            }
            // The collected entries go back as Data with code 0, whether or not the check passed.
            return new BusinessResult(success, message, 0, detailTmps);
        }

        /// <summary>
        /// 对单据的商品明细进行服务器接口后台进行预警校验
        /// </summary>
        /// <param name="DetailList"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult JudgeOrderProductWarnDetail(List<t_sale_detail_tmpDto> DetailList, bool isShowLoading = false)
        {
            // A null or empty order passes without any fetch, so it needs no connectivity.
            if (DetailList == null || DetailList.Count <= 0)
            {
                return new BusinessResult(true, "");
            }
            //用于复制临时变量
            List<t_sale_detail_tmpDto> detailCopyTmps = DetailList.DeepClone();

            // A failed fetch, including the -2 no-connection case, is returned unchanged, so the
            // caller keeps its code and message.
            BusinessResult result = GetProductWarnALL(isShowLoading);
            if (!result.Success)
            {
                return result;
            }
            ObservableCollection<t_sale_detail_tmpDto> warns = null;
            if (result.Data != null)
            {
                // Data is cast directly, so the fetch must return an ObservableCollection of
                // sale-detail DTOs; any other non-null type throws InvalidCastException here.
                warns = (ObservableCollection<t_sale_detail_tmpDto>)result.Data;
            }
            // With no limits defined, the order passes.
            if (warns == null || warns.Count <= 0)
            {
                return new BusinessResult(true, "");
            }
            return CheckProductWarn(detailCopyTmps, warns);
        }

        /// <summary>
        /// 联网环境获取商品预警列表
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetProductWarnListEntrance(warnfindListDto warnfindListParam, bool isShowLoading = false)
        {
            // miniverflag 1 selects the cloud route; every other value falls through to the host
            // route.
            if (CommBusiness.systemParam.StoreInfo.miniverflag == 1)
            {
                if (!CommBusiness.systemParam.IsOnline)
                {
                    // Code -2 marks a refusal before any request is made, while -1 below marks a
                    // request that was made and failed.
                    return new BusinessResult(false, "物流软件尚未联网,数据中心维护不能使用", -2);
                }
                if (isShowLoading)
                {
                    // Timing notes are written to the log only when isShowLoading is set.
                    Log4NetService.NotesToFile("云端开始获取:" + DateTime.Now.ToString());
                }
                BusinessResult result = apiProductWarnBusiness.warnfindList(warnfindListParam, isShowLoading);
                if (isShowLoading)
                {
                    Log4NetService.NotesToFile("云端结束获取:" + DateTime.Now.ToString());
                }
                if (!result.Success)
                {
                    // The failure is rewrapped with code -1, keeping the back end's message and
                    // data.
                    return new BusinessResult(result.Success, result.Message, -1, result.Data);
                }

                return result;
            }
            else
            {
                /*本地只能有主机连接的情况下才能同步*/
                if (!HostCommBusiness.MainMachFlag() && !CommBusiness.systemParam.IsHostOnline)
                {
                    // The host route is refused only when this machine is not the main machine and
                    // the host link is down; the main machine itself never needs IsHostOnline.
                    return new BusinessResult(false, "非主机时硬件端尚未联网连接主机,主机维护不能使用,请联网连接", -2);
                }

                BusinessResult result = hostWarnTemplateBusiness.GetProductWarnList(warnfindListParam, isShowLoading);
                if (!result.Success)
                {
                    // The same -1 rewrap is applied as on the cloud route.
                    return new BusinessResult(result.Success, result.Message, -1, result.Data);
                }

                return result;
            }
        }

        /// <summary>
        /// 修改预警数量进行提交
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public BusinessResult ReplaceProductWarnListEntrance(List<t_productwarn_detail_tmpDto> list, bool isShowLoading = false)
        {
            // success starts false, so in cloud mode while offline no request is sent and the
            // method returns a failure with an empty message.
            bool success = false;
            string message = "";
            if (CommBusiness.systemParam.StoreInfo.miniverflag == 1)
            {
                if (CommBusiness.systemParam.IsOnline)
                {
                    if (isShowLoading)
                    {
                        Log4NetService.NotesToFile("云端开始修改:" + DateTime.Now.ToString());
                    }
                    // The result's Data and code are dropped; callers receive only the success
                    // flag and message.
                    BusinessResult result = apiProductWarnBusiness.updateWarnPro(list, isShowLoading);
                    if (isShowLoading)
                    {
                        Log4NetService.NotesToFile("云端结束修改:" + DateTime.Now.ToString());
                    }
                    if (!result.Success)
                    {
                        success = false;
                        message = result.Message;
                        return new BusinessResult(success, message);
                    }
                    else
                    {
                        success = true;
                    }
                }
            }
            else
            {
                // Unlike the fetch path, no connectivity check runs before the host call.
                BusinessResult result = hostWarnTemplateBusiness.ReplaceProductWarnList(list);
                if (!result.Success)
                {
                    success = false;
                    message = result.Message;
                    return new BusinessResult(success, message);
                }
                else
                {
                    success = true;
                }
            }
            return new BusinessResult(success, message);
        }


        /// <summary>
        /// 联网环境修改商品预警列表
        /// </summary>
        /// <returns></returns>
        public BusinessResult ReplaceProductWarnListOnLine(List<t_productwarn_detail_tmpDto> list, bool isShowLoading = false)
        {
            bool success = false;
            string message = "";
            // This method ignores miniverflag, always targets the cloud and sends the request with
            // logging off; when offline it fails with a fixed message saying the software has no
            // network.
            if (CommBusiness.systemParam.IsOnline)
            {
                BusinessResult result = apiProductWarnBusiness.updateWarnPro(list, false);
                if (!result.Success)
                {
                    success = false;
                    message = result.Message;
                    return new BusinessResult(success, message);
                }
                else
                {
                    success = true;
                }
            }
            else
            {
                message = "物流软件非网络";
            }
            return new BusinessResult(success, message);
        }

        /// <summary>
        /// 删除预警商品进行提交
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public BusinessResult DeleteProductWarnListEntrance(List<t_productwarn_detail_tmpDto> list, bool isShowLoading = false)
        {
            bool success = false;
            string message = "";
            if (CommBusiness.systemParam.StoreInfo.miniverflag == 1)
            {
                // This branch mirrors the edit entry point: in cloud mode while offline it returns
                // a failure with an empty message, and only the success flag and message survive a
                // call.
                if (CommBusiness.systemParam.IsOnline)
                {
                    BusinessResult result = apiProductWarnBusiness.delWarnPro(list, isShowLoading);
                    if (!result.Success)
                    {
                        success = false;
                        message = result.Message;
                        return new BusinessResult(success, message);
                    }
                    else
                    {
                        success = true;
                    }
                }
            }
            else
            {
                // Deletion on the host route also runs without a connectivity check.
                BusinessResult result = hostWarnTemplateBusiness.DeleteProductWarnList(list);
                if (!result.Success)
                {
                    success = false;
                    message = result.Message;
                    return new BusinessResult(success, message);
                }
                else
                {
                    success = true;
                }
            }
            return new BusinessResult(success, message);
        }

        /// <summary>
        /// 联网环境删除商品预警列表
        /// </summary>
        /// <returns></returns>
        public BusinessResult DeleteProductWarnListOnLine(List<t_productwarn_detail_tmpDto> list, bool isShowLoading = false)
        {
            bool success = false;
            string message = "";
            // Unlike ReplaceProductWarnListOnLine, being offline leaves the message empty, so the
            // failure carries no text.
            if (CommBusiness.systemParam.IsOnline)
            {
                BusinessResult result = apiProductWarnBusiness.delWarnPro(list, false);
                if (!result.Success)
                {
                    success = false;
                    message = result.Message;
                    return new BusinessResult(success, message);
                }
                else
                {
                    success = true;
                }
            }
            return new BusinessResult(success, message);
        }
    }
}
