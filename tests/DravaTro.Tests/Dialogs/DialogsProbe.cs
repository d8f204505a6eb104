// Test helper: the business calls of three dialogs (temporary dish, remove small change,
// take-out auto print) in their view models' order, run inside a ProgramFolderCopy (its own linelaberConfig.db)
// with a logged-in store (merchant 1, store 2, cashier u1); each returns plain values for the test to check.
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DBModels;
using Models.DtoModels;
using Models.PrintModels;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DravaTro.Tests.Dialogs
{
    public class DialogsProbe : MarshalByRefObject
    {
        public DialogsProbe()
        {
            DravaTro.ViewModelHelper.MapperProfile.InitMapperConfig();
            new DBModelHelper().CheckModelUpdate();
            CommBusiness.systemParam = new SystemParam
            {
                StoreInfo = new sys_store { spid = 1, id = 2, name = "store" },
                SysUserModel = new sys_user { userid = "u1", name = "cashier" }
            };
            CommBusiness.GetSPID();
            CommBusiness.GetSID();
        }

        static void Sql(string sql, object values)
        {
            DbHelper.DbContext.Execute(sql, values);
        }

        /// <summary>
        /// PosAddTempProductViewModel: a print department saved as the print settings' dish dialog does, then the
        /// dialog's lists (categories, units, print departments with the no-print entry first, reasons), OK with the
        /// picked departments and reason, and the POS adding the dish (tpdishflag 1, ProductCommand's line).
        /// Returns the departments offered, then the line's departments, remark and amount.
        /// </summary>
        public string[] TempDish(string url, string department)
        {
            // the categories, units and dish-remark reasons: the store's download of the head office's shipped seed
            DravaTro.Tests.Start.StoreDownload.Seed(url, "t_bi_type", "t_bi_unit", "t_bi_reason_type", "t_bi_reason_info");
            var print = new ApiPrintBusiness();
            print.kitchenadd(new Print_SignDto { name = department, areaids = "0", printdish = "a", opertype = "normal" });

            var products = new ProductBusiness();
            var reasons = new ReasonBusiness();
            var types = products.QueryProductTypeList();
            var units = products.QueryUnitList();
            var signs = ((ObservableCollection<Print_SignDto>)print.kitchengetList(new kitchengetListDto { opertype = "0" }).Data).ToList();
            signs.Insert(0, new Print_SignDto { dishid = Constants.NoPrintDishID, name = "不出单" });
            var reasonList = reasons.QueryReasonList(Constants.ReasonDishRemark);

            // OK: name, price, the picked departments, the picked reason (required: the store has dish-remark reasons)
            var dish = new t_bi_productDto { productid = Constants.TempProductID, printflag = 1, typeid = types[0].typeid, unit = units[0].name, name = "special", sellprice = 18 };
            var picked = signs.Single(s => s.name == department);
            dish.dishid = picked.dishid;
            dish.dishidzd = signs[0].dishid;
            string remark = reasonList[0].value;
            if (reasons.CheckMustReason(Constants.ReasonDishRemark) && string.IsNullOrWhiteSpace(remark))
                return new[] { "reason required" };
            dish.remark = remark;

            // the POS: ProductCommand's line for the temporary dish, priced and added
            dish.tpdishflag = 1;
            var bus = new SaleDetailTmpBusiness();
            var line = bus.NewSaleDetailTmpDto(dish);
            line.qty = 2;
            bus.ReloadPrice(line, null, 0, false);
            return new[]
            {
                string.Join(",", signs.Select(s => s.name)),
                (line.tpdishid == picked.dishid) + " " + (line.tpdishidzd == Constants.NoPrintDishID) + " " + line.tpdishflag,
                line.remark + " " + line.rramt.ToString("0.##")
            };
        }

        /// <summary>
        /// PayRemoveZeroViewModel with the store's remove-zero reasons: the list, OK with 0.50 and a picked reason
        /// (required), then the pay screen's PAY_REMOVE line (HangeRemoveZeroMoney). The pay ways, reasons and roles are
        /// the store's download of the head office's shipped seed. Returns the reasons, whether a reason is required and
        /// whether the cashier's role was not found, and the line's pay id, amount and remark.
        /// </summary>
        public string[] RemoveZero(string url)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "t_bi_payway", "t_bi_reason_type", "t_bi_reason_info", "sys_role");

            var reasons = new ReasonBusiness();
            var reasonList = reasons.QueryReasonList(Constants.ReasonRemoveZero);
            string reason = reasonList[0].value;
            bool must = reasons.CheckMustReason(Constants.ReasonRemoveZero);
            var role = new UserBusiness().GetRoleInfo(CommBusiness.systemParam.SysUserModel.roleid);

            var payWay = new PayBusiness().QueryPayway(Constants.PAY_REMOVE);
            payWay.payremark = reason;
            var line = new PayBusiness().InsertSalePaywayDto("S1", payWay, 0.5m, 0, new ObservableCollection<t_sale_paywayDto>()).Single();
            return new[] { string.Join(",", reasonList.Select(r => r.value)), must + " " + (role == null), line.payid + " " + line.payamt.ToString("0.00") + " " + line.remark };
        }

        /// <summary>
        /// A Meituan take-out order (takeout 2, paid online) as AutoGenOrder prints it once confirmed: its auto
        /// print (GetOrderAutoPrintFlag, on by default), then PrintOrder, on this store's receipt printer (when
        /// given), with its take-out template (16), dish and pay way as the store downloads them from the shipped seed.
        /// Returns what the local print path logged.
        /// </summary>
        public string[] TakeOutPrint(string url, bool printer)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "t_bi_product", "t_bi_payway", "t_print_model", "t_print_detail");
            int spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID();
            string machno = CommBusiness.GetMachNo();
            if (printer)
                Sql("insert into t_printer_kitchen_set(spid, sid, machno, status, code, name, width, printflag, ip) values(@spid, @sid, @machno, 0, 'P1', '前台', 0, 7, '127.0.0.1')", new { spid, sid, machno });

            var log = new log4net.Appender.MemoryAppender();
            log4net.Config.BasicConfigurator.Configure(log);
            var order = new t_takeout_order_master_ModelDto
            {
                id = 903, orderid = "M903", orderview = "V903", takeout = 2, paytype = 0, sort = 7, amt = 10, rramt = 10, realamt = 10,
                customer = "guest", detail = new ObservableCollection<t_takeout_order_detail_Model> { new t_takeout_order_detail_Model { code = "690000000001", name = "Fried rice", qty = 2, price = 5, rrprice = 5, total = 10 } }
            };
            var takeOut = new TakeOutBusiness();
            if (takeOut.GetOrderAutoPrintFlag())
                takeOut.PrintOrder(order);
            return log.GetEvents().Select(e => e.RenderedMessage).ToArray();
        }
    }
}
