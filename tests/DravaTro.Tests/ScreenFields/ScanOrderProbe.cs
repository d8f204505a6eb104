// Test helper: the take-out screen's scan tab confirming the ticked orders, run inside a ProgramFolderCopy
// (its own linelaberConfig.db); returns plain values for the test to check.
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.ScanOrder;
using System;
using System.Linq;

namespace DravaTro.Tests.ScreenFields
{
    public class ScanOrderProbe : MarshalByRefObject
    {
        public ScanOrderProbe()
        {
            DravaTro.ViewModelHelper.MapperProfile.InitMapperConfig();
            new DBModelHelper().CheckModelUpdate();
        }

        /// <summary>
        /// The seeded store's register online at the head office at url. TakeoutOrderManageViewModel on the scan tab
        /// with the platform mealtype picked: QueryScanOrder (today, first page), every row ticked, then
        /// ConfirmScanAllOrderCommandFun (CheckCanTakeMasterTableState and ConfirmScanOrder per ticked order) and
        /// QueryScanOrder with the pending status (1). Per ticked order "billno flag status saved", then the pending billnos.
        /// </summary>
        public string[] ConfirmTicked(string url, string mealtype)
        {
            Constants.SERVER_URL = url;
            CommBusiness.systemParam = new SystemParam { IsOnline = true, StoreInfo = new sys_store { id = 1001, spid = 1000, miniverflag = 1 },
                SysUserModel = new sys_user { userid = "U0001", name = "Cashier One" } };
            DravaTro.Tests.WebApi.HeadOfficeFixture.WarmUp(url);
            var scan = CommBusiness.scanCodeOrderBusiness;
            ScanOrderDto Listed(string status) => (ScanOrderDto)scan.GetAllScanOrderList(status, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 1, 8, mealtype).Data;

            var rows = Listed("").ScanOrderList;
            rows.ForEach(r => r.IsSelected = true);
            foreach (var order in rows.Where(i => i.IsSelected && i.autogenedflag == 0))
            {
                if (new SaleMasterTmpBusiness().GetSaleMasterTmpDtoByTableID(order.tableid)?.tablestatus == EnumTableStatus.Free)
                    return new[] { "table taken: " + order.tableid };
                if (!scan.ConfirmScanOrder(order).Success)
                    return new[] { "not confirmed: " + order.billno };
            }
            return rows.Select(r => $"{r.billno} {r.autogenedflag} {r.orderstatus} {new SaleMasterBusiness().IsExistRCOrder(r.billno)}")
                .Concat(Listed("1").ScanOrderList.Select(r => r.billno)).ToArray();
        }
    }
}
