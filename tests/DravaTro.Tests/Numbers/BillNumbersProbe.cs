// Test helper: the bill numbers that counter sales and opened tables take, through the business calls in the order
// PosManageViewModel (.Payment PayHandle, the pay dialog, .AfterPayMemberAndBarcode ActionCommonAfterPay) and TableManageViewModel.8 /
// TableOpenViewModel make them, after a first start on the shipped seed (TableProbe's set-up); plain values back.
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DravaTro.Tests.Numbers
{
    public class BillNumbersProbe : DravaTro.Tests.Table.TableProbe
    {
        private readonly SaleMasterTmpBusiness _saleTmp = new SaleMasterTmpBusiness();

        /// <summary>Online on the shipped seed, the POS's new bill (NewMaster), then sales of one P0001 paid in cash, one
        /// after another: the dish (NewSaleDetailTmpDto, ReloadPrice, DetailCalc), PayHandle's MasterCalc and bill number,
        /// the pay dialog's cash (InsertSalePaywayDto, PayCalculation, SavePayInfo), then ActionCommonAfterPay's upload
        /// (UpSaleOrderBusiness.Run), next number (GenBillNo) and new bill. Once all are uploaded, the order list of the
        /// head office (GetOrderList of today): the sales' numbers kept locally, and those the office holds for them.</summary>
        public string[][] CounterSales(string url, int count)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "t_bi_type", "t_bi_product", "t_bi_payway");
            var pay = new PayBusiness();
            var cash = pay.QueryPaywayList().Single(w => w.payid == Constants.PAY_CASH);
            var table = new tableMasterTmpDto { tmp = _saleTmp.NewMaster(false) };
            var saleids = new List<string>();
            for (int i = 0; i < count; i++)
            {
                var dish = new SaleDetailTmpBusiness().NewSaleDetailTmpDto(new ProductBusiness().QueryProduct("P0001"));
                dish.saleid = table.tmp.saleid;
                new SaleDetailTmpBusiness().ReloadPrice(dish, null, table.tmp.amt + dish.rramt);
                new SaleDetailTmpBusiness().DetailCalc(dish);
                var details = new List<t_sale_detail_tmpDto> { dish };
                _saleTmp.MasterCalc(table, details);
                var master = table.tmp;
                master.billno = CommBusiness.GetCurrentBillNo();
                var lines = pay.InsertSalePaywayDto(master.saleid, cash, master.Dueinamt, 0, new ObservableCollection<t_sale_paywayDto>());
                pay.PayCalculation(master, cash, master.Dueinamt);
                master.payment = lines.Sum(c => c.payamt);
                pay.SavePayInfo(master, new ObservableCollection<t_sale_detail_tmpDto>(details), lines);
                saleids.Add(master.saleid);
                UpSaleOrderBusiness.Run();
                CommBusiness.GenBillNo();
                table = new tableMasterTmpDto { tmp = _saleTmp.NewMaster(false) };
            }
            string inList = "'" + string.Join("','", saleids) + "'";
            // a pass started while the last one ran is dropped: the program's next pass takes what is left
            for (int i = 0; i < 150 && DbHelper.ExecuteList<Sale>("SELECT saleid, billno FROM t_sale_master WHERE upflag = 0 AND saleid IN (" + inList + ")").Count > 0; i++)
            {
                System.Threading.Thread.Sleep(200);
                UpSaleOrderBusiness.Run();
            }
            var local = DbHelper.ExecuteList<Sale>("SELECT saleid, billno FROM t_sale_master WHERE saleid IN (" + inList + ")");
            var query = new QueryOrderParameter { datetype = "BillDate", startdate = DateTime.Today, enddate = DateTime.Today, currentpage = 1, pagesize = 500 };
            var office = (ObservableCollection<t_sale_masterDto>)new ApiOrderBusiness().GetOrderList(query).Data ?? new ObservableCollection<t_sale_masterDto>();
            return new[] {
                saleids.Select(s => local.FirstOrDefault(l => l.saleid == s)?.billno).ToArray(),
                saleids.Select(s => office.FirstOrDefault(o => o.saleid == s)?.billno).ToArray() };
        }

        public class Sale
        {
            public string saleid { get; set; }
            public string billno { get; set; }
        }

        /// <summary>Online on the shipped seed, the tables of the codes opened one after another as the table screen's
        /// open (TableOrderFinal) does: the listed table (GetTableInfoList), the open dialog's new bill (InitData), its OK
        /// (the must rules of the area, TableOpeFull); then each table's bill number as the screen reads it back.</summary>
        public string[] TablesOpened(string url, params string[] codes)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "t_table_area", "t_table_info");
            var host = new ComBusinessLayer.HostBusiness.HostTableMasterTmpBusiness();
            var numbers = new List<string>();
            foreach (string code in codes)
            {
                var table = ((MasterTableListDto)host.GetTableInfoList("", "", 35, 1, "99", 1).Data).tableMasterTmpList.First(t => t.code == code);
                table.person = 2;
                if (table.tmp == null)
                    table.tmp = new t_sale_master_tmpDto();
                _saleTmp.InitData(table, null);
                DravaTro.ViewModelHelper.MustHelper.GetMustList(table.areaid, 0);
                var opened = host.TableOpeFull(table);
                numbers.Add(opened.Success ? _saleTmp.GetSaleMasterTmpDtoByTableID(table.tableid)?.billno : opened.Message);
            }
            return numbers.ToArray();
        }
    }
}
