// Test helper: a take-out order booked and then refunded as the take-out business does it, run inside a
// ProgramFolderCopy (its own linelaberConfig.db) with the store logged in at the head-office stand-in and its
// dishes and pay ways downloaded; returns plain values for the test to check.
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using SeviceLayer.DbService;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace DravaTro.Tests.TakeOut
{
    public class TakeOutRefundProbe : MarshalByRefObject
    {
        public TakeOutRefundProbe()
        {
            DravaTro.ViewModelHelper.MapperProfile.InitMapperConfig();
            new DBModelHelper().CheckModelUpdate();
        }

        /// <summary>
        /// A Meituan order (takeout 2, paid online) saved as a local bill (SaveBill, as accepting it does), then its
        /// refund saved (SaveReturnBill). Returns the sale's bill number and the refund's returnbillno, as stored.
        /// </summary>
        public string[] BookAndRefund(string url, string orderview)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "t_bi_product", "t_bi_payway");
            var order = new t_takeout_order_master_ModelDto
            {
                id = 904, orderid = "M" + orderview, orderview = orderview, takeout = 2, paytype = 0, sort = 8, amt = 18, rramt = 18, realamt = 18,
                customer = "guest", detail = new ObservableCollection<t_takeout_order_detail_Model> { new t_takeout_order_detail_Model { code = "690000000001", name = "Fried rice", qty = 1, price = 18, rrprice = 18, total = 18 } }
            };
            var takeOut = new TakeOutBusiness();
            bool saved = takeOut.SaveBill(order, null, null);
            bool refunded = takeOut.SaveReturnBill(order);
            Func<int, string, string> read = (opertype, column) => Convert.ToString(DbHelper.ExecuteScalar(
                "select " + column + " from t_sale_master where mallbillid=@orderview and opertype=@opertype", new { orderview, opertype }));
            return new[] { saved + " " + refunded, read(1, "billno"), read(3, "returnbillno") };
        }
    }
}
