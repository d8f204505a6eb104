using AutoMapper;
using DravaTro.Model;
using DravaTro.Pub;
using DravaTro.Sevice;
using DravaTro.ViewModel.PayManage;
using ComBusinessLayer;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;

namespace DravaTro.ViewModel.MemberManage
{
    /// <summary>
    /// 会员卡状态提示类型
    /// </summary>
    public enum EnumMemberCardStatusTipsType
    {
        /// <summary>
        /// 用户已经停用
        /// </summary>
        Stop = 0,
        /// <summary>
        /// 用户已经开通
        /// </summary>
        Open = 1,
        /// <summary>
        /// 已经挂失
        /// </summary>
        Loss = 2,
        /// <summary>
        /// 已经作废
        /// </summary>
        Void = 3
    }

  public    enum EnumPaySelectCouponType
    {
        /// <summary>
        /// 会员支付
        /// </summary>
        MemberPay,

        /// <summary>
        /// 选择优惠券
        /// </summary>
        SelectCoupon
    }
}
