// Test helper: jobs whose rows the business layer converts by the program's AutoMapper maps (MapperProfile), the
// offline start's function buttons and the settings screen's reason delete, run inside a ProgramFolderCopy set up
// as Program.Main does; a store's first start with the head-office stand-in's shipped seed (StoreDownload), then the
// business calls in the order the view models make them; plain values back.
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.ViewModelHelper;
using Models.DBModels;
using Models.DtoModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DravaTro.Tests.Maps
{
    public class MapsProbe : MarshalByRefObject
    {
        private readonly SaleDetailTmpBusiness _detailTmp = new SaleDetailTmpBusiness();

        public MapsProbe()
        {
            MapperProfile.InitMapperConfig();
            new DBModelHelper().CheckModelUpdate();
        }

        /// <summary>A counter bill of fried rice with a package fee (PosManageViewModel.DetailAddAndEdit DetailPackage) and a tea is held
        /// (PosManageViewModel.RegisterBillAndFastCook RegisterBill); the order list shows it (OrderListViewModel: QuerySaleMasterList, then
        /// QueryMasterDetail of the row picked); then recalled onto the next bill (TakeBill: the held list, TakeBill, the
        /// lines and their cook rows read back and converted): "detail lines|detail cooks", "recalled lines with cooks".</summary>
        public string[] HoldPackageBill(string url)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "t_bi_type", "t_bi_product");
            var bill = new SaleMasterTmpBusiness().NewMaster(false);
            var lines = new List<t_sale_detail_tmpDto>();
            foreach (var productid in new[] { "P0001", "P0003" })
                _detailTmp.DetailListAdd(bill, lines, _detailTmp.NewSaleDetailTmpDto(new ProductBusiness().QueryProduct(productid)));
            var rice = lines[0];
            rice.cooklist = new List<t_sale_cook_tmpDto> { new t_sale_cook_tmpDto { code = Constants.PackageCookCode, name = "打包", qty = 1, ptype = 1, price = 2,
                saleid = rice.saleid, onlyid = rice.onlyid, spid = rice.spid, sid = rice.sid } };
            rice.cooktext = _detailTmp.GetCookDesc(rice.cooklist);
            _detailTmp.DetailCalc(rice);
            var sales = new SaleMasterBusiness();
            if (!sales.RegisterOrder(bill, lines).Success)
                return new[] { "not held" };

            var listed = sales.QuerySaleMasterList(new QueryOrderParameter { pagesize = 10 }).FirstOrDefault(m => m.saleid == bill.saleid);
            var detail = listed == null ? null : sales.QueryMasterDetail(listed.saleid);
            string shown = detail == null ? "not shown" : string.Join(",", detail.prolist.Select(d => d.productid)) + "|" + string.Join(",", detail.cooklist.Select(c => c.code));

            var next = new SaleMasterTmpBusiness().NewMaster(false);
            var held = sales.GetRegisterMasterList().Single(m => m.saleid == bill.saleid);
            sales.TakeBill(next.saleid, held.saleid);
            var details = new SaleDetailBusiness();
            var dbDetailList = details.GetSaleDetailList(next.saleid);
            var dbDetailCookList = details.GetSaleDetailCookList(next.saleid);
            var recalled = DtoMapper.Convert<List<t_sale_detail>, List<t_sale_detail_tmpDto>>(dbDetailList);
            foreach (var item in recalled)
            {
                item.ProductInfo = _detailTmp.GetDetailProductInfo(item);
                if (dbDetailCookList.Any(v => !string.IsNullOrWhiteSpace(v.onlyid) && item.onlyid == v.onlyid))
                    item.cooklist = DtoMapper.Convert<List<t_sale_cook>, List<t_sale_cook_tmpDto>>(dbDetailCookList.Where(v => item.onlyid == v.onlyid).ToList());
            }
            return new[] { shown, string.Join(",", recalled.OrderBy(d => d.productid).Select(d => d.productid + string.Concat((d.cooklist ?? new List<t_sale_cook_tmpDto>()).Select(c => "+" + c.code)))) };
        }

        /// <summary>A table opened (TB01) and ordered the lunch set with its default items (AddCombDetail) and saved
        /// (upSaleMasterTmp); its order screen opened again (GetSaveProductList, then the saved lines); the set returned
        /// (PosManageViewModel.xaml DetailListReturn2 and ReturnSubCombDetail: each item back at its set quantity from
        /// QueryCombDetailList) and saved: the return lines as saved, "product:qty".</summary>
        public string ReturnSetMeal(string url)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "t_table_area", "t_table_info", "t_bi_type", "t_bi_product", "t_bi_comb", "t_bi_comb_set");
            CommBusiness.systemParam.IsOnline = false;
            var host = new HostTableMasterTmpBusiness();
            var table = new tableMasterTmpDto { tableid = "TB01", code = "01", name = "Table 1", person = 2, tmp = new t_sale_master_tmpDto() };
            if (!host.TableOpeFull(table, false).Success)
                return "not opened";
            table.tmp = new SaleMasterTmpBusiness().GetSaleMasterTmpDtoByTableID("TB01");
            var lines = new List<t_sale_detail_tmpDto>();
            var set = _detailTmp.NewSaleDetailTmpDto(new ProductBusiness().QueryProduct("P0004"));
            _detailTmp.DetailListAdd(table.tmp, lines, set);
            foreach (var combDetail in new ProductBusiness().GetAutoCombDetailList("P0004"))
            {
                var item = _detailTmp.NewSaleDetailTmpDto(combDetail);
                item.combflag = 0;
                item.combid = set.onlyid;
                item.combproductid = set.productid;
                item.combgroupid = combDetail.groupid;
                item.rrprice = 0;
                item.sellprice = 0;
                item.qty = combDetail.inputqty;
                item.combDetailSetQty = combDetail.inputqty;
                _detailTmp.DetailListAdd(table.tmp, lines, item);
            }
            if (!host.upSaleMasterTmp(table, lines, false).Success)
                return "not ordered";

            if (!new HostTableDetailTmpBusiness().GetSaveProductList(table, false).Success)
                return "order screen not opened";
            lines = _detailTmp.QuerySaleDetailList(table.tmp.saleid);
            var detail = lines.Single(d => d.combflag == 1);
            var currentDetail = _detailTmp.GetRefundDtail(detail, 1, "cold", "");
            _detailTmp.DetailListAdd(table.tmp, lines, currentDetail);
            currentDetail.combid = currentDetail.onlyid;
            foreach (var subModel in lines.FindAll(t => t.combid == detail.onlyid && t.combflag == 0 && t.tpid == null))
            {
                var setting = new ProductBusiness().QueryCombDetailList(subModel.combgroupid, subModel.productid);
                subModel.combDetailSetQty = setting != null ? setting.qty : 1;
                decimal subCombRefundQty = subModel.combDetailSetQty * 1;
                subModel.subqty += subCombRefundQty;
                var tDetail = _detailTmp.GetRefundDtail(subModel, subCombRefundQty, "", "");
                tDetail.combid = currentDetail.onlyid;
                tDetail.prnretflag = detail.prnretflag;
                _detailTmp.DetailListAdd(table.tmp, lines, tDetail);
            }
            detail.subqty += 1;
            if (!host.upSaleMasterTmp(table, lines, false).Success)
                return "return not saved";
            return string.Join(",", _detailTmp.QuerySaleDetailList(table.tmp.saleid).Where(d => d.qty < 0).OrderBy(d => d.productid)
                .Select(d => d.productid + ":" + d.qty.ToString("0.##")));
        }

        /// <summary>After a first start online (the store and its cashiers downloaded), the next start offline
        /// (LoginViewModel.2: LocalLogin, then the function buttons before the main window), then the POS page's
        /// button bars (PosManageViewModel: SnackButtonList, menusort 9): their count.</summary>
        public int OfflineStartButtons(string url)
        {
            var login = new DravaTro.Tests.Start.LoginProbe();
            DravaTro.Tests.Start.StoreDownload.Seed(url, "sys_store", "sys_user", "sys_machine");
            CommBusiness.ButtonSortList = null; // a new start of the program
            if (login.OfflineHost("demo", "0001", "1234") == null)
                return -1;
            FunctionButtonHelper.InitFunctionButton(true);
            FunctionButtonHelper.InsertNewButton();
            return CommBusiness.ButtonSortList == null ? -1 : CommBusiness.ButtonSortList.Count(m => m.menusort == 9);
        }

        /// <summary>The settings screen's reasons after a first start (the reasons downloaded): a reason added
        /// (EditReason: AddReasonInfo, RefreshReasonList) and then deleted (DeleteReasonCommandEvent: DeleteReasonInfo,
        /// DeleteReason); the type's reasons in the local lists (QueryReasonList) after each.</summary>
        public string[] AddAndDeleteReason(string url)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "t_bi_reason_type", "t_bi_reason_info");
            var api = new ApiReasonBusiness();
            var local = new ReasonBusiness();
            const string typeid = "DishRemark";
            if (!api.AddReasonInfo(new t_bi_reason_infoDto { typeid = typeid, value = "No onion" }).Success)
                return new[] { "not added" };
            var list = (List<t_bi_reason_infoDto>)api.GetReasonList(typeid).Data;
            local.ReplaceReason(list);
            var added = string.Join(",", local.QueryReasonList(typeid).Select(r => r.value));
            var reason = list.Single(r => r.value == "No onion");
            if (!api.DeleteReasonInfo(reason).Success)
                return new[] { added, "not deleted" };
            local.DeleteReason(reason.id, reason.code);
            return new[] { added, string.Join(",", local.QueryReasonList(typeid).Select(r => r.value)) };
        }
    }
}
