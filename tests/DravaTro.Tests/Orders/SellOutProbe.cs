// Test helper: the sold-out screen (SellOutManageViewModel) on the store's main machine, run inside a
// ProgramFolderCopy (its own linelaberConfig.db): its save. Returns the result and the limits stored.
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using Models.ProductWarnModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DravaTro.Tests.Orders
{
    public class SellOutProbe : MarshalByRefObject
    {
        readonly ProductWarnBusiness warns;

        public SellOutProbe()
        {
            DravaTro.ViewModelHelper.MapperProfile.InitMapperConfig();
            new DBModelHelper().CheckModelUpdate();
            CommBusiness.systemParam = new SystemParam { StoreInfo = new sys_store { code = "A1" }, SysUserModel = new sys_user { userid = "u1", name = "cashier" }, IsOnline = false };
            // the main machine keeps the limits in its own database
            CommBusiness.MachGetMallOrder = "1";
            warns = new ProductWarnBusiness();
        }

        static t_sale_detail_tmpDto Line(string productid)
        {
            return new t_sale_detail_tmpDto { spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID(), productid = productid, specid = "S1", IsSelected = true };
        }

        /// <summary>
        /// The save button: the ticked lines take the typed quantity (5) through the main machine's save,
        /// then the limits the local table holds.
        /// </summary>
        public string[] Save()
        {
            var list = warns.ChangeProductWarnDetail(new List<t_sale_detail_tmpDto> { Line("P1"), Line("P2") });
            list.ForEach(d => { d.warnqty = 5; d.saleqty = 0; });
            var saved = warns.ReplaceProductWarnListEntrance(list, true);
            var rows = global::SeviceLayer.DbService.DbHelper.DbContext.From<t_product_warn>().Select().OrderBy(w => w.productid);
            return new[] { saved.Success.ToString() }.Concat(rows.Select(w => w.productid + " " + w.specid + " " + w.warnqty.ToString("0"))).ToArray();
        }
    }
}
