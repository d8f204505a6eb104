// Test helper: the table screen's open-and-order calls on the host machine (HostTableMasterTmpBusiness.TableOpeFull and
// SaveProduct, as TableManageViewModel and PosManageViewModel make them), run inside a ProgramFolderCopy (its own
// linelaberConfig.db); returns plain values.
using ComBusinessLayer;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.BaseBusiness.KDSBusiness;
using ComBusinessLayer.HostBusiness;
using Models.DBModels;
using Models.DtoModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DravaTro.Tests.Business
{
    public class TableOrderProbe : MarshalByRefObject
    {
        public TableOrderProbe()
        {
            DravaTro.ViewModelHelper.MapperProfile.InitMapperConfig();
            new DBModelHelper().CheckModelUpdate();
            CommBusiness.MachGetMallOrder = "1"; // this machine is the store's host
            CommBusiness.systemParam = new SystemParam { SysUserModel = new sys_user { userid = "u1", name = "cashier" }, StoreInfo = new sys_store(), IsOnline = false };
        }

        /// <summary>Opens the tables one after the other and orders the dishes on each; per table "ok|dishes stored"
        /// or the message of the call that failed.</summary>
        public string[] OpenAndOrder(string[] tableids, string[] dishes)
        {
            var host = new HostTableMasterTmpBusiness();
            var saleTmp = new SaleMasterTmpBusiness();
            var result = new List<string>();
            foreach (var tableid in tableids)
            {
                var table = new tableMasterTmpDto { tableid = tableid, code = tableid, name = tableid, person = 2, tmp = new t_sale_master_tmpDto() };
                var r = host.TableOpeFull(table, false);
                if (!r.Success)
                {
                    result.Add("open: " + r.Message);
                    continue;
                }
                table.tmp = saleTmp.GetSaleMasterTmpDtoByTableID(tableid);
                var lines = dishes.Select(d => new t_sale_detail_tmpDto { onlyid = tableid + d, productid = d, productname = d, qty = 1, sellprice = 5, rrprice = 5, rramt = 5 }).ToList();
                r = host.SaveProduct(table, lines, false, false);
                result.Add(r.Success ? "ok|" + new SaleDetailTmpBusiness().QuerySaleDetailList(table.tmp.saleid).Count : "order: " + r.Message);
            }
            return result.ToArray();
        }

        /// <summary>Sends a table's dishes to the kitchen display (KDSsaleMasterBusiness.SaveKDSsalemaster); "result|kitchen
        /// orders|kitchen dish lines" as the database holds them afterwards.</summary>
        public string SendToKitchen(string tableid, string[] dishes)
        {
            var table = new tableMasterTmpDto { tableid = tableid, code = tableid, name = tableid, person = 2, tmp = new t_sale_master_tmpDto { saleid = "s" + tableid, tableid = tableid, tablename = tableid } };
            var lines = dishes.Select(d => new t_sale_detail_tmpDto { onlyid = tableid + d, productid = d, productname = d, qty = 1, sellprice = 5, rrprice = 5, rramt = 5 }).ToList();
            var saved = new KDSsaleMasterBusiness().SaveKDSsalemaster(table, lines);
            return saved + "|" + global::SeviceLayer.DbService.DbHelper.ExecuteScalar("select count(*) from t_bi_kds_sale_master")
                + "|" + global::SeviceLayer.DbService.DbHelper.ExecuteScalar("select count(*) from t_bi_kds_sale_detail");
        }
    }
}
