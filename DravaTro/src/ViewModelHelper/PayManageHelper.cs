/*
 * Runs the client-side steps of taking a payment and reports the outcome to callers, usually as 1
 * for success and -1 for failure. Pay sends each payway by id either to member balance payment or
 * to the online payment dialog, or accepts it directly. Both payment paths write their results
 * back into the payway object the caller passed in. GetFavPayAmtByItems works out what an
 * item-bound voucher covers, and MemberFavourablePayFinal applies the selected vouchers one by one
 * against the bill's outstanding amount. ReturnDeposit sends a deposit refund through the payment
 * service, sets the deposit status and saves the record through the API.
 */
using DravaTro.View.MemberManage;
using DravaTro.View.PayManage;
using ComBusinessLayer;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.ClientModels;
using Models.DtoModels;
using Models.PayModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace DravaTro.ViewModelHelper
{
    /// <summary>
    /// 支付相关界面帮助类
    /// </summary>
    public static class PayManageHelper
    {
        /// <summary>
        /// These static business objects are created once when the class is first used and are
        /// shared by every call, including the voucher flow in MemberFavourablePayFinal.
        /// </summary>
        public static IPayBusiness payBusiness = new PayBusiness();
        /// <summary>
        /// 优惠券业务对象
        /// </summary>
        public static IApiCouponBusiness apiCouponBusiness = new ApiCouponBusiness();

        /// <summary>
        /// 统一认证方法
        /// </summary>
        /// <param name="payway">付款方式</param>
        /// <param name="payAmt">付款金额</param>
        /// <param name="ownerWindow">父窗体</param>
        /// <returns>轻应用返回1，重应用且确定1，重应用且为会员返回0,失败-1</returns>
        public static int Pay(t_bi_paywayDto payway, decimal payAmt, Window ownerWindow)
        {
            if (payway == null)
            {
                // Every -1 from this class comes after a message box, except when a member read or
                // password check is abandoned; those helpers handle their own prompts.
                CMessageBox.Show("支付方式信息为空错误", 3, "");
                return -1;
            }
            switch (payway.payid)
            {
                case Constants.PAY_VIP:
                    return MemberPay(payway, payAmt, ownerWindow);
                // These ids go through the online dialog. Negative amounts, used for reversals,
                // are refused here before OnlinePay applies its own check.
                case Constants.PAY_ALIPAY:
                case Constants.PAY_WECHAT:
                case Constants.PAY_UNIONPAY:
                    //联网支付
                    if (payAmt < 0)
                    {
                        CMessageBox.Show("暂不支持线上反结/审核反结方式" + payway.name + "，请重新选择支付方式！", 3, "");
                        return -1;
                    }

                    return OnlinePay(payway, payAmt, ownerWindow);
                default:
                    // Payways with paytype 2, plus cash and bank card, need no device or service
                    // step here. They return 1 at once, so the caller records them directly.
                    if (payway.paytype == 2 || payway.payid.Equals(Constants.PAY_CASH) || payway.payid.Equals(Constants.PAY_BANK))
                    {
                        return 1;
                    }
                    else
                    {
                        CMessageBox.Show("此模式不支持此方式", 3, "");
                        return -1;
                    }
            }

        }

        /// <summary>
        /// 会员支付
        /// </summary>
        public static int MemberPay(t_bi_paywayDto payway, decimal payAmt, Window ownerWindow)
        {
            // A null member means no card or member was read, so the method fails without showing
            // a further message.
            t_vip_infoDto CurrentMember = MemberManageHelper.MemberRead(ownerWindow);
            if (CurrentMember == null)//会员信息为null
            {
                return -1;
            }

            // A new member bill number is taken for each payment and becomes the bill reference in
            // the API call.
            string CodeBillNo = MemberManageHelper.memberBusiness.GetMemberBillNo();

            //支付
            return PayManageHelper.MemberPayFinal(CurrentMember, payAmt, ownerWindow, CodeBillNo, payway);

        }

        /// <summary>
        /// 会员支付（本地会员支付）
        /// </summary>
        public static int MemberPayFinal(t_vip_infoDto member, decimal payAmt, Window ownerWindow, string billno, t_bi_paywayDto paywayDto, bool checkPwd = true)
        {
            // The checks run in this order: status, balance, password, then the API call. The
            // password prompt therefore appears only when the balance is enough. For example, a
            // nowmoney of 50 against a payAmt of 80 is refused without a prompt.
            if (MemberManageHelper.CheckMemberOkStatus(member) < 0)
            {
                return -1;
            }

            //会员余额支付，判断余额大于支付金额
            if (member.nowmoney < payAmt)
            {
                CMessageBox.Show(string.Format("会员账户余额{0}不足，请使用其它付款方式进行支付！", member.nowmoney), 3, "");
                return -1;
            }

            //验证会员密码
            if (checkPwd)
            {
                // Callers that pass checkPwd as false skip the password prompt entirely.
                if (MemberManageHelper.CheckVipPassword(member, ownerWindow) < 0)
                {
                    return -1;
                }
            }

            #region 调用api进行付款
            BusinessResult result = MemberManageHelper.apiMemberBusiness.MemberPay(billno, member.vipid, member.vipno, paywayDto.payid, paywayDto.name, payAmt, "", -1);

            if (!result.Success)
            {
                CMessageBox.Show(result.Message, 3, "");
                return -1;
            }
            // When the API returns member data, the fields copied below show the balance after
            // payment; otherwise they keep the values read before paying.
            if (result.Data != null)
            {
                member = (t_vip_infoDto)result.Data;
            }
            #endregion

            // The result goes back to the caller through paywayDto, which is the same object the
            // caller passed, so its vip fields are filled in on return.
            paywayDto.vipid = member.vipid;
            paywayDto.vipno = member.vipno;
            paywayDto.vipname = member.vipname;
            paywayDto.vipnowmoney = member.nowmoney;
            paywayDto.vipsalecapitalmoney = member.salecapitalmoney;
            paywayDto.salegivemoney = member.salegivemoney;
            paywayDto.viptypeid = member.typeid;

            return 1;
        }

        /// <summary>
        /// 联网支付
        /// </summary>
        public static int OnlinePay(t_bi_paywayDto payway, decimal payAmt, Window ownerWindow)
        {
            //线上支付平台未指定，则无法支付
            if (CommBusiness.PaymentPlat == EnumPaymentPlatForm.None)
            {
                // With no online payment platform configured, no online payment can be taken.
                CMessageBox.Show(ConstantMessages.PayFlatError, 3, "");
                return -1;
            }
            //反结不可以用支付宝支付
            if (payAmt < 0)
            {
                // Refunds are rejected here as well, because OnlinePay is public and can be called
                // without going through Pay.
                CMessageBox.Show(ConstantMessages.RefundCannotUseAliPay, 3, "");
                return -1;
            }

            string CodeBillNo = MemberManageHelper.memberBusiness.GetMemberBillNo();
            PayOnlineView wf = new PayOnlineView(payAmt, CodeBillNo, null);
            var modelView = wf.DataContext as DravaTro.ViewModel.PayManage.PayOnlineViewModel;
            var result = wf.ShowDialog(ownerWindow);
            // The payment counts as done when the dialog returns true or when the view model holds
            // a ReturnPayway.
            if (result == true || modelView.ReturnPayway != null)
            {
                t_bi_paywayDto onLinePayway = modelView.ReturnPayway;

                // The caller's payway is overwritten with the online method actually used and its
                // trade identifiers. Later records then describe the real channel rather than the
                // button that was picked.
                payway.payid = onLinePayway.payid;
                payway.name = onLinePayway.name;
                payway.wxclientid = onLinePayway.wxclientid;
                payway.wxtrade = onLinePayway.wxtrade;

                return 1;
            }
            return -1;
        }


        /// <summary>
        /// 根据菜品 获取 某个会员优惠  体验券 
        /// </summary>
        /// <param name="vipFavDto"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public static decimal GetFavPayAmtByItems(VipFavourableDto vipFavDto, List<t_sale_detail_tmpDto> detailList)
        {
            // Only favtype 2 vouchers with a positive qty get a value from this method; all others
            // yield 0. protypes is a comma-separated list of product ids or type ids, depending on
            // proflag.
            decimal faceAmt = 0;
            //指定商品(2:代金券,3:折扣券,4:体验券)
            if (vipFavDto.favtype != 2)
            {
                return 0;
            }
            //数量非法
            if (vipFavDto.qty <= 0)
            {
                return 0;
            }
            //商品类别为空
            string[] typeids = vipFavDto.protypes.Split(',');
            if (typeids.Length == 0)
            {
                return 0;
            }

            List<t_sale_detail_tmpDto> detailFilter = new List<t_sale_detail_tmpDto>();
            decimal qty;
            // proflag 1 includes lines by productid and 2 excludes them. Flag 3 includes lines by
            // typeid and 4 excludes them. Any case only keeps lines that still have unused qty,
            // are not presents (presentflag 0) and have a positive rrprice.
            switch (vipFavDto.proflag)
            {
                case 1:
                    detailFilter = detailList.Where(c => typeids.Contains(c.productid) && c.qty > c.favusedqty && c.presentflag == 0 && c.rrprice > 0).ToList();
                    break;
                case 2:
                    detailFilter = detailList.Where(c => !typeids.Contains(c.productid) && c.qty > c.favusedqty && c.presentflag == 0 && c.rrprice > 0).ToList();
                    break;
                case 3:
                    detailFilter = detailList.Where(c => typeids.Contains(c.typeid) && c.qty > c.favusedqty && c.presentflag == 0 && c.rrprice > 0).ToList();
                    break;
                case 4:
                    detailFilter = detailList.Where(c => !typeids.Contains(c.typeid) && c.qty > c.favusedqty && c.presentflag == 0 && c.rrprice > 0).ToList();
                    break;
                default:
                    return 0;
            }
            if (detailFilter == null || detailFilter.Count <= 0)
            {
                return 0;
            }
            qty = vipFavDto.qty;
            //单价高优先
            detailFilter = detailFilter.OrderByDescending(c => c.rrprice).ToList();
            foreach (var detail in detailFilter)
            {
                //本次数量用完 结束操作
                if (qty <= 0)
                {
                    break;
                }
                //本次操作菜品数量余额
                decimal amount = detail.qty - detail.favusedqty;
                if (amount <= 0)
                {
                    continue;
                }
                if (qty > amount)
                {
                    faceAmt += Math.Round((amount * detail.rrprice), 2);
                    // favusedqty is changed on the caller's detail objects. A later voucher
                    // evaluated against the same list cannot claim these units again.
                    detail.favusedqty += amount;
                    qty -= amount;
                }
                else
                {
                    faceAmt += Math.Round((qty * detail.rrprice), 2);
                    detail.favusedqty += qty;
                    qty = 0;
                }
            }
            return faceAmt;
        }

        /// <summary>
        /// 退款
        /// </summary>
        /// <param name="depositDto">押金表</param>
        public static bool ReturnDeposit(t_deposit_flowDto depositDto)
        {
            // A positive refundamt goes through the payment service as a single refund row. Its
            // rramt is refundamt times rate, and the deposit's third-party order number and trade
            // number are carried in the wx fields.
            if (depositDto.refundamt > 0)
            {
                List<t_sale_paywayDto> salepayList = new List<t_sale_paywayDto>();
                salepayList.Add(new t_sale_paywayDto()
                {
                    payid = depositDto.payid,
                    payname = depositDto.payname,
                    payamt = depositDto.refundamt,
                    rate = depositDto.rate,
                    rramt = depositDto.refundamt * depositDto.rate,
                    wxclientid = depositDto.third_order_no,
                    wxtrade = depositDto.trade_no,
                });
                // The result array is read by position: [0] is success, [1] is the message, [2] is
                // the PaymentResult and [3] is a flag.
                object[] resultReturn = new ApiReturnBusiness().ReturnMoney(salepayList, depositDto.billno, false);
                if ((bool)resultReturn[0])
                {
                    // A full refund gets status 3 and a partial one gets status 4. Amounts are
                    // compared after rounding to 2 decimals, so refunding 100 of 100 gives 3 and
                    // refunding 60 of 100 gives 4.
                    depositDto.status = Math.Round(depositDto.refundamt, 2) == Math.Round(depositDto.payamt, 2) ? 3 : 4;
                    if ((bool)resultReturn[3])//second接口是否必须退款成功，必须则退款金额到账时间可能需要几天
                    {
                        var paymentResult = (PaymentResult)resultReturn[2];
                        depositDto.refund_trade_no = paymentResult.RefundOrderNo;
                        depositDto.updatetime = CommBusiness.GetNow();
                    }
                    Log4NetService.NotesToFile(string.Format("{0},退押金：{1}，{2}成功！", depositDto.tablename, depositDto.refundamt, depositDto.onlyid));
                }
                else
                {
                    CMessageBox.Show(string.Format("退押金失败：{0},退押金：{1}。{2}", depositDto.tablename, depositDto.refundamt, resultReturn[1].ToString()), 3, "");
                    Log4NetService.NotesToFile(string.Format("退押金失败：{0},退押金：{1}，{2}", depositDto.tablename, depositDto.refundamt, depositDto.onlyid) + resultReturn[1].ToString());
                    return false;
                }
            }
            else
            {
                // With no refund amount, the deposit is only marked as status 2 and no payment
                // service call is made.
                depositDto.status = 2;
                depositDto.updatetime = CommBusiness.GetNow();
            }
            //退押金后续操作
            IApiDepositBusiness _apiDeportBusiness = new ApiDepositBusiness();
            // The deposit record is saved after the refund call. If saving fails, false is
            // returned even though the service has already accepted the refund.
            var resultApi = _apiDeportBusiness.Update(depositDto);
            if (!resultApi.Success)
            {
                CMessageBox.Show(resultApi.Message, 3, "");
                return false;
            }
            if (depositDto.refundamt > 0)
            {
                // RefundDeposit runs only for deposits that actually had money returned. Its
                // return value is not used, and true is returned either way.
                if (depositDto.status == 3 || depositDto.status == 4)
                {
                    _apiDeportBusiness.RefundDeposit(depositDto);
                }
            }
            return true;
        }

        /// <summary>
        /// 会员 优惠 体验券
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<t_sale_paywayDto> MemberFavourablePayFinal(t_sale_master_tmpDto master, t_vip_infoDto member, List<t_sale_detail_tmpDto> detailList, Window ownerWindow)
        {
            // Collects the voucher payment rows created in this call.
            ObservableCollection<t_sale_paywayDto> PayNewList = new ObservableCollection<t_sale_paywayDto>();

            //查询支付方式表
            t_bi_paywayDto paywayDto = payBusiness.QueryPayway(Constants.PAY_FAVOURABLE);
            if (paywayDto == null)
            {
                CMessageBox.Show("系统不存在此支付方式", 3, "");
                Log4NetService.NotesToFile("系统不存在此支付方式");
                return PayNewList;
            }

            //会员优惠信息及选定
            PayMemberPayCouponView payMemberPayCouponView = new PayMemberPayCouponView(member, master, detailList, PayNewList.ToList());
            // A cancelled dialog returns null. Callers can tell this apart from the empty list
            // returned when no vouchers apply.
            if (payMemberPayCouponView.ShowDialog(ownerWindow) == false)
            {
                return null;
            }
            var couponViewModel = payMemberPayCouponView.DataContext as ViewModel.MemberManage.PaySelectCouponViewModel;
            //选择的优惠
            var VipFavList = couponViewModel.VipFavList.ToList().FindAll(c => c.IsSelected == true && c.qty > 0);
            if (VipFavList.Count <= 0)
            {
                return PayNewList;
            }
            foreach (var vipfav in VipFavList)
            {
                // Once the outstanding amount reaches 0, the remaining vouchers are not used.
                if (master.Dueinamt == 0)
                {
                    break;
                }
                // Each voucher gets its own clone of the payway, so every payment row keeps its
                // own voucher number and face amount.
                t_bi_paywayDto _paywayDto = paywayDto.DeepClone();

                //计算体验券 则代表代金券的能抵扣的总金额
                decimal FavPayMoney = 0;
                // An item-bound voucher is worth what its matching dishes cover. Any other type is
                // worth faceamt times qty, so 2 vouchers at 20 give 40.
                if (vipfav.favtype == 2)
                {
                    FavPayMoney = PayManageHelper.GetFavPayAmtByItems(vipfav, detailList);
                }
                else
                {
                    FavPayMoney = vipfav.faceamt * vipfav.qty;
                }
                if (FavPayMoney == 0) continue;
                //应收金额大于 体验券 可抵扣的金额 则全部可抵扣
                decimal money = master.Dueinamt > FavPayMoney ? FavPayMoney : master.Dueinamt;
                _paywayDto.faceamt = vipfav.faceamt;
                _paywayDto.voucher = vipfav.fno;
                _paywayDto.vipid = member?.vipid;
                _paywayDto.vipFavourableDto = vipfav;
                // If the API rejects a voucher, its message is shown and the loop moves on to the
                // next one.
                BusinessResult result = PayManageHelper.apiCouponBusiness.Verify(_paywayDto.vipid, master, detailList, vipfav);
                if (!result.Success)
                {
                    CMessageBox.Show(result.Message, 3, "");
                    continue;
                }
                PayNewList = payBusiness.InsertSalePaywayDto(master.saleid, _paywayDto, money, 0, PayNewList);
                // PayCalculation returns the updated master, so the next voucher is checked
                // against the reduced Dueinamt.
                master = payBusiness.PayCalculation(master, _paywayDto, money);
            }

            return PayNewList;
        }

    }
}
