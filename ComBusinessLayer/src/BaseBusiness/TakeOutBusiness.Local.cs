/*
 * The members of TakeOutBusiness that its sections call and no copy holds, written from those
 * callers: the upload of a saved take-out bill, the check that the order's platform is set up for
 * the store, the reply to a reminder, and the refresh of the orders pushed while another page shows.
 */
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class TakeOutBusiness : ITakeOutBusiness
    {
        /// <summary>
        /// Uploads the store's bills that are not yet uploaded, this take-out bill among them once
        /// SaveOrder has stored it.
        /// </summary>
        private void UpOrderSaleInfo(t_sale_master saleMaster, List<t_sale_detail> saleDetailList, List<t_sale_payway> salePayway, t_takeout_flow takeOutFlow, List<t_sale_cook> saleCook)
        {
            Log4NetService.NotesToFile("上传外卖账单：" + saleMaster.saleid);
            UpSaleOrderBusiness.UpLoadSaleInfo(false);
        }

        /// <summary>
        /// -1 when the order's platform (takeout 1 Eleme, 2 Meituan) is not switched on for the
        /// store, else 0.
        /// </summary>
        private int JudgeTakeOutShopDtail(t_takeout_order_master_ModelDto order)
        {
            string flag = order.takeout == 1 ? GetElmFlag() : order.takeout == 2 ? GetMeiTuanFlag() : "1";
            return flag == "1" ? 0 : -1;
        }

        private void ReminderOrderReplay(t_takeout_order_master_ModelDto order)
        {
            var result = ReplyReminderOrder(order, "");
            Log4NetService.NotesToFile("回复催单：" + order.orderview + "," + result.Message);
        }

        private void AddQueryMasterReadyToHistory()
        {
            var result = QueryOrder(DateTime.Today, DateTime.Today);
            Log4NetService.NotesToFile("查询外卖订单：" + result.Message);
        }
    }

    /// <summary>
    /// The table id that take-out bills print under, "外卖" as TakeOutBusiness.SavingAndAutoWorker.2 sets it.
    /// </summary>
    public static class t_table_info_Business
    {
        public static string QW_TMPTableID = "外卖";
    }
}
