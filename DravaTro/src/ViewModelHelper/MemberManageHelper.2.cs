/*
 * Looks up, reads and checks members for the sale screens, returning null or -1 when an operator
 * cancels or a check fails, and showing the reason in a message box. QueryMember uses either the
 * local MemberBusinss queries or the web API, chosen by CommBusiness.systemParam.IsOnline, then
 * resolves zero, one or many matches through dialogs. The check methods take a member and return 1
 * on success. The two static business objects are shared by all callers.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DravaTro.View.MemberManage;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.ViewModelHelper
{
    public static class MemberManageHelper
    {
        /// <summary>
        /// Used only in online mode, for the lookup by condition.
        /// </summary>
        public static IApiMemberBusiness apiMemberBusiness = new ApiMemberBusiness();
        /// <summary>
        /// Used for the offline lookups and, in both modes, for the sale-limit check.
        /// </summary>
        public static IMemberBusinss memberBusiness = new MemberBusinss();

        /// <summary>
        /// 查询会员
        /// </summary>
        /// <param name="cond">查询条件或会员卡号</param>
        /// <param name="ownerWindow">当前窗口容器</param>
        /// <returns>会员信息，未搜索到或者搜索结果为空，则返回null</returns>
        public static t_vip_infoDto QueryMember(string cond, Window ownerWindow)
        {
            t_vip_infoDto memberInfo = null;

            // cond must not be null. Text from '#' onward is dropped only when '#' is not the
            // first character: "12345#01" becomes "12345", while "#12345" and text without '#'
            // stay unchanged.
            if (cond.IndexOf("#") > 0)
            {
                cond = cond.Substring(0, cond.IndexOf("#"));//RFID 读卡 兼容
            }

            ObservableCollection<t_vip_infoDto> dtoCollection = null;
            if (!CommBusiness.systemParam.IsOnline)
            {
                // Tries an exact match on the code first; the broader QueryVIPByCode query runs
                // only when the exact one returns null or no rows.
                var dataList = memberBusiness.QueryVIPByCodeAccurately(cond);
                if (dataList == null || dataList.Count <= 0)
                {
                    dataList = memberBusiness.QueryVIPByCode(cond);
                }
                if (dataList != null)
                {
                    dtoCollection = dataList.ToObservableCollection();
                }
            }
            else
            {
                var result = apiMemberBusiness.GetListByCond(cond);
                if (!result.Success)
                {
                    // An API failure ends the lookup with null after showing the message, without
                    // offering to issue a card.
                    CMessageBox.Show(result.Message);
                    return null;
                }
                dtoCollection = (ObservableCollection<t_vip_infoDto>)result.Data;
            }

            if (dtoCollection != null && dtoCollection.Count > 0)
            {
                // A single match is taken without asking; several matches open a selection dialog,
                // and closing it without confirming leaves memberInfo null.
                if (dtoCollection.Count == 1)
                {
                    memberInfo = dtoCollection[0];
                }
                else
                {
                    MemberSelectView view = new MemberSelectView(dtoCollection);
                    if (view.ShowDialog(ownerWindow) == true)
                    {
                        memberInfo = ((ViewModel.MemberManage.MemberSelectViewModel)view.DataContext).SelectMember;
                    }
                }
            }
            else
            {
                // An empty result in either mode leads here, and the card-issue dialog is
                // prefilled with the searched code as vipno.
                if (CMessageBox.Show("会员信息" + cond + "不存在，是否需要开卡？", "询问", CMessageBoxButton.OKCancel) !=
                    CMessageBoxResult.OK)
                {
                    return null;
                }
                MemberIssueView view = new MemberIssueView(new t_vip_infoDto { vipno = cond });
                if (view.ShowDialog(ownerWindow) == false)
                {
                    return null;
                }
                // The returned member is the one created in the issue dialog, not a query result.
                memberInfo = ((ViewModel.MemberManage.MemberIssueViewModel)view.DataContext).Member;
            }

            return memberInfo;
        }

        /// <summary>
        /// 查询会员
        /// </summary>
        /// <returns>会员信息，未搜索到或者搜索结果为空，则返回null</returns>
        public static t_vip_infoDto MemberRead(Window ownerWindow)
        {
            MemberReadView view = new MemberReadView();
            if (view.ShowDialog(ownerWindow) == false)
            {
                return null;
            }

            var vModel = (ViewModel.MemberManage.MemberReadViewModel)view.DataContext;
            if (vModel.Member == null)
            {
                return null;
            }

            return vModel.Member;
        }

        public static int CheckVipPassword(t_vip_infoDto memberInfo, Window ownerWindow)
        {
            // A member with no password, or only whitespace, passes without a dialog.
            if (string.IsNullOrWhiteSpace(memberInfo.password))
            {
                return 1;
            }

            // The dialog receives the stored password; only a false dialog result counts as
            // failure, so any other result returns 1.
            var view = new MemberInputPWDView(memberInfo.password);
            if (view.ShowDialog(ownerWindow) == false)
            {
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// 检查会员是否可用
        /// </summary>
        /// <param name="member">会员对象</param>
        /// <returns>大于0的值代表没有问题</returns>
        public static int CheckMemberOkStatus(t_vip_infoDto member)
        {
            //卡不能是挂失状态
            if (member.cardstatus != 1)
            {
                // Any cardstatus other than 1 is rejected.
                CMessageBox.Show(ConstantMessages.MemberStatusInvalid);
                return -1;
            }

            //卡是否在有效期内
            if (member.validflag == 1 && member.validdate != null && member.validdate != new DateTime())
            {
                // Expiry is checked only when validflag is 1 and validdate is set to something
                // other than the default DateTime, which counts as no expiry; the card fails once
                // the current time is later than validdate.
                var now = CommBusiness.GetNow();
                if (now > member.validdate)
                {
                    CMessageBox.Show(ConstantMessages.MemberValidWarning);
                    return -1;
                }
            }

            return 1;
        }

        /// <summary>
        /// 会员消费额度限制判断
        /// </summary>
        public static int CheckMemberSaleLimit(t_sale_master_tmpDto masterDto, t_vip_infoDto member, ObservableCollection<t_sale_paywayDto> paywayList, decimal payamt)
        {
            // With no member there is no limit to check; when a member is given, masterDto must
            // not be null.
            if (member == null)
            {
                return 1;
            }

            var paywayMoney = 0M;
            if (paywayList != null)
            {
                // Sums rramt over only the payments whose viptypeid equals the member's typeid;
                // for example, two matching rows of 30 and 20 with payamt 50 send 100 to the limit
                // check, together with masterDto.Showamt.
                paywayMoney = paywayList.ToList().FindAll(c => c.viptypeid == member.typeid).Sum(c => c.rramt);
            }

            var result = memberBusiness.CheckMemberSaleLimit(member, masterDto.Showamt, paywayMoney + payamt);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return -1;
            }

            return 1;
        }

    }
}
