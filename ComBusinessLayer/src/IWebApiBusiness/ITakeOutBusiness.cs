/*
 * Declares the take-out order workflow: per-platform enable and token flags and sign-up, store
 * open and close, fetching and syncing orders, confirming, refusing, refunding, cancelling and
 * delivering them, and turning an order into local sale records. Two result types, BusunessResult
 * and BusinessResult, are used side by side, so callers must check which one each method returns.
 * Incoming platform messages are handled by the void methods that take a Newtonsoft JObject. Local
 * bill building starts with GetSaleMaster, because the detail and flow builders take the
 * t_sale_master it returns, and GetSaleCook takes the detail list.
 */
using System;
using System.Collections.Generic;

using Models.DtoModels;
using Models.ClientModels;
using Newtonsoft.Json.Linq;
using Models.DBModels;

namespace ComBusinessLayer.IWebApiBusiness
{
    public interface ITakeOutBusiness
    {
        /// <summary>
        /// Kept as a string here, while SetOrderAutoGetFlag takes a string and GetOrderAutoGetFlag
        /// returns a bool.
        /// </summary>
        string OrderAutoGetFlag { get; set; }

        /// <summary>
        /// 获取美团是否启用
        /// </summary>
        string GetMeiTuanFlag();


        /// <summary>
        /// 获取饿了么是否启用
        /// </summary>
        string GetElmFlag();


        void Init();

        List<t_takeout_order_master_ModelDto> GetOrderList();

        /// <summary>
        /// Returns an int count for a pair of status and take-out type.
        /// </summary>
        int GetStatusNums(int status, int takeout);

        BusunessResult GetTakeOutStatus();

        string GetElmTokenFlag();

        string GetMeituanTokenFlag();

        BusunessResult MeituanSign();

        BusunessResult ElmSign();

        void SetOrderAutoGetFlag(string flag);

        void SetOrderAutoPrintFlag(string flag);

        bool GetOrderAutoGetFlag();

        bool GetOrderAutoPrintFlag();

        /// <summary>
        /// 查询账户
        /// </summary>
        BusunessResult QueryAccount(string account, long sid);

        /// <summary>
        /// 注册账号
        /// </summary>
        BusunessResult RegisterAccount(string account, long sid);

        /// <summary>
        /// 营业
        /// </summary>
        BusunessResult OpenStore();

        /// <summary>
        /// 休息
        /// </summary>
        BusunessResult CloseStore();

        int getLocalBillCount(string billno, int billtype);

        /// <summary>
        /// Returns a bool; CODPayModel and ordertime may be left null.
        /// </summary>
        bool SaveBill(t_takeout_order_master_ModelDto orderMaster,t_bi_paywayDto CODPayModel=null, DateTime? ordertime = null);



        /// <summary>
        /// 确认订单
        /// </summary>
        BusunessResult ConfirmOrder(t_takeout_order_master_ModelDto orderMaster);

        /// <summary>
        /// 同意退单
        /// </summary>
        BusunessResult RefundAgreeOrder(t_takeout_order_master_ModelDto orderMaster);

        /// <summary>
        /// 取消订单
        /// </summary>
        BusunessResult CancelOrder(t_takeout_order_master_ModelDto orderMaster,string memo);


        /// <summary>
        /// 退单不同意
        /// </summary>
        /// <param name="reason">不同意的原因（例如：联系不到配送员）最大不超过 300 字符</param>
        BusunessResult RefundDisAgreeOrder(t_takeout_order_master_ModelDto orderMaster, string reason);

        /// <summary>
        /// Takes a reason string, as RefundDisAgreeOrder does.
        /// </summary>
        BusunessResult ReplyReminderOrder(t_takeout_order_master_ModelDto orderMaster, string reason);



        /// <summary>
        /// 打印外卖小票
        /// </summary>
        void PrintOrder(t_takeout_order_master_ModelDto orderMaster);

        /// <summary>
        /// 修改取消单
        /// </summary>
        void UpdateCancel(JObject obj);


        void UpdateReminderOrder(JObject obj);


        /// <summary>
        /// 同步外卖
        /// </summary>
        void Syn();

        /// <summary>
        /// Like the other JObject handlers, it returns void, so it reports nothing back to the
        /// caller.
        /// </summary>
        void Update(JObject obj);

        void ReturnBill(JObject obj);


        void UpdateOrderStatus(JObject obj);

        /// <summary>
        /// 获取外卖订单流水
        /// </summary>
        List<T> GetSaleTakeOutListBysaleid<T>(string saleid);

        /// <summary>
        /// 获取真实电话
        /// </summary>
        BusunessResult GetRealMobile(t_takeout_order_master_ModelDto orderMaster);

        /// <summary>
        /// Paged by currentPage and pageSize, unlike QueryOrder further down, which takes only the
        /// date range.
        /// </summary>
        BusunessResult QueryFinishOrder(DateTime startDate, DateTime endDate, int currentPage, int pageSize);

        t_sale_master getTakeOutLocalBill(string billno);
        void UpdateReturnOK(JObject obj);
        int AddSaveReturnBill(t_takeout_order_master_ModelDto order);
        /// <summary>
        /// GetJDDJFlag, GetJDDJTokenFlag and JDDJSign mirror the flag, token-flag and sign trio of
        /// the other two platforms.
        /// </summary>
        string GetJDDJFlag();
        string GetJDDJTokenFlag();
        BusunessResult JDDJSign();
        /// <summary>
        /// Maps one order detail line, together with its order, to a t_bi_productDto.
        /// </summary>
        t_bi_productDto GetTakeOutProduct(t_takeout_order_master_ModelDto orderMaster, t_takeout_order_detail_Model orderDetail);
        BusunessResult DeliverOrder(t_takeout_order_master_ModelDto orderMaster);

        BusinessResult GetTakeOutOrderDetail(t_takeout_order_master_ModelDto orderMaster);


        BusinessResult IgnoreTakeOutOrder(t_takeout_order_master_ModelDto orderMaster);

        /// <summary>
        ///自动接单 带执行存储过程（用于自动处理外卖账单房台，折扣计算
        /// </summary>
        BusinessResult AutomaticOrderTaking(t_takeout_order_master_ModelDto orderMaster);

        // the take-out screens' local bill check and bill generation (TakeoutOrderManageViewModel, TakeOutCheckLocalBillViewModel)
        BusunessResult QueryOrder(DateTime startDate, DateTime endDate);

        t_sale_master GetSaleMaster(t_takeout_order_master_ModelDto orderMaster);

        /// <summary>
        /// Needs the t_sale_master from GetSaleMaster as well as the order.
        /// </summary>
        List<t_sale_detail> GetSaleDetailList(t_takeout_order_master_ModelDto orderMaster, t_sale_master salemaster);

        /// <summary>
        /// Takes the pay amount and the sale id directly rather than the master object.
        /// </summary>
        List<t_sale_payway> GetSalePaywayList(t_takeout_order_master_ModelDto orderMaster, decimal payamt, string saleid);

        t_takeout_flow NewTakeOutFlowInfo(t_takeout_order_master_ModelDto orderMaster, t_sale_master saleMaster);

        /// <summary>
        /// Takes the detail list built by GetSaleDetailList.
        /// </summary>
        List<t_sale_cook> GetSaleCook(t_takeout_order_master_ModelDto orderMaster, List<t_sale_detail> saledetail);
    }
}
