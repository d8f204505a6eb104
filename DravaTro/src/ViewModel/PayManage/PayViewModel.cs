/*
 * Declares the payment kinds and a delegate for registering online-payment bills. EnumPayType
 * numbers its members from 1, so a field left at the default 0 matches none of them.
 */
using AutoMapper;
using DravaTro.Model;
using DravaTro.Pub;
using DravaTro.Sevice;
using ComBusinessLayer;
using GalaSoft.MvvmLight.Messaging;
using DravaTro.ViewModel.Pos;
using DravaTro;
using DravaTro.ViewModel.MemberManage;
using DravaTro.ViewModel.PosSet;
using DravaTro.Update;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows;
using DravaTro.View.MemberManage;
using System.Web;
using GalaSoft.MvvmLight.Command;
using DravaTro.YTBLLFactory;
using YtooAiFoodPbPaySeriVerModels;
using DravaTro.Views.MemberManage;
using YtooAiFoodPbPaySeriVerService;
using YuTooAiFoodPb;

namespace DravaTro.ViewModel.PayManage
{
    /// <summary>
    /// 支付类型
    /// </summary>
    public enum EnumPayType
    {
        /// <summary>
        /// Pay
        /// </summary>
        Pay = 1,
        /// <summary>
        /// 暂时支付
        /// </summary>
        TempPay = 2,
        /// <summary>
        /// 线上支付
        /// </summary>
        UnionPay = 3
    }

    /// <summary>
    /// Takes the bill number to look up and returns a bool to the caller; what true and false mean
    /// is left to the supplied handler.
    /// </summary>
    public delegate bool OnlinePayRegisterBillDelegate(string queryBillNo);
}
