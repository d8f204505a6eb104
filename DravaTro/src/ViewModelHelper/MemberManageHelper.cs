/*
 * Static helpers that cashier screens call to find a member card, check it and work out how a card
 * payment splits between capital (principal) and bonus balance. Lookups go to the web API when the
 * system is online and to the local store when offline. One hit is returned directly, several open
 * a selection dialog, and none offers to issue a new card with the searched number. The check
 * methods return 1 to continue and -1 to stop, and they show their own message boxes, so callers
 * only need to test the sign. The one-card methods follow the same pattern against a separate API
 * and never offer to issue a card.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DtoModels;
using DravaTro.View.IndexManage;
using DravaTro.View.MemberManage;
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
    /// All members are static, so the business objects below are created once when the type is
    /// first used and are shared by every caller on every screen.
    /// </summary>
    public static class MemberManageHelper
    {

        #region 接口调用

        /// <summary>
        /// 会员接口
        /// </summary>
        public static IApiMemberBusiness apiMemberBusiness = new ApiMemberBusiness();

        /// <summary>
        /// Offline data access, used by QueryMember when the system is not online and by
        /// CheckMemberSaleLimit in both modes.
        /// </summary>
        public static IMemberBusinss memberBusiness = new MemberBusinss();

        /// <summary>
        /// 一卡通会员接口
        /// </summary>
        public static IApiElleNiaMemberBusiness apiElleNiaMemberBusiness = new ApiElleNiaMemberBusiness();

        #endregion

        /// <summary>
        /// 查询会员卡信息
        /// </summary>
        /// <param name="cond">查询条件</param>
        /// <param name="ownerWindow">屏幕显示位置</param>
        public static t_vip_infoDto QueryMember(string cond, Window ownerWindow)
        {
            // Stays null on every cancel path, so a null return means no member was chosen,
            // whether the search failed, the user cancelled or no card was issued.
            t_vip_infoDto rsMemberInfo = null;

            // Keeps only the text before the first ';', for example "12345;abc" becomes "12345". A
            // ';' at index 0 is not stripped, because the test is > 0.
            if (cond.IndexOf(";") > 0)
            {
                cond = cond.Substring(0, cond.IndexOf(";"));
            }

            System.Collections.ObjectModel.ObservableCollection<t_vip_infoDto> memberList = null;

            //联机
            if (CommBusiness.systemParam.IsOnline)
            {
                // Online lookup; on failure the API message is shown here and null is returned, so
                // the caller shows nothing more.
                BusinessResult result = apiMemberBusiness.GetListByCond(cond);
                if (!result.Success)
                {
                    CMessageBox.Show(result.Message, 3, "");
                    return null;
                }

                // The online result's Data is cast to an ObservableCollection, while the one-card
                // API below returns a List; each cast matches its own API.
                memberList = (ObservableCollection<t_vip_infoDto>)result.Data;
            }

            //单机
            else
            {
                // Offline search tries an exact code match first and falls back to the broader
                // QueryVIPByCode only when the exact match finds nothing.
                List<t_vip_infoDto> retInfo = memberBusiness.QueryVIPByCodeAccurately(cond);
                if (retInfo == null || retInfo.Count <= 0)
                {
                    retInfo = memberBusiness.QueryVIPByCode(cond);
                }

                if(retInfo != null)
                {
                    memberList = retInfo.ToObservableCollection<t_vip_infoDto>();
                }

            }

            if (memberList != null && memberList.Count > 0)
            {
                if (memberList.Count == 1)
                {
                    rsMemberInfo = memberList[0];
                }
                else
                {
                    // Two or more matches: the cashier picks one, and closing the dialog with
                    // anything but true leaves the result null.
                    MemberSelectView selectView = new MemberSelectView(memberList);
                    bool? showDialog = selectView.ShowDialog(ownerWindow);
                    if (showDialog.HasValue && showDialog.Value)
                    {
                        rsMemberInfo = ((ViewModel.MemberManage.MemberSelectViewModel)selectView.DataContext).SelectMember;
                    }
                }
            }
            else
            {
                // No match in either mode: the cashier may issue a new card, and the issue view is
                // pre-filled with the searched number as vipno.
                if (CMessageBox.Show("会员卡号【" + cond + "】不存在，是否发行会员?", "提示信息", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                {
                    return null;
                }

                MemberIssueView issueWindow = new MemberIssueView(new t_vip_infoDto { vipno = cond });
                var dialogResult = issueWindow.ShowDialog(ownerWindow);
                // Only an explicit false counts as cancel; a null dialog result still goes on to
                // read Member from the issue view model.
                if (dialogResult.HasValue && !dialogResult.Value)
                {
                    return null;
                }

                rsMemberInfo = ((ViewModel.MemberManage.MemberIssueViewModel)issueWindow.DataContext).Member;
            }

            return rsMemberInfo;
        }

        /// <summary>
        /// 读取会员卡片
        /// </summary>
        /// <param name="ownerWindow">弹框坐标</param>
        public static t_vip_infoDto MemberRead(Window ownerWindow)
        {
            // Opens the card reader dialog in normal card mode; the member comes from the dialog's
            // view model, not from a search.
            MemberReadView memberReadWindow = new MemberReadView(EnumMemberReadType.Default);
            var dialogResult = memberReadWindow.ShowDialog(ownerWindow);
            if (dialogResult.HasValue && !dialogResult.Value)
            {
                return null;
            }
            else
            {
                var dataContext = (ViewModel.MemberManage.MemberReadViewModel)memberReadWindow.DataContext;
                // The dialog can close without false and still hold no member, so both cases
                // return null.
                if (dataContext.Member == null)
                {
                    return null;
                }

                return dataContext.Member;
            }
        }

        /// <summary>
        /// 检查会员卡密码
        /// </summary>
        /// <param name="memberInfo">会员信息</param>
        /// <param name="ownerWindow">弹框显示位置</param>
        /// <returns>1成功;-1失败</returns>
        public static int CheckVipPassword(t_vip_infoDto memberInfo,Window ownerWindow)
        {
            // A card with a blank stored password passes with no prompt.
            if (string.IsNullOrWhiteSpace(memberInfo.password))
            {
                return 1;
            }

            //输入会员卡密码
            MemberInputPWDView viewMemberCall = new MemberInputPWDView(memberInfo.password);
            // The stored password is handed to the input view; only an explicit false result fails
            // the check, and a null result counts as success.
            bool? dialogResult = viewMemberCall.ShowDialog(ownerWindow);
            if (dialogResult.HasValue && !dialogResult.Value)
            {
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// 检查会员卡状态是否正常
        /// </summary>
        /// <param name="member">会员信息</param>
        public static int CheckMemberOkStatus(t_vip_infoDto member)
        {
            //会员卡状态错误
            if (member.cardstatus != 1)
            {
                // Any card status other than 1 is rejected, with the message shown here.
                CMessageBox.Show(ConstantMessages.MemberStatusInvalid, 3, "");
                return -1;
            }

            //会员卡是否过期
            if (member.validflag == 1 &&
                member.validdate != null &&
                member.validdate != DateTime.MinValue)
            {
                // Expiry is checked only when validflag is 1 and a real date is set (not null and
                // not DateTime.MinValue); the current time comes from CommBusiness.GetNow.
                var nowtime = CommBusiness.GetNow();
                if (member.validdate != null && nowtime > member.validdate.Value)
                {
                    CMessageBox.Show(ConstantMessages.MemberValidWarning, 3, "");
                    return -1;
                }
            }

            return 1;
        }

        /// <summary>
        /// 检查会员消费限制
        /// </summary>
        /// <param name="masterDto">销售单</param>
        /// <param name="member">会员信息</param>
        /// <param name="paywayList">付款方式列表</param>
        /// <param name="payamt">付款金额</param>
        /// <returns>1成功；-1失败</returns>
        public static int CheckMemberSaleLimit(t_sale_master_tmpDto masterDto, t_vip_infoDto member, ObservableCollection<t_sale_paywayDto> paywayList, decimal payamt)
        {
            if (member == null)
            {
                // With no member there is nothing to limit, so the check passes.
                return 1;
            }

            decimal memberpaytype = 0;
            if (paywayList != null)
            {
                // Adds up the amounts (rramt) already entered on payment lines whose viptypeid
                // equals this member's typeid. For example, 30 already entered plus a new payamt
                // of 20 checks a total card spend of 50 against the sale's Showamt.
                memberpaytype = paywayList.ToList().FindAll(c => c.viptypeid == member.typeid).Sum(c => c.rramt);
            }

            //检查会员消费限额
            BusinessResult checkLimitResult = memberBusiness.CheckMemberSaleLimit(member, masterDto.Showamt, memberpaytype + payamt);
            // The limit rule itself lives in memberBusiness; this method only shows its message
            // and turns the outcome into 1 or -1.
            if (!checkLimitResult.Success)
            {
                CMessageBox.Show(checkLimitResult.Message, 3, "");
                return -1;
            }

            return 1;
        }

        #region 一卡通会员操作

        /// <summary>
        /// 读取一卡通卡片
        /// </summary>
        /// <param name="ownerWindow">弹框坐标</param>
        public static t_vip_infoDto MemberReadJKOneCard(Window ownerWindow)
        {
            // Same flow as MemberRead, but the reader dialog is opened in one-card mode.
            MemberReadView memberReadWindow = new MemberReadView(EnumMemberReadType.JKOneCard);
            var dialogResult = memberReadWindow.ShowDialog(ownerWindow);
            if (dialogResult.HasValue && !dialogResult.Value)
            {
                return null;
            }
            else
            {
                var dataContext = (ViewModel.MemberManage.MemberReadViewModel)memberReadWindow.DataContext;
                if (dataContext.Member == null)
                {
                    return null;
                }

                return dataContext.Member;
            }
        }

        /// <summary>
        /// 查询一卡通会员信息
        /// </summary>
        /// <param name="cond">查询条件</param>
        /// <param name="ownerWindow">屏幕显示位置</param>
        public static t_vip_infoDto QueryMemberJKOneCard(string cond, Window ownerWindow)
        {
            // The one-card search always goes to its API, whatever the online setting.
            BusinessResult result = apiElleNiaMemberBusiness.GetOneCardMemberList(cond);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, 3, "");
                return null;
            }
            else
            {
                // This API's Data is a List and is converted to an ObservableCollection only when
                // the selection dialog needs it.
                List<t_vip_infoDto> lstMemInfo = (List<t_vip_infoDto>)result.Data;
                t_vip_infoDto rsMemberInfo = null;
                if (lstMemInfo != null && lstMemInfo.Count > 0)
                {
                    if (lstMemInfo.Count == 1)
                    {
                        rsMemberInfo = lstMemInfo[0];
                    }
                    else
                    {
                        MemberSelectView selectView = new MemberSelectView(lstMemInfo.ToObservableCollection<t_vip_infoDto>());
                        bool? showDialog = selectView.ShowDialog(ownerWindow);
                        if (showDialog.HasValue && showDialog.Value)
                        {
                            rsMemberInfo = ((ViewModel.MemberManage.MemberSelectViewModel)selectView.DataContext).SelectMember;
                        }
                    }
                }
                else
                {
                    // Unlike QueryMember, a missing one-card number only shows a message and never
                    // offers to issue a card.
                    CMessageBox.Show("一卡通卡号【" + cond + "】不存在！", 3, "");
                    return null;
                }

                return rsMemberInfo;
            }
        }

        /// <summary>
        /// 检查一卡通会员卡密码
        /// </summary>
        /// <param name="memberInfo">会员信息</param>
        /// <param name="ownerWindow">弹框显示位置</param>
        /// <returns>1成功;-1失败</returns>
        public static int CheckElleNiaVipPassword(t_vip_infoDto memberInfo, Window ownerWindow)
        {
            //使用一卡通设置密码
            //使用会员卡设置密码
            //一卡通如果设置密码为不使用会员卡密码，发送验证码验证,以免卡被盗刷
            if (string.IsNullOrWhiteSpace(memberInfo.VipPassword) || memberInfo.VipPassword == "不设置密码")
            {
                // VipPassword holds a mode string rather than a secret: blank or "不设置密码" passes
                // with no prompt.
                return 1;
            }
            else
            {
                bool? dialogResult;
                // "设置交易密码" mode asks for the card's own password, and passes when that password is
                // blank.
                if (memberInfo.VipPassword == "设置交易密码")
                {
                    if (string.IsNullOrWhiteSpace(memberInfo.password))
                    {
                        return 1;
                    }

                    //输入会员卡密码
                    MemberInputPWDView viewMemberCall = new MemberInputPWDView(memberInfo.password);
                    dialogResult = viewMemberCall.ShowDialog(ownerWindow);
                    if (dialogResult.HasValue && !dialogResult.Value)
                    {
                        return -1;
                    }
                }
                else if (memberInfo.VipPassword == "设置验证码密码" && !string.IsNullOrWhiteSpace(memberInfo.mobile))
                {
                    //手机号发送验证码验证
                    dialogResult = new SMSWarningView("你正在交易，请输入6位数字密码", memberInfo.mobile, 7).ShowDialog(ownerWindow);
                    // "设置验证码密码" mode sends a code to the member's mobile and fails only on an
                    // explicit false. If no mobile is on file, or VipPassword holds any other
                    // value, no dialog opens and the check passes.
                    if (dialogResult.HasValue && !dialogResult.Value)
                    {
                        return -1;
                    }
                }

            }

            return 1;
        }

        #endregion

        /// <summary>
        /// 检查会员本金和赠送金是否够支付
        /// </summary>
        /// <param name="memberInfo">会员信息</param>
        /// <param name="payamt">实付金额</param>
        /// <param name="ownerWindow">弹框跟随位置</param>
        /// <returns> (payamt,capitalmoney, givemoney)</returns>
        public static BusinessResult CheckCapitalMoneyEnough(t_vip_infoDto memberInfo, decimal payamt, Window ownerWindow)
        {
            // 本次消费要消费掉的本金
            decimal ld_consmoney = -1;
            //本次消费要消费掉的赠送金
            decimal ld_consgives = 0;

            // Capital needed for this payment. Equal-rate fields are used when salerateflag is 1;
            // otherwise capitalrate applies only in the range (0, 100]. Math.Round on decimal
            // rounds to two places with banker's rounding, so 10.05 at 50% gives 5.02.
            decimal needCapitalMoney = 0;
            if (memberInfo.salerateflag == 1)
            {
                needCapitalMoney = Math.Round(payamt * memberInfo.equalcapitalrate / 100, 2);
            }
            else if (memberInfo.capitalrate > 0 && memberInfo.capitalrate <= 100)
            {
                needCapitalMoney = Math.Round(payamt * memberInfo.capitalrate / 100, 2);
            }

            // Bonus needed, chosen by the same salerateflag rule using the give rates. For
            // example, payamt 100 with capitalrate 80 and giverate 20 gives 80 capital and 20
            // bonus.
            decimal needGiveMoney = 0;
            if (memberInfo.salerateflag == 1)
            {
                needGiveMoney = Math.Round(payamt * memberInfo.equalgiverate / 100, 2);
            }
            else if (memberInfo.giverate > 0 && memberInfo.giverate <= 100)
            {
                needGiveMoney = Math.Round(payamt * memberInfo.giverate / 100, 2);
            }

            #region 计算本金

            // If both shares round to zero the payment is refused. The rates are written to the
            // log, and a failure with an empty message is returned because the box has already
            // been shown.
            if (needCapitalMoney == 0 && needGiveMoney == 0)
            {
                CMessageBox.Show("该会员消费未设置任何比例，禁止操作！", 3, "");
                if (memberInfo.salerateflag == 1)
                {
                    Log4NetService.NotesToFile(string.Format("该会员消费等额本金比例为0？：等额比例{0}，赠送金比例{1},禁止操作！", memberInfo.equalcapitalrate, memberInfo.equalgiverate));
                }
                else
                {
                    Log4NetService.NotesToFile(string.Format("该会员消费本金比例为0？：等额比例{0}，赠送金比例{1},禁止操作！", memberInfo.capitalrate, memberInfo.giverate));
                }
                return new BusinessResult(false, "");
            }

            ld_consmoney = needCapitalMoney;
            ld_consgives = needGiveMoney;
            //本金不等于0
            if (needCapitalMoney != 0 && needCapitalMoney > memberInfo.capitalmoney)
            {
                // Capital is short. Without the usegivemoneyflag setting the cashier may still go
                // on, and the split is then capped to the balances below.
                if (memberInfo.usegivemoneyflag != 1)
                {
                    if (CMessageBox.Show(string.Format("消费需要本金为{0},但是本金余额为{1}，不足够支付，是否继续？", needCapitalMoney, memberInfo.capitalmoney), CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                    {
                        return new BusinessResult(false, "");
                    }
                }
                else
                {
                    // With usegivemoneyflag set, all of payamt beyond the capital balance is
                    // sought from bonus. For example, 100 - 50 = 50 wanted against 30 of bonus
                    // prompts the cashier.
                    needGiveMoney = payamt - memberInfo.capitalmoney;
                    if (needGiveMoney > memberInfo.givemoney)
                    {
                        if (CMessageBox.Show("您当前本金余额" + memberInfo.nowmoney.ToString() + "元,本次消费金额超出余额,余额部分将会使用赠送金支付,剩余部分" + ConstantMessages.NotCanPayByMemberCard, "提示信息", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                        {
                            return new BusinessResult(false, "");
                        }
                    }
                }

                decimal tempconsgives = 0;//本用赠送金数值
                if (needGiveMoney != 0)
                {
                    if (needGiveMoney >= memberInfo.givemoney)
                    {
                        tempconsgives = memberInfo.givemoney;
                    }
                    else
                    {
                        tempconsgives = needGiveMoney;
                    }
                }
                // The payment is cut to what the card holds. In the example above, bonus used is
                // 30, so payamt becomes 50 + 30 = 80, with 50 capital and 30 bonus.
                payamt = memberInfo.capitalmoney + tempconsgives;
                ld_consmoney = memberInfo.capitalmoney;
                ld_consgives = payamt - ld_consmoney;
                Log4NetService.NotesToFile(string.Format("消费后修改金额：实付款{0}本金{1}赠送金{2}", payamt, ld_consmoney, ld_consgives));
            }
            else if (ld_consgives != 0 && ld_consgives > memberInfo.givemoney)//计算赠用金
            {
                // Capital is enough but bonus is short. The bonus shortfall is taken from capital
                // when spare capital covers it, for example 80 + (20 - 5) = 95 capital with 200
                // capital and 5 bonus.
                decimal tempgiverate = ld_consgives - memberInfo.givemoney;
                if ((memberInfo.capitalmoney - needCapitalMoney) >= tempgiverate)
                {
                    ld_consmoney = needCapitalMoney + tempgiverate;//将本用金额与本用赠送金差额补用于本金
                    ld_consgives = memberInfo.givemoney;
                    Log4NetService.NotesToFile(string.Format("消费后修改金额：实付款{0}本金{1}=剩余本金{2}-赠送金{3} + ", payamt, needCapitalMoney, tempgiverate, ld_consmoney));
                }
                else
                {
                    // Spare capital cannot cover the bonus shortfall, so the cashier must accept a
                    // partial card payment or the check fails.
                    if (CMessageBox.Show("您当前本金余额" + memberInfo.nowmoney.ToString() + "元,本次消费金额超出余额,余额部分将会使用赠送金支付,剩余部分" + ConstantMessages.NotCanPayByMemberCard, "提示信息", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                    {
                        return new BusinessResult(false, "");
                    }

                    decimal tempconsgives = 0;//本用赠送金数值
                    if (ld_consgives != 0)
                    {
                        if (ld_consgives >= memberInfo.givemoney)
                        {
                            tempconsgives = memberInfo.givemoney;
                        }
                        else
                        {
                            tempconsgives = ld_consgives;
                        }
                    }

                    // Uses the whole capital balance. For example, 85 capital and 5 bonus against
                    // needs of 80 and 20 gives payamt 90, split as 85 capital and 5 bonus.
                    decimal remain = memberInfo.capitalmoney - needCapitalMoney;
                    needCapitalMoney = needCapitalMoney + remain;

                    payamt = needCapitalMoney + tempconsgives;
                    ld_consmoney = needCapitalMoney;
                    ld_consgives = payamt - ld_consmoney;
                    Log4NetService.NotesToFile(string.Format("消费后修改金额：实付款{0}本金{1}赠送金{2}", payamt, ld_consmoney, ld_consgives));
                }
            }

            #endregion

            // Data is an object array in a fixed order: the possibly reduced payamt, then capital
            // used, then bonus used. Callers must unpack it in that order.
            return new BusinessResult(true, "", new object[] { payamt, ld_consmoney, ld_consgives });
        }

        /// <summary>
        /// 会员储值
        /// </summary>
        /// <param name="member">会员</param>
        /// <param name="ownerWindow">父窗口</param>
        public static int MemberAddMoney(t_vip_infoDto member, Window ownerWindow)
        {
            // Top-up runs only online, only when the machine recharge parameter is "1", and only
            // for an operator with the "wapplymemcharge" menu right, checked in that order.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, 3, "");
                return -1;
            }

            if (ParameterManager.GetMachVipRecharge() != "1")
            {
                CMessageBox.Show(ConstantMessages.MachVipChargeCloseWarning, 3, "");
                return -1;
            }

            //判断操作员是否拥有菜单权限
            if (!UserAuthManageHelper.CheckMenuAuth("wapplymemcharge", ownerWindow))
            {
                return -1;
            }

            //未找到会员
            if (member == null)
            {
                // The member is checked after the rights check, so the rights prompt can appear
                // before this warning.
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, 3, "");
                return -1;
            }

            //会员卡状态是否正常
            if (CheckMemberOkStatus(member) < 0)
            {
                // Reuses the status and expiry check, which shows its own message.
                return -1;
            }

            MemberAddMoneyView addMemberWindow = new MemberAddMoneyView(member);
            bool? dialogResult = addMemberWindow.ShowDialog(ownerWindow);
            // As elsewhere, only an explicit false means cancelled; a null dialog result returns
            // 1.
            if (dialogResult.HasValue && !dialogResult.Value)
            {
                return -1;
            }

            return 1;
        }
    }
}
