/*
 * Builds t_order_logDto records whose memo text describes an order edit, a payment or a return.
 * Each public method composes a memo from the log type and the given detail lines or payment rows.
 * It then passes the memo to NewLogFormMaster, which copies saleid and billno from the master and
 * fills the shop, store, machine and operator fields from CommBusiness. A log type a method does
 * not handle produces an empty memo rather than an error. Nothing is saved here; callers receive
 * the DTO.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Models.DtoModels;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 订单操作业务
    /// </summary>
    public class OrderLogBusiness : IBaseBusiness.IOrderLogBusiness
    {
        /// <summary>
        /// 生成新订单日志信息
        /// </summary>
        /// <returns></returns>
        public t_order_logDto NewLog(EnumOrderLogType enumLogType, t_sale_master_tmpDto master, t_sale_detail_tmpDto detail)
        {
            // Every handled case reads detail fields, so detail must be non-null for those types.
            // An unhandled type leaves memo empty and never touches detail.
            string memo = "";
            switch (enumLogType)
            {
                case EnumOrderLogType.AddSaleDetail:
                    memo = string.Format("상품: {0}, 가격: {1}, 수량: {2}", detail.productname, detail.rrprice, detail.qty); /*添加商品*/
                    break;
                case EnumOrderLogType.EditPrice:
                    memo = string.Format("상품: {0}, 가격: {1}", detail.productname, detail.rrprice); /*修改商品*/
                    break;
                case EnumOrderLogType.Discount:
                    memo = string.Format("상품: {0}, 할인: {1}, 사유: {2}", detail.productname, detail.discount, detail.operremark); /*商品: {0}, 优惠: {1}, 原因: {2}*/
                    break;
                case EnumOrderLogType.EditQty:
                    memo = string.Format("상품: {0}, 수량: {1}", detail.productname, detail.qty); /*修改数量*/
                    break;
                case EnumOrderLogType.Delete:
                    memo = string.Format("상품: {0}, 가격: {1}, 수량: {2}", detail.productname, detail.rrprice, detail.qty); /*删除商品*/
                    break;
                case EnumOrderLogType.RefundDetail:
                    // Math.Abs prints a negative quantity as positive, so qty -2 is logged as 2.
                    memo = string.Format("상품: {0}, 가격: {1}, 수량: {2}, 원인: {3}", detail.productname, detail.rrprice, Math.Abs(detail.qty), detail.operremark); /*退货单品: {0},  价格:{1}, 数量: {2}, 原因: {3}*/
                    break;
                case EnumOrderLogType.Present:
                    // This case shows presentprice rather than rrprice.
                    memo = string.Format("상품: {0}, 할인가: {1}, 수량: {2}, 원인: {3}", detail.productname, detail.presentprice, Math.Abs(detail.qty), detail.operremark); /*商品限时优惠:{0},限时单价: {1},数量: {2}, 原因：{3}*/
                    break;
                case EnumOrderLogType.CancelPresent:
                    memo = string.Format("상품: {0}, 가격: {1}, 수량: {2}", detail.productname, detail.rrprice, Math.Abs(detail.qty)); /*商品: {0}, 价格{1}, 数量: {2}  取消商品限时优惠*/
                    break;
            }
            return NewLogFormMaster(master, memo);
        }

        /// <summary>
        /// 生成新订单日志信息
        /// </summary>
        /// <returns></returns>
        public t_order_logDto NewLog(EnumOrderLogType enumLogType, t_sale_master_tmpDto master, List<t_sale_detail_tmpDto> detailList)
        {
            string memo = "";
            switch (enumLogType)
            {
                case EnumOrderLogType.UpSaleMasterTmp:
                    foreach (var detail in detailList)
                    {
                        // Only lines whose id is 0 are listed; lines with any other id are
                        // skipped.
                        if (detail.id == 0)
                        {
                            memo += string.Format("상품: {0}, 수량: {1},", detail.productname, detail.qty); /*修改商品*/
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(memo))
                    {
                        // Substring drops the final comma, and the prefix repeats the label. For
                        // example, two listed lines A×1 and B×2 give "상품: 상품: A, 수량: 1,상품: B, 수량:
                        // 2".
                        memo = "상품: " + memo.Substring(0, memo.Length - 1); /*商品: */
                    }
                    break;
                // Builds the same listing as UpSaleMasterTmp.
                case EnumOrderLogType.UpUnionSaleMasterTmp:
                    foreach (var detail in detailList)
                    {
                        if (detail.id == 0)
                        {
                            memo += string.Format("상품: {0}, 수량: {1},", detail.productname, detail.qty); /*修改商品*/
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(memo))
                    {
                        memo = "상품: " + memo.Substring(0, memo.Length - 1); /*商品: */
                    }
                    break;
                // Builds the same listing as UpSaleMasterTmp.
                case EnumOrderLogType.SaveProduct:
                    foreach (var detail in detailList)
                    {
                        if (detail.id == 0)
                        {
                            memo += string.Format("상품: {0}, 수량: {1},", detail.productname, detail.qty); /*修改商品*/
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(memo))
                    {
                        memo = "상품: " + memo.Substring(0, memo.Length - 1); /*商品: */
                    }
                    break;
            }
            return NewLogFormMaster(master, memo);
        }

        /// <summary>
        /// 生成新订单日志信息
        /// </summary>
        /// <returns></returns>
        public t_order_logDto NewPayLog(t_sale_master_tmpDto master, ObservableCollection<t_sale_paywayDto> salePayList, EnumOrderLogType enumLogType = EnumOrderLogType.Pay)
        {
            // The "C" format follows the current thread culture, so the currency symbol and
            // decimal places depend on the machine's settings.
            string memo = @"결제 총액:" + master.retailamt.ToString("C") + @"할인금액:" + master.dscamt.ToString("C"); /*付款总额:*//*折扣金额:*/
            // addamt, serviceamt and lowamt are each appended only when non-zero, so a plain sale
            // lists just the total, the discount and the paid amount.
            if (master.addamt != 0)
            {
                memo += @" 附加金额:" + master.addamt.ToString("C");
            }

            if (master.serviceamt != 0)
            {
                memo += @" 服务金额:" + master.serviceamt.ToString("C");
            }

            if (master.lowamt != 0)
            {
                memo += @" 抹零金额:" + master.lowamt.ToString("C");
            }
            memo += @" 실제 지불총액:" + master.amt.ToString("C"); /*实际付款总额:*/
            // The status text is prepended after the amounts are built, so it leads the memo.
            // Every type other than the two union types, including the default Pay, gets the
            // generic success prefix.
            switch (enumLogType)
            {
                case EnumOrderLogType.UpUnionSaleMasterTmp:
                    memo = @"연맹 결제 성공" + memo; /*联盟付款成功*/
                    break;
                case EnumOrderLogType.UnionPay:
                    memo = @"联盟支付成功" + memo; /*联盟付款成功*/
                    break;
                default:
                    memo = @"결제 성공" + memo; /*付款成功*/
                    break;
            }

            var payString = "";
            //付款方式的明细
            foreach (var info in salePayList)
            {
                // salePayList must not be null. Each payment adds "name:amount," in list order.
                payString += info.payname + @":" + info.rramt.ToString("C") + @",";
            }
            if (!string.IsNullOrWhiteSpace(payString))
            {
                // The last comma is removed and the breakdown follows a period. For example,
                // payments A of 10 and B of 5 append ". 구성: A:10,B:5。", with the amounts in
                // currency format.
                memo += @". 구성: " + payString.Substring(0, payString.Length - 1) + @"。"; /*构成:*/
            }

            return NewLogFormMaster(master, memo);
        }

        /// <summary>
        /// 新日志
        /// </summary>
        /// <param name="master"></param>
        /// <param name="memo"></param>
        /// <returns></returns>
        private t_order_logDto NewLogFormMaster(t_sale_master_tmpDto master, string memo)
        {
            // CommBusiness.systemParam.SysUserModel must be set, with a non-null name and code,
            // because both are trimmed. The operator appears as "name[code]", and client is always
            // "PC".
            var log = new t_order_logDto
            {
                memo = memo,
                saleid = master.saleid,
                billno = master.billno,
                client = "PC",
                spid = CommBusiness.GetSPID(),
                sid = CommBusiness.GetSID(),
                machno = CommBusiness.GetMachNo(),
                operid = CommBusiness.systemParam.SysUserModel.userid,
                opername = CommBusiness.systemParam.SysUserModel.name.Trim() + "[" + CommBusiness.systemParam.SysUserModel.code.Trim() + "]"
            };
            return log;
        }

        /// <summary>
        /// 生成新订单日志信息退货
        /// </summary>
        /// <returns></returns>
        public t_order_logDto NewReturnOrderLog(EnumOrderLogType enumLogType, t_sale_master_tmpDto master, List<t_sale_detail_tmpDto> detailList, ObservableCollection<t_sale_paywayDto> salePayList)
        {
            string memo = "";
            switch (enumLogType)
            {
                case EnumOrderLogType.AllReturnOrder:
                    foreach (var detail in detailList)
                    {
                        // As in the sale listings, only lines whose id is 0 are included.
                        if (detail.id == 0)
                        {
                            memo += string.Format("상품: {0}, 수량: {1}, ", detail.productname, detail.qty);
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(memo))
                    {
                        memo = "상품: " + memo.Substring(0, memo.Length - 1); /*商品: */
                    }
                    break;
                case EnumOrderLogType.PartialReturnOrder:
                    foreach (var detail in detailList)
                    {
                        if (detail.id == 0)
                        {
                            memo += string.Format("상품: {0}, 수량: {1}, ", detail.productname, detail.qty);
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(memo))
                    {
                        memo = "상품: " + memo.Substring(0, memo.Length - 1); /*商品: */
                    }
                    break;
            }

            var payString = "";
            //付款方式的明细
            foreach (var info in salePayList)
            {
                payString += info.payname + @":" + info.rramt.ToString("C") + @",";
            }
            if (!string.IsNullOrWhiteSpace(payString))
            {
                // The payment breakdown is appended with no separator after the item list. It is
                // added for every log type, so an unhandled type still records the payments.
                memo = memo + @"구성: " + payString.Substring(0, payString.Length - 1) + @"。"; /*构成:*/
            }
            return NewLogFormMaster(master, memo);
        }
    }
}
