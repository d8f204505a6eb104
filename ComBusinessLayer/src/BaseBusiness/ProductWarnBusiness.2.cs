/*
 * Checks order lines against product warning limits, and reads, replaces and deletes those limits
 * through either a web API business or a host business. JudgeOrderProductWarnDetail deep-clones
 * the order lines and loads every warning through GetProductWarnALL and
 * GetProductWarnListEntrance. It then passes both lists to CheckProductWarn, which totals
 * quantities per product and spec and flags those that go over their limit. The Entrance methods
 * choose the backend by CommBusiness.systemParam.StoreInfo.miniverflag: a value of 1 uses the API
 * business and needs IsOnline, and any other value uses the host business. The OnLine variants
 * ignore that flag and call the API only when IsOnline is true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using Models.ProductWarnModels;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models;

namespace ComBusinessLayer.BaseBusiness
{   
    public class ProductWarnBusiness : IProductWarnBusiness
    {
        #region 声明接口变量

            /// <summary>
            /// API-side business, used when miniverflag is 1 and by both OnLine methods.
            /// </summary>
            readonly IApiProductWarnBusiness apiProductWarnBus = new ApiProductWarnBusiness();

            IProductBusiness productBus = new ProductBusiness();

            /// <summary>
            /// Host-side business, used by the Entrance methods when miniverflag is anything other
            /// than 1.
            /// </summary>
            readonly IHostProductWarnTmpBusiness hostProductWarnBusiness = new HostProductWarnTmpBusiness();

            readonly IUpdateDataBusiness upDateDataBus = new UpdateDataBusiness();
        #endregion


        #region 变量
        public bool IsOnLine = false;
        #endregion
        /// <summary>
        /// 将点菜明细转换为商品告警明细
        /// </summary>
        /// <param name="DetailList"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public List<t_productwarn_detail_tmpDto> ChangeProductWarnDetail(List<t_sale_detail_tmpDto> DetailList, bool isShowLoading = false)
        {
            List<t_productwarn_detail_tmpDto> ProductWarnList = new List<t_productwarn_detail_tmpDto>();
            // DetailList must not be null, because Count is read directly; an empty list gives
            // back an empty result list.
            if (DetailList.Count > 0)
            {
                foreach (var item in DetailList)
                {
                    t_productwarn_detail_tmpDto product = new t_productwarn_detail_tmpDto();

                    product.sid = item.sid;
                    product.spid = item.spid;
                    // onlyid is copied only when it holds non-whitespace text, so a blank source
                    // leaves the new DTO's own default in place.
                    if (!string.IsNullOrWhiteSpace(item.onlyid))
                    {
                        product.onlyid = item.onlyid;
                    }
                    product.id = item.id;
                    product.productid = item.productid;
                    product.specid = item.specid;
                    // The warning limit and the quantity already sold are copied unchanged;
                    // nothing is recalculated in this conversion.
                    product.warnqty = item.warnqty;
                    product.saleqty = item.saleqty;

                    ProductWarnList.Add(product);
                }
            }
            return ProductWarnList;
        }


        /// <summary>
        /// 获取所有告警
        /// </summary>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult GetProductWarnALL(bool isShowLoading = false)
        {
            warnfindListDto warnparam = new warnfindListDto();

            // Page 1 with a page size of 99999 is requested so that a single page returns the
            // whole warning list; productid and specid are sent empty.
            warnparam.is_page = "1";
            warnparam.page = "1";
            warnparam.pagesize = "99999";
            warnparam.productid = "";
            warnparam.specid = "";

            // JudgeOrderProductWarnDetail casts this result's Data to
            // ObservableCollection<t_sale_detail_tmpDto>, so both backends must return that type
            // on success.
            return this.GetProductWarnListEntrance(warnparam, isShowLoading);
        }
        /// <summary>
        /// 比较
        /// </summary>
        /// <param name="detailList"></param>
        /// <param name="warnList"></param>
        /// <returns></returns>
        public BusinessResult CheckProductWarn(List<t_sale_detail_tmpDto> detailList, ObservableCollection<t_sale_detail_tmpDto> warnList)
        {
            bool Success = true;
            string Message = "";
            List<t_productwarn_detail_tmpDto> WarnDetailList = new List<t_productwarn_detail_tmpDto>();
            // Order lines are merged per productid and specid, summing qty and taking the Min of
            // the names for the message; for example, two lines of one product and spec with qty 2
            // and 3 become one row with qty 5.
            foreach (var m in detailList.GroupBy(c => new { c.productid, c.specid }).Select(a => new t_sale_detail_tmpDto() { productid = a.Key.productid, specid = a.Key.specid, productname = a.Min(c => c.productname), specname = a.Min(c => c.specname), qty = a.Sum(c => c.qty) }).ToList())
            {
                // Groups with no matching warning entry are skipped entirely, so products without
                // a limit can never fail the check.
                t_sale_detail_tmpDto wd = warnList.FirstOrDefault(c => m.productid == c.productid && m.specid == c.specid);
                if (wd != null)
                {
                    t_productwarn_detail_tmpDto product = new t_productwarn_detail_tmpDto();
                    // The grouped row m only sets productid, specid, the names and qty, so sid and
                    // spid receive whatever defaults t_sale_detail_tmpDto gives them.
                    product.sid = m.sid;
                    product.spid = m.spid;
                    product.productid = m.productid;
                    product.specid = m.specid;
                    product.warnqty = wd.warnqty;
                    //这个字段特别重要。。。。
                    product.onlyid = wd.onlyid;
                    //获得当前的数量。。
                    product.saleqty = wd.saleqty;

                    // The quantity already sold, taken from the warning entry, is increased by
                    // this order's total; for example, 8 already sold plus 5 ordered gives a
                    // saleqty of 13.
                    product.saleqty = product.saleqty + m.qty;
                    //判断是否超出额度，如果超出额度，报警
                    if (product.leftqty < 0)
                    {
                        // Every product over its limit appends "name【spec】" to Message, so several
                        // offenders are joined without a separator, and Success stays false once
                        // set.
                        Message += m.productname + "【" + m.specname + "】";
                        Success = false;
                    }
                    if (WarnDetailList.Where(c => c.productid == m.productid && c.specid == m.specid).Count() > 0)
                    {
                        var prowarn = WarnDetailList.FirstOrDefault(c => c.productid == m.productid && c.specid == m.specid);
                        if (prowarn != null)
                        {
                            prowarn.warnqty = wd.warnqty;
                            prowarn.saleqty = prowarn.saleqty + m.qty;
                        }
                    }
                    else
                    {
                        // Each matched product and spec adds one entry carrying the new saleqty
                        // and the warning's onlyid, which callers can pass on to the replace
                        // methods.
                        WarnDetailList.Add(product);
                    }
                }
            }
            // WarnDetailList is returned as Data even when Success is false; the code is 0 in both
            // cases.
            return new BusinessResult(Success, Message, 0, WarnDetailList);
        }

        /// <summary>
        /// 判断订单商品告警
        /// </summary>
        /// <param name="DetailList"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult JudgeOrderProductWarnDetail(List<t_sale_detail_tmpDto> DetailList, bool isShowLoading = false)
        {
            // 如果点菜明细为空，返回true
            if (DetailList == null || DetailList.Count <= 0)
            {
                // A null or empty order has nothing to check and passes.
                return new BusinessResult(true, "");
            }

            //深度拷贝，避免修改原本的内容
            List<t_sale_detail_tmpDto> detailList = DetailList.DeepClone();

            //查询所有的告警
            BusinessResult warnResult = GetProductWarnALL(isShowLoading);

            // A failed warning load is returned as is, for example code -2 when offline, so the
            // order check fails instead of passing silently.
            if (!warnResult.Success)
            {
                return warnResult;
            }

            //判断当前数据..
            ObservableCollection<t_sale_detail_tmpDto> warnList = null;
            if (warnResult.Data != null)
            {
                // This is a direct cast, so Data of any other type throws InvalidCastException
                // instead of being treated as having no warnings.
                warnList = (ObservableCollection<t_sale_detail_tmpDto>)warnResult.Data;
            }

            //如果告警为空... 返回 true
            if (warnList == null || warnList.Count <= 0)
            {
                // With no warnings configured, no product can exceed a limit, so the order passes
                // without comparing anything.
                return new BusinessResult(true, "");
            }

            //按照商品统计数量，与告警数量相比较
            //如果超出返回 false，未超出返回 true
            return CheckProductWarn(detailList, warnList);
        }

        /// <summary>
        /// 获得告警列表入口
        /// </summary>
        /// <param name="warnfindListParam"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult GetProductWarnListEntrance(warnfindListDto warnfindListParam, bool isShowLoading = false)
        {
            // miniverflag 1 routes reads to the web API; every other value reads through the host
            // business.
            if (CommBusiness.systemParam.StoreInfo.miniverflag == 1)
            {
                //检查当前是否在线，不在线直接报错！
                if (!CommBusiness.systemParam.IsOnline)
                {
                    // When offline, the call fails with code -2 and Comm_Msg97, and the API is
                    // never called.
                    return new BusinessResult(false, CommMsg.Comm_Msg97, -2);
                }
                //商品列表在线
                //在线模式
                BusinessResult GetProductWarnList = apiProductWarnBus.warnfindList(warnfindListParam, isShowLoading);
                if (!GetProductWarnList.Success)
                {
                    // API failures are rewrapped with code -1, keeping the message and data; a
                    // success is returned unchanged.
                    return new BusinessResult(GetProductWarnList.Success, GetProductWarnList.Message, -1, GetProductWarnList.Data);
                }
                else
                {
                    //在线情况下，直接返回http值

                    return GetProductWarnList;
                }
            }
            else
            {
                // The host path refuses with code -2 only when MainMachFlag is false and the host
                // is also offline.
                if (!HostCommBusiness.MainMachFlag() && !CommBusiness.systemParam.IsHostOnline)
                {
                    return new BusinessResult(false, CommMsg.Comm_Msg93, -2);
                }
                BusinessResult getWarnList = hostProductWarnBusiness.GetProductWarnList(warnfindListParam, isShowLoading);
                if (!getWarnList.Success)
                {
                    // Host failures are rewrapped with code -1 in the same way as API failures.
                    return new BusinessResult(getWarnList.Success, getWarnList.Message, -1, getWarnList.Data);
                }
                else
                {
                    return getWarnList;
                }
            }
        }







        /// <summary>
        /// 替换商品告警列表入口
        /// </summary>
        /// <param name="list"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult ReplaceProductWarnListEntrance(List<t_productwarn_detail_tmpDto> list, bool isShowLoading = false)
        {
            // Success starts false, so with miniverflag 1 and no connection nothing is sent and
            // the result is a failure with an empty message.
            bool Success = false;
            string Message = "";
            if (CommBusiness.systemParam.StoreInfo.miniverflag == 1)
            {
                if (CommBusiness.systemParam.IsOnline)
                {
                    BusinessResult ReplaceProductWarnList = apiProductWarnBus.updateWarnPro(list, isShowLoading);
                    if (!ReplaceProductWarnList.Success)
                    {
                        Success = false;
                        Message = ReplaceProductWarnList.Message;
                        return new BusinessResult(Success, Message);
                    }
                    Success = true;
                }
            }
            else
            {
                // The host path does not pass isShowLoading on to the host business.
                BusinessResult result = hostProductWarnBusiness.ReplaceProductWarnList(list);
                if (!result.Success)
                {
                    Success = false;
                    Message = result.Message;
                    return new BusinessResult(Success, Message);
                }
                Success = true;
            }
            return new BusinessResult(Success, Message);
        }
        /// <summary>
        ///专用方法，此方法是为了给线上操作使用的。
        /// </summary>
        /// <param name="list"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult ReplaceProductWarnListOnLine(List<t_productwarn_detail_tmpDto> list, bool isShowLoading = false)
        {
            bool Success = false;
            string Message = "";
            if (CommBusiness.systemParam.IsOnline)
            {
                // false is always passed for loading here, whatever the isShowLoading argument
                // says.
                BusinessResult ReplaceProductWarnList = apiProductWarnBus.updateWarnPro(list, false);
                if (!ReplaceProductWarnList.Success)
                {
                    Success = false;
                    Message = ReplaceProductWarnList.Message;
                    return new BusinessResult(Success, Message);
                }
                Success = true;
            }
            else
            {
                // When offline, the result is a failure with an empty message, just as when the
                // Entrance method is offline with miniverflag 1.
                Message = "";
            }
            return new BusinessResult(Success, Message);
        }
        /// <summary>
        /// 删除商品告警列表入口
        /// </summary>
        /// <param name="list"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult DeleteProductWarnListEntrance(List<t_productwarn_detail_tmpDto> list, bool isShowLoading = false)
        {
            // This follows the same routing as ReplaceProductWarnListEntrance, and with
            // miniverflag 1 it fails with an empty message when offline.
            bool Success = false;
            string Message = "";
            if (CommBusiness.systemParam.StoreInfo.miniverflag == 1)
            {
                if (CommBusiness.systemParam.IsOnline)
                {
                    BusinessResult DeleteProductWarnList = apiProductWarnBus.delWarnPro(list, isShowLoading);
                    if (!DeleteProductWarnList.Success)
                    {
                        Success = false;
                        Message = DeleteProductWarnList.Message;
                        return new BusinessResult(Success, Message);
                    }
                    Success = true;
                }
            }
            else
            {
                // Host deletes do not receive isShowLoading, and their failure message is passed
                // back unchanged.
                BusinessResult DeleteProductWarnList = hostProductWarnBusiness.DeleteProductWarnList(list);
                if (!DeleteProductWarnList.Success)
                {
                    Success = false;
                    Message = DeleteProductWarnList.Message;
                    return new BusinessResult(Success, Message);
                }
                Success = true;
            }
            return new BusinessResult(Success, Message);
        }
        /// <summary>
        /// 专用方法 此方法是给线上业务使用的
        /// </summary>
        /// <param name="list"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult DeleteProductWarnListOnLine(List<t_productwarn_detail_tmpDto> list, bool isShowLoading = false)
        {
            bool Success = false;
            string Message = "";
            if (CommBusiness.systemParam.IsOnline)
            {
                // The loading flag is hard-coded to false, as in ReplaceProductWarnListOnLine.
                BusinessResult DeleteProductWarnList = apiProductWarnBus.delWarnPro(list, false);
                if (!DeleteProductWarnList.Success)
                {
                    Success = false;
                    Message = DeleteProductWarnList.Message;
                    return new BusinessResult(Success, Message);
                }
                Success = true;
            }

            // When IsOnline is false this returns failure with an empty message, because Success
            // keeps its initial false.
            return new BusinessResult(Success, Message);

        }
    }
}
