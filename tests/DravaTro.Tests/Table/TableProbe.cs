// Test helper: the table jobs' business calls as TableManageViewModel.8 makes them (HostTableMasterTmpBusiness on the
// host machine, which writes through SaleMasterTmpBusiness to the local SQLite DB), run inside a ProgramFolderCopy;
// each returns plain values for the test to check.
using ComBusinessLayer;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;

namespace DravaTro.Tests.Table
{
    public class TableProbe : MarshalByRefObject
    {
        private readonly HostTableMasterTmpBusiness _host = new HostTableMasterTmpBusiness();
        private readonly SaleMasterTmpBusiness _saleTmp = new SaleMasterTmpBusiness();
        private readonly SaleDetailTmpBusiness _detailTmp = new SaleDetailTmpBusiness();
        private readonly HostTablePayTmpBusiness _tablePay = new HostTablePayTmpBusiness();

        public TableProbe()
        {
            DravaTro.ViewModelHelper.MapperProfile.InitMapperConfig();
            new DBModelHelper().CheckModelUpdate();
            CommBusiness.MachGetMallOrder = "1"; // this machine is the store's host
            // what login leaves: the cashier and the store, offline
            CommBusiness.systemParam = new SystemParam { SysUserModel = new sys_user { userid = "u1", name = "cashier" }, StoreInfo = new sys_store(), IsOnline = false };
        }

        public tableMasterTmpDto NewTable(string tableid, string code)
        {
            return new tableMasterTmpDto { tableid = tableid, code = code, name = "T" + code, person = 2, tmp = new t_sale_master_tmpDto() };
        }

        /// <summary>Open (TableOpeFull), then the open bill as the table screen reads it back.</summary>
        public string[] Open(tableMasterTmpDto table)
        {
            var r = _host.TableOpeFull(table, false);
            var saved = _saleTmp.GetSaleMasterTmpDtoByTableID(table.tableid);
            return new[] { r.Success.ToString(), r.Message, saved?.saleid, saved == null ? null : ((int)saved.tablestatus).ToString(), saved?.personnum.ToString() };
        }

        public tableMasterTmpDto Opened(string tableid, string code)
        {
            var t = NewTable(tableid, code);
            _host.TableOpeFull(t, false);
            t.tmp = _saleTmp.GetSaleMasterTmpDtoByTableID(tableid);
            return t;
        }

        /// <summary>Lock or unlock (TableLock), then the bill's lock flag.</summary>
        public string[] Lock(tableMasterTmpDto table, int flag)
        {
            var r = _host.TableLock(table, flag, false);
            var saved = _saleTmp.GetSaleMasterTmpDtoByTableID(table.tableid);
            return new[] { r.Success.ToString(), r.Message, saved?.lockflag.ToString() };
        }

        /// <summary>Clear (TableClear), then whether a bill still stands on the table.</summary>
        public string[] Clear(tableMasterTmpDto table)
        {
            var r = _host.TableClear(table, false);
            var saved = _saleTmp.GetSaleMasterTmpDtoByTableID(table.tableid);
            return new[] { r.Success.ToString(), r.Message, (saved != null).ToString() };
        }
    
        /// <summary>Move the bill of an open table to a free one (TableChange), then which table holds it.</summary>
        public string[] Change(tableMasterTmpDto outTable, tableMasterTmpDto inTable)
        {
            var r = _host.TableChange(outTable, inTable);
            var onOld = _saleTmp.GetSaleMasterTmpDtoByTableID(outTable.tableid);
            var onNew = _saleTmp.GetSaleMasterTmpDtoByTableID(inTable.tableid);
            return new[] { r.Success.ToString(), r.Message, onOld?.saleid, onNew?.saleid };
        }

        public t_sale_detail_tmpDto NewDish(string productid)
        {
            return new t_sale_detail_tmpDto { onlyid = Guid.NewGuid().ToString("N"), productid = productid, productname = "dish " + productid, qty = 1, sellprice = 10, sellamt = 10 };
        }

        /// <summary>A reservation opens its table with its dishes (TableOpeFullOrderDishes, ToBePay, as
        /// ResevreManageViewModel does), then the bill's status and the dishes saved under it.</summary>
        public string[] OpenWithDishes(tableMasterTmpDto table, List<t_sale_detail_tmpDto> dishes)
        {
            var r = _host.TableOpeFullOrderDishes(table, dishes, EnumTableStatus.ToBePay);
            var saved = _saleTmp.GetSaleMasterTmpDtoByTableID(table.tableid);
            var lines = saved == null ? new List<t_sale_detail_tmpDto>() : _detailTmp.QuerySaleDetailList(saved.saleid);
            return new[] { r.Success.ToString(), r.Message, saved == null ? null : ((int)saved.tablestatus).ToString(), lines.Count.ToString() };
        }

        /// <summary>Save both bills of a dish transfer in one batch (BatchUpdateSaleTmpData, as the dish change and copy
        /// dialogs do), then the dishes each bill holds and the target's status.</summary>
        public string[] MoveDishes(tableMasterTmpDto outTable, List<t_sale_detail_tmpDto> outDishes, tableMasterTmpDto inTable, List<t_sale_detail_tmpDto> inDishes)
        {
            var r = _host.BatchUpdateSaleTmpData(new List<UpSaleMasterTmpParmDto>
            {
                new UpSaleMasterTmpParmDto { tableMaster = outTable, detailList = outDishes },
                new UpSaleMasterTmpParmDto { tableMaster = inTable, detailList = inDishes }
            }, true);
            var target = _saleTmp.GetSaleMasterTmpDtoByTableID(inTable.tableid);
            return new[] { r.Success.ToString(), r.Message, _detailTmp.QuerySaleDetailList(outTable.tmp.saleid).Count.ToString(),
                string.Join(",", _detailTmp.QuerySaleDetailList(inTable.tmp.saleid).ConvertAll(d => d.productid)), ((int)target.tablestatus).ToString() };
        }

        /// <summary>Put the table's first dish on a for-now payment (InsertPayawyFornow), then take it back as the
        /// for-now list's return does (ReturnFornow): the payments left before and after, and the dish's fornowid.</summary>
        public string[] ForNowAndReturn(string tableid)
        {
            var master = _saleTmp.GetSaleMasterTmpDtoByTableID(tableid);
            var dish = _detailTmp.QuerySaleDetailList(master.saleid)[0];
            var pay = new t_sale_payway_fornowDto { spid = master.spid, sid = master.sid, saleid = master.saleid, fornowid = "f1", payid = "01",
                payname = "cash", payamt = 10, rramt = 10, list = "[{\"onlyid\":\"" + dish.onlyid + "\"}]" };
            var put = _tablePay.InsertPayawyFornow(master, "f1", new List<t_sale_payway_fornowDto> { pay });
            var before = ((List<t_sale_payway_fornowDto>)_tablePay.GetSalePayFornowList(master.saleid).Data).Count;
            var marked = _detailTmp.QuerySaleDetailList(master.saleid)[0].fornowid;
            var r = _tablePay.ReturnFornow(master, "f1");
            var after = ((List<t_sale_payway_fornowDto>)_tablePay.GetSalePayFornowList(master.saleid).Data).Count;
            return new[] { put.Success + " " + put.Message, r.Success + " " + r.Message, before.ToString(), marked, after.ToString(),
                _detailTmp.QuerySaleDetailList(master.saleid)[0].fornowid };
        }

        /// <summary>What the table screen does to the table after the payment dialog (TableManageViewModel.8 PayDialog):
        /// a paid bill with wait-clear on sets the table to be cleared (TableToBeClear), a temporary payment vacates it as
        /// prepaid (TableToBePrePaid); then the bill's status and whether the table opens again.</summary>
        public string[] AfterPay(tableMasterTmpDto table, bool tempPay)
        {
            var r = tempPay ? _host.TableToBePrePaid(table) : _host.TableToBeClear(table, false);
            var saved = _saleTmp.GetSaleMasterTmpDtoByTableID(table.tableid);
            var reopen = _host.TableOpeFull(NewTable(table.tableid, table.code), false);
            return new[] { r.Success.ToString(), r.Message, saved == null ? null : ((int)saved.tablestatus).ToString(), reopen.Success.ToString() };
        }

        /// <summary>The pay dialog saves the table's bill with a cash line (SavePayInfo); paying the table again
        /// (TableManageViewModel.8 pay(1)) finds that sale (QuerySaleMaster) and its pay lines (GetSalePaywayList) and
        /// clears the table (ClearTable): the sale's bill number, its pay lines, the clear's result and whether a bill stands.</summary>
        public string[] PayWithSavedSale(tableMasterTmpDto table)
        {
            var pay = new PayBusiness();
            var lines = pay.InsertSalePaywayDto(table.tmp.saleid, new t_bi_paywayDto { payid = "01", name = "cash", rate = 1, changeflag = 1 }, 10, 0,
                new System.Collections.ObjectModel.ObservableCollection<t_sale_paywayDto>());
            var dish = NewDish("p1");
            dish.saleid = table.tmp.saleid;
            pay.SavePayInfo(table.tmp, new System.Collections.ObjectModel.ObservableCollection<t_sale_detail_tmpDto> { dish }, lines);
            var master = new SaleMasterBusiness().QuerySaleMaster(table.tmp.saleid);
            if (master == null)
            {
                return new[] { "no saved sale" };
            }
            var paid = pay.GetSalePaywayList(table.tmp.saleid);
            var r = _host.TableClear(table, false);
            return new[] { master.billno, paid.Count.ToString(), r.Success.ToString(), (_saleTmp.GetSaleMasterTmpDtoByTableID(table.tableid) != null).ToString() };
        }

        /// <summary>The table screen's move of a table (ActionTableChange) while the page shown (GetTableInfoList, page 1 of
        /// pagesize) does not hold it: the move (TableChangeViewModel's TableChange), the moved table looked up on that page
        /// (HandlingTableChange), the page reloaded (RefreshCurrentPage): the page's codes, the move's result, whether the
        /// page held the table, and the reloaded page's tables with their bills' sale ids.</summary>
        public string[] MoveOffPage(tableMasterTmpDto outTable, tableMasterTmpDto inTable, int pagesize)
        {
            var shown = new List<tableMasterTmpDto>(((MasterTableListDto)_host.GetTableInfoList("", "", pagesize, 1, "99", 1).Data).tableMasterTmpList);
            var r = _host.TableChange(outTable, inTable);
            var onPage = shown.Exists(c => c.tableid.Equals(outTable.tableid));
            var reloaded = new List<tableMasterTmpDto>(((MasterTableListDto)_host.GetTableInfoList("", "", pagesize, 1, "99", 1).Data).tableMasterTmpList);
            return new[] { string.Join(",", shown.ConvertAll(t => t.code)), r.Success + " " + r.Message, onPage.ToString(),
                string.Join(",", reloaded.ConvertAll(t => t.code + ":" + _saleTmp.GetSaleMasterTmpDtoByTableID(t.tableid)?.saleid)) };
        }

        /// <summary>Online, with the head office at url: the tables opened from here on are sent to it as the host does.</summary>
        public void Online(string url)
        {
            Constants.SERVER_URL = url;
            CommBusiness.systemParam.IsOnline = true;
            DravaTro.Tests.WebApi.HeadOfficeFixture.WarmUp(url);
        }

        /// <summary>Open online, then wait until the head office has answered the table's open (the bill's upflag 1).</summary>
        public tableMasterTmpDto OpenedOnline(string tableid, string code)
        {
            var t = Opened(tableid, code);
            for (int i = 0; i < 100 && _saleTmp.GetSaleMasterTmpDtoByTableID(tableid).upflag != 1; i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            return t;
        }

        /// <summary>Confirm the combine dialog (TableCombineViewModel: TableUnion with the tables to join and to release),
        /// then each table's union id as the table screen reads it back, in the order given, and the union group's bills
        /// (QueryUnionSaleMasterList, what the union pay reads).</summary>
        public string[] Union(tableMasterTmpDto main, List<tableMasterTmpDto> join, List<tableMasterTmpDto> release, string[] tableids)
        {
            var r = _host.TableUnion(main.tableid, join, release);
            var unions = Array.ConvertAll(tableids, id => _saleTmp.GetSaleMasterTmpDtoByTableID(id)?.unitableid);
            var group = _saleTmp.QueryUnionSaleMasterList(main.tableid).ConvertAll(m => m.saleid);
            group.Sort();
            return new[] { r.Success.ToString(), r.Message, string.Join(",", unions), string.Join(",", group) };
        }

        /// <summary>The table order screen's return of a dish (PosManageViewModel TableRefund: the return line
        /// GetRefundDtail makes, the dish's returned count, then the save upSaleMasterTmp); then the bill's lines
        /// as saved: product, qty, returned count, the line it returns.</summary>
        public string[] ReturnDish(tableMasterTmpDto table, decimal qty, decimal returned)
        {
            var dish = NewDish("p1");
            dish.qty = qty;
            _host.upSaleMasterTmp(table, new List<t_sale_detail_tmpDto> { dish }, false);
            var lines = _detailTmp.QuerySaleDetailList(table.tmp.saleid);
            var ordered = lines[0];
            var back = _detailTmp.GetRefundDtail(ordered, returned, "cold");
            ordered.subqty += returned;
            lines.Add(back);
            var r = _host.upSaleMasterTmp(table, lines, false);
            var saved = _detailTmp.QuerySaleDetailList(table.tmp.saleid);
            saved.Sort((a, b) => b.qty.CompareTo(a.qty));
            var result = new List<string> { r.Success.ToString(), r.Message };
            result.AddRange(saved.ConvertAll(d => string.Join("|", d.productid, d.qty.ToString("0.##"), d.subqty.ToString("0.##"),
                d.sellamt.ToString("0.##"), d.returnonlyid == ordered.onlyid ? "returns" : "", d.operremark)));
            return result.ToArray();
        }

        /// <summary>The store's areas and tables as it downloads them from the head office's shipped seed at its first start
        /// (StoreDownload: areas A01 with tables 01 and 02, A02 with 03, tables "TB" and their code); the table screen then works
        /// offline.</summary>
        public void Seed(string url)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "t_table_area", "t_table_info");
            CommBusiness.systemParam.IsOnline = false;
        }

        /// <summary>An area and its tables as the head office's download leaves them (t_table_area, t_table_info);
        /// each table's id is "t" and its code.</summary>
        public void Area(string areaid, params string[] codes)
        {
            DbHelper.DbContext.From<t_table_area>().Insert(new t_table_area { spid = CommBusiness.SPID, sid = CommBusiness.SID, areaid = areaid, name = "area " + areaid });
            foreach (var code in codes)
            {
                DbHelper.DbContext.From<t_table_info>().Insert(new t_table_info { spid = CommBusiness.SPID, sid = CommBusiness.SID, tableid = "t" + code, code = code, name = "T" + code, areaid = areaid, person = 4 });
            }
        }

        /// <summary>The table map as the table screen loads it (RefreshTableAreaList's QueryTableAreaList for the area
        /// buttons; RefreshCurrentPage's GetTableInfoList for the area chosen, "" for all, and the status filter, "99" for
        /// all): the areas, the table codes listed, and the status counts Count0..Count4 and TotalCount after
        /// CalcStatus0Count.</summary>
        public string[] Map(string areaid, string tablestatus)
        {
            var areas = new TableBusiness().QueryTableAreaList().ConvertAll(a => a.areaid);
            var r = _host.GetTableInfoList(areaid, "", 35, 1, tablestatus, 1);
            var ret = r.Data as MasterTableListDto;
            if (ret == null)
            {
                return new[] { r.Success.ToString(), r.Message };
            }
            var c = ret.tableStatusCountDto;
            c.CalcStatus0Count(ret.total);
            var codes = new List<tableMasterTmpDto>(ret.tableMasterTmpList).ConvertAll(t => t.code);
            return new[] { r.Success.ToString(), r.Message, string.Join(",", areas), string.Join(",", codes),
                string.Join(",", c.Count0, c.Count1, c.Count2, c.Count3, c.Count4, c.TotalCount) };
        }
    }
}
