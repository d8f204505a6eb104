/*
 * Builds order log entries whose memo text sums up what happened to an order: settlement amounts
 * and pay methods, single-dish changes, batches of newly added dishes, and return orders. Each
 * public method builds the memo from the order header, detail lines or payment lines. It then
 * passes the memo to LogCommon, which attaches the order identifiers and the current operator. The
 * entries are only returned, not saved here.
 */
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;

namespace ComBusinessLayer.BaseBusiness
{
    public class OrderLogBusiness : IOrderLogBusiness
    {
        #region LOG
        public t_order_logDto NewPayLog(t_sale_master_tmpDto master, ObservableCollection<t_sale_paywayDto> salePayList, EnumOrderLogType enumLogType = EnumOrderLogType.Pay)
        {
            // Amounts use two decimals. Receivable and discount are always included, while
            // surcharge, service fee and rounding appear only when non-zero. Example: retail 100,
            // discount 10, service 5, rounding 0.5, paid 94.5 with one pay line X of 94.5 gives
            // 结算,应收100.00|优惠10.00|服务费5.00|抹零0.50|实收94.50,X|94.50.
            string memo = "应收" + master.retailamt.ToString("f2") + "|优惠" + master.dscamt.ToString("f2");
            if (master.addamt != 0)
            {
                memo += "|加收" + master.addamt.ToString("f2");
            }
            if (master.serviceamt != 0)
            {
                memo += "|服务费" + master.serviceamt.ToString("f2");
            }
            //抹零金额
            if (master.lowamt != 0)
            {
                memo += "|抹零" + master.lowamt.ToString("f2");
            }
            memo += "|实收" + master.amt.ToString("f2");
            // The prefix is chosen after the amounts are built, so it lands at the front. Every
            // type other than the two table-merge ones is labelled as a plain settlement.
            switch (enumLogType)
            {
                case EnumOrderLogType.UpUnionSaleMasterTmp:
                    memo = "拼台," + memo;
                    break;
                case EnumOrderLogType.UnionPay:
                    memo = "拼台结算," + memo;
                    break;
                default:
                    memo = "结算," + memo;
                    break;
            }
            string payInfo = "";
            foreach (var item in salePayList)
            {
                payInfo += item.payname + "|" + item.rramt.ToString("f2") + ",";
            }
            if (!string.IsNullOrWhiteSpace(payInfo))
            {
                // The trailing comma after the last pay line is cut and a full stop is added. With
                // no pay lines, the memo ends at the paid amount.
                memo += "," + payInfo.Substring(0, payInfo.Length - 1) + ".";
            }

            return LogCommon(master, memo);
        }
        /// <summary>
        /// NewOrderLog
        /// </summary>
        public t_order_logDto NewLog(EnumOrderLogType enumLogType, t_sale_master_tmpDto master, t_sale_detail_tmpDto detail)
        {
            // Types not handled below leave the memo empty, yet an entry is still built and
            // returned.
            string memo = "";
            switch (enumLogType)
            {
                case EnumOrderLogType.AddSaleDetail:
                    memo = $"加菜[{detail.productname}],单价{detail.rrprice},数量{detail.qty}";
                    break;
                case EnumOrderLogType.EditPrice:
                    memo = $"改菜价[{detail.productname}],新价格{detail.rrprice}";
                    break;
                case EnumOrderLogType.Discount:
                    memo = $"对菜[{detail.productname}]打州{detail.discount}折,原因{detail.operremark}";
                    break;
                case EnumOrderLogType.EditQty:
                    memo = $"改菜量[{detail.productname}]量{detail.qty}";
                    break;
                case EnumOrderLogType.Delete:
                    memo = $"退菜[{detail.productname}],单价{detail.rrprice},数量{detail.qty}";
                    break;
                case EnumOrderLogType.RefundDetail://退货
                    // Return and present quantities are logged as absolute values, so a negative
                    // quantity shows as positive; the delete case logs qty as stored.
                    memo = $"退货[{detail.productname}],单价{detail.rrprice},数量{Math.Abs(detail.qty)},原因{detail.operremark}";
                    break;
                case EnumOrderLogType.Present://赠送
                    // Presents log presentprice rather than rrprice.
                    memo = $"赠送[{detail.productname}],单价{detail.presentprice},数量{Math.Abs(detail.qty)},原因{detail.operremark}";
                    break;
                case EnumOrderLogType.CancelPresent://取消赠送
                    memo = $"取消赠送[{detail.productname}],单价{detail.rrprice},数量{Math.Abs(detail.qty)}";
                    break;
            }
            return LogCommon(master, memo);
        }
        public t_order_logDto NewLog(EnumOrderLogType enumLogType, t_sale_master_tmpDto master, List<t_sale_detail_tmpDto> detailList)
        {
            string memo = "";
            switch (enumLogType)
            {
                case EnumOrderLogType.UpSaleMasterTmp:
                    // Only lines whose id is 0 are listed, as [name]N份 joined by commas. If none
                    // qualify, the memo stays empty and no 下单 prefix is added.
                    foreach (var item in detailList)
                    {
                        if (item.id == 0)
                        {
                            memo += $"[{item.productname}]{item.qty}份,";
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(memo))
                    {
                        memo = "下单:" + memo.Substring(0, memo.Length - 1);
                    }
                    break;
                // Same line selection and format as the case above, differing only in the prefix
                // text.
                case EnumOrderLogType.UpUnionSaleMasterTmp:
                    foreach (var item in detailList)
                    {
                        if (item.id == 0)
                        {
                            memo += $"[{item.productname}]{item.qty}份,";
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(memo))
                    {
                        memo = "拼台:" + memo.Substring(0, memo.Length - 1);
                    }
                    break;
                case EnumOrderLogType.SaveProduct:
                    foreach (var item in detailList)
                    {
                        if (item.id == 0)
                        {
                            memo += $"[{item.productname}]{item.qty}份,";
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(memo))
                    {
                        memo = "暂存:" + memo.Substring(0, memo.Length - 1);
                    }
                    break;
            }
            return LogCommon(master, memo);
        }

        public t_order_logDto NewReturnOrderLog(EnumOrderLogType enumLogType, t_sale_master_tmpDto master, List<t_sale_detail_tmpDto> detailList, ObservableCollection<t_sale_paywayDto> salePayList)
        {
            string memo = "";
            switch (enumLogType)
            {
                // Return cases use the same id-0 selection and format as NewLog, each with its own
                // prefix. Other types leave the product part empty.
                case EnumOrderLogType.AllReturnOrder:
                    foreach (var item in detailList)
                    {
                        if (item.id == 0)
                        {
                            memo += $"[{item.productname}]{item.qty}份,";
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(memo))
                    {
                        memo = "整单新增:" + memo.Substring(0, memo.Length - 1);
                    }
                    break;
                case EnumOrderLogType.PartialReturnOrder:
                    foreach (var item in detailList)
                    {
                        if (item.id == 0)
                        {
                            memo += $"[{item.productname}]{item.qty}份,";
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(memo))
                    {
                        memo = "单菜新增:" + memo.Substring(0, memo.Length - 1);
                    }
                    break;
            }

            string payInfo = "";
            foreach (var item in salePayList)
            {
                payInfo += item.payname + "|" + item.rramt.ToString("f2") + ",";
            }

            // Pay lines are appended as in NewPayLog. If no product part was built, the memo then
            // starts with a comma.
            if (!string.IsNullOrWhiteSpace(payInfo))
            {
                memo += "," + payInfo.Substring(0, payInfo.Length - 1) + ".";
            }
            return LogCommon(master, memo);
        }
        /// <summary>
        /// NewOrderLog
        /// </summary>
        t_order_logDto LogCommon(t_sale_master_tmpDto master, string memo)
        {
            // Fills the entry from the order header and shared CommBusiness state. Client is
            // always empty, and opername is the trimmed user name followed by the trimmed code in
            // brackets, as name(code). SysUserModel and its name and code must be non-null here.
            t_order_logDto t = new t_order_logDto
            {
                memo = memo,
                saleid = master.saleid,
                billno = master.billno,
                client = "",
                spid = CommBusiness.GetSPID(),
                sid = CommBusiness.GetSID(),
                machno = CommBusiness.GetMachNo(),
                operid = CommBusiness.systemParam.SysUserModel.userid,
                opername = CommBusiness.systemParam.SysUserModel.name.Trim() +
                    "(" + CommBusiness.systemParam.SysUserModel.code.Trim() + ")"
            };
            return t;
        }
        #endregion
    }
}
