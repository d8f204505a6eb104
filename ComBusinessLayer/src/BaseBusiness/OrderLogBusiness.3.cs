/*
 * Builds t_order_logDto records whose memo text describes an order operation; nothing here saves
 * them. Each public method picks a memo template by EnumOrderLogType from the sale detail lines or
 * payments it is given. It then passes the memo and the sale header to NewLogModel, which adds
 * store, machine and current operator values from CommBusiness. A log type that a method does not
 * handle still yields a record, with an empty or partial memo.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using SeviceLayer.Authorize;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 订单日志业务类.参考AddOrderLog.ini文件
    /// 开台--登陆--标志--等座
    /// 点菜--加菜---点赠品--优惠--加价--去单--改数量--改价格--厨打--划单
    /// 并单--拆单--取消账单
    /// 结账--部分结账--反结账
    /// 退菜
    /// 转台
    /// 开发票
    /// 清台
    /// </summary>
    public class OrderLogBusiness : IOrderLogBusiness
    {

        /// <summary>
        /// 订单日志
        /// </summary>
        /// <param name="enumLogType">日志类型</param>
        /// <param name="master">表头信息</param>
        /// <param name="detail">表体信息</param>
        /// <returns></returns>
        public t_order_logDto NewLog(EnumOrderLogType enumLogType, t_sale_master_tmpDto master,
         t_sale_detail_tmpDto detail)
        {
            // A type with no case below leaves memo empty, yet a record is still returned.
            var memo = "";
            switch (enumLogType)//See本类中[文件注释]
            {
                // Every case reads detail, so detail must be non-null for these types; only the
                // default branch leaves it untouched.
                case EnumOrderLogType.AddSaleDetail:
                    memo = string.Format("【{0}】原价{1},点菜{2}.", detail.productname, detail.rrprice,
                        detail.qty);
                    break;
                case EnumOrderLogType.EditPrice:
                    memo = string.Format("【{0}】改价{1}.", detail.productname, detail.rrprice);
                    break;
                case EnumOrderLogType.Discount:
                    memo = string.Format("【{0}】折扣{1},备注{2}.", detail.productname,
                        detail.discount, detail.operremark);
                    break;
                case EnumOrderLogType.EditQty:
                    memo = string.Format("【{0}】修正数量{1}.", detail.productname, detail.qty);
                    break;
                case EnumOrderLogType.Delete:
                    memo = string.Format("【{0}】原价{1},数量{2}.", detail.productname, detail.rrprice,
                        detail.qty);
                    break;
                case EnumOrderLogType.RefundDetail:
                    // Math.Abs logs the quantity as positive whatever its stored sign, as do
                    // Present and CancelPresent.
                    memo = string.Format("结账退菜【{0}】原价{1},数量{2},原因{3}.", detail.productname, detail.rrprice,
                        System.Math.Abs(detail.qty), detail.operremark);
                    break;
                case EnumOrderLogType.Present:
                    memo = string.Format("【{0}】原价{1},标记赠送{2},原因{3}.", detail.productname, detail.rrprice,
                        System.Math.Abs(detail.qty), detail.operremark);
                    break;
                case EnumOrderLogType.CancelPresent:
                    memo = string.Format("赠送设置为非赠送【{0}】原价{1},标记赠送{2}.", detail.productname, detail.rrprice,
                        System.Math.Abs(detail.qty));
                    break;
                default:
                    break;
            }
            // The same header fields and operator data are used whichever branch built the memo.
            return NewLogModel(master, memo);
        }

        /// <summary>
        /// 订单日志
        /// </summary>
        /// <param name="enumLogType">日志类型</param>
        ///   /// <param name="master">表头信息</param>
        /// <param name="detailList">表体信息</param>
        /// <returns></returns>
        public t_order_logDto NewLog(EnumOrderLogType enumLogType, t_sale_master_tmpDto master, List<t_sale_detail_tmpDto> detailList)
        {
            var memo = "";


            switch (enumLogType)
            {
                case EnumOrderLogType.UpSaleMasterTmp:
                    foreach (var detail in detailList)
                    {
                        // An id of 0 marks a line that is not yet saved, so only those lines are
                        // listed. For example, unsaved lines A x2 and B x1 give "【A】x2.【B】x1.".
                        if (detail.id == 0)//新菜
                        {
                            memo += string.Format("【{0}】x{1}.", detail.productname, detail.qty);
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(memo))
                    {
                        // Substring drops the trailing period of the last entry, so the example
                        // becomes "【去单】【A】x2.【B】x1". With no unsaved lines the memo stays empty.
                        memo = "【去单】" + memo.Substring(0, memo.Length - 1);
                    }

                    break;
                //拆单：检查多余的新菜，主要针对服务器出现现修改，添加了菜，但是没有提前点击保存
                case EnumOrderLogType.UpUnionSaleMasterTmp:
                    foreach (var detail in detailList)
                    {
                        // Same filter as above: only lines with id 0 are listed, then given the
                        // pre-split prefix.
                        if (detail.id == 0)//新菜
                        {
                            memo += string.Format("【{0}】x{1}.", detail.productname, detail.qty);
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(memo))
                    {
                        memo = "【拆单前先去单】" + memo.Substring(0, memo.Length - 1);
                    }

                    break;
                default:
                    break;
            }

            return NewLogModel(master, memo);
        }

        /// <summary>
        /// 订单日志
        /// </summary>
        /// <param name="master"></param>
        /// <param name="salePayList"></param>
        /// <returns></returns>
        public t_order_logDto NewPayLog(t_sale_master_tmpDto master, ObservableCollection<t_sale_paywayDto> salePayList, EnumOrderLogType enumLogType = EnumOrderLogType.Pay)
        {
            // Amounts use two decimals. For example, retailamt 100, dscamt 5 and amt 95 give
            // "结账100.00优惠5.00实收95.00".
            var memo = "结账" + master.retailamt.ToString("0.00") + "优惠" + master.dscamt.ToString("0.00");
            // Surcharge, service fee and minimum charge are added only when nonzero, so zero
            // amounts do not appear in the text.
            if (master.addamt != 0)
            {
                memo = memo + "附加费" + master.addamt.ToString("0.00");
            }
            if (master.serviceamt != 0)
            {
                memo = memo + "服务费" + master.serviceamt.ToString("0.00");
            }
            if (master.lowamt != 0)
            {
                memo = memo + "低消" + master.lowamt.ToString("0.00");
            }
            memo = memo + "实收" + master.amt.ToString("0.00");

            //拆单结款添加一个字段 【整体操作】
            //联营点菜结款添加一个字段 【联营】
            switch (enumLogType)
            {
                // The prefix is added after the amounts. The default covers Pay and any other
                // type, so the example becomes "【结算】结账100.00…".
                case EnumOrderLogType.UpUnionSaleMasterTmp:
                    memo = "【整体操作】" + memo;
                    break;
                case EnumOrderLogType.UnionPay:
                    memo = "【联营】" + memo;
                    break;
                default:
                    memo = "【结算】" + memo;
                    break;
            }




            var pays = "";
            // Each payment is added as "name:amount|". For example, A 50 and B 45 give
            // "A:50.00|B:45.00|".
            foreach (var item in salePayList)
            {
                pays = pays + item.payname + ":" + item.rramt.ToString("0.00") + "|";
            }
            if (!string.IsNullOrWhiteSpace(pays))
            {
                // The trailing pipe is replaced by a period after a leading space. An empty
                // payment list adds nothing.
                memo = memo + (" " + pays.Substring(0, pays.Length - 1) + ".");
            }
            return NewLogModel(master, memo);
        }





        /// <summary>
        /// 日志记录创建(内部方法)
        /// </summary>
        /// <param name="master"></param>
        /// <param name="memo"></param>
        /// <returns></returns>
        private t_order_logDto NewLogModel(t_sale_master_tmpDto master, string memo)
        {
            // Reads CommBusiness.systemParam.SysUserModel, so a current user must be set before
            // any log is built.
            return new t_order_logDto()
            {
                memo = memo,
                saleid = master.saleid,
                billno = master.billno,
                client = "00",//备用两位，暂不使用
                spid = CommBusiness.GetSPID(),
                sid = CommBusiness.GetSID(),
                machno = CommBusiness.GetMachNo(),
                operid = CommBusiness.systemParam.SysUserModel.userid,
                opername = CommBusiness.systemParam.SysUserModel.name.Trim() + "|" + CommBusiness.systemParam.SysUserModel.code.Trim() + "|",
            };
        }
        /// <summary>
        /// 退菜日志(全单部分退菜存储)
        /// </summary>
        /// <param name="enumLogType">日志类型</param>
        ///   /// <param name="master">表头信息</param>
        /// <param name="detailList">表体信息</param>
        /// <returns></returns>
        public t_order_logDto NewReturnOrderLog(EnumOrderLogType enumLogType, t_sale_master_tmpDto master, List<t_sale_detail_tmpDto> detailList, ObservableCollection<t_sale_paywayDto> salePayList)
        {
            var memo = "";


            switch (enumLogType)
            {
                case EnumOrderLogType.AllReturnOrder:
                    foreach (var detail in detailList)
                    {
                        // As in NewLog, only unsaved lines with id 0 are listed. Saved lines do
                        // not appear in a full-return memo.
                        if (detail.id == 0)//新菜
                        {
                            memo += string.Format("【{0}】x{1}.", detail.productname, detail.qty);
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(memo))
                    {
                        memo = "【整单退菜】" + memo.Substring(0, memo.Length - 1);
                    }

                    break;

                case EnumOrderLogType.PartialReturnOrder:
                    foreach (var detail in detailList)
                    {
                        if (detail.id == 0)//新菜
                        {
                            memo += string.Format("【{0}】x{1}.", detail.productname, detail.qty);
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(memo))
                    {
                        // The prefix states that this partial return leaves the quantities of
                        // lines not returned unchanged.
                        memo = "【仅退菜功能 部分菜品退菜 未退数量不变】" + memo.Substring(0, memo.Length - 1);
                    }

                    break;


                default:
                    break;
            }
            string pays = "";
            // Payments are appended for every log type, so an unhandled type still gets a memo
            // made only of payments.
            foreach (var item in salePayList)
            {
                pays = pays + item.payname + ":" + item.rramt.ToString("0.00") + "|";
            }
            if (!string.IsNullOrWhiteSpace(pays))
            {
                // Ends with the 【退菜】 marker instead of a period. If no unsaved lines were listed,
                // the memo starts with the space before the payments.
                memo = memo + (" " + pays.Substring(0, pays.Length - 1) + "【退菜】");
            }


            return NewLogModel(master, memo);
        }
    }
}
