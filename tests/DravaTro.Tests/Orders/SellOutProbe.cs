// Test helper: the sold-out screen (SellOutManageViewModel) on the store's main machine, run inside a
// ProgramFolderCopy (its own linelaberConfig.db): its save and list. Returns the results and the limits listed.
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
        /// The save button twice: the ticked lines take the typed quantity (5), then P1 is changed to 3 (the + / - and
        /// quantity buttons save one line so); then the list the screen loads (GetProductWarnListEntrance, as its refresh asks).
        /// </summary>
        public string[] Save()
        {
            var list = warns.ChangeProductWarnDetail(new List<t_sale_detail_tmpDto> { Line("P1"), Line("P2") });
            list.ForEach(d => { d.warnqty = 5; d.saleqty = 0; });
            var saved = warns.ReplaceProductWarnListEntrance(list, true);
            var one = warns.ChangeProductWarnDetail(new List<t_sale_detail_tmpDto> { Line("P1") });
            one[0].warnqty = 3;
            var changed = warns.ReplaceProductWarnListEntrance(one, true);
            var read = warns.GetProductWarnListEntrance(new warnfindListDto { is_page = "0", page = "0", pagesize = "0", productid = "", specid = "" });
            var rows = ((IEnumerable<t_sale_detail_tmpDto>)read.Data).OrderBy(w => w.productid);
            return new[] { saved.Success + " " + changed.Success + " " + read.Success }.Concat(rows.Select(w => w.productid + " " + w.specid + " " + w.warnqty.ToString("0"))).ToArray();
        }

        /// <summary>
        /// The same save, change and list on a cloud store (miniverflag 1, online), whose limits the head office keeps;
        /// then the delete button on P2 and the list again.
        /// </summary>
        public string[] SaveOnCloud(string url)
        {
            Constants.SERVER_URL = url;
            CommBusiness.systemParam.StoreInfo.miniverflag = 1;
            CommBusiness.systemParam.IsOnline = true;
            DravaTro.Tests.WebApi.HeadOfficeFixture.WarmUp(url);
            var saved = Save();
            var deleted = warns.DeleteProductWarnListEntrance(warns.ChangeProductWarnDetail(new List<t_sale_detail_tmpDto> { Line("P2") }), true);
            var read = warns.GetProductWarnListEntrance(new warnfindListDto { is_page = "0", page = "0", pagesize = "0", productid = "", specid = "" });
            return saved.Concat(new[] { deleted.Success + " " + read.Success })
                .Concat(((IEnumerable<t_sale_detail_tmpDto>)read.Data).Select(w => w.productid + " " + w.specid + " " + w.warnqty.ToString("0"))).ToArray();
        }
    }
}
