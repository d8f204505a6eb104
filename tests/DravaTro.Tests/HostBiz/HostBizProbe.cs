// Test helper: the host machine's table list searched by an extension, and the sold-out delete on the
// main machine, run inside a ProgramFolderCopy with the set-ups of LanProbe and SellOutProbe.
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.ClientWebApiBusiness;
using DravaTro.Tests.Lan;
using DravaTro.Tests.Orders;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using Models.ProductWarnModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DravaTro.Tests.HostBiz
{
    public class HostBizProbe : MarshalByRefObject
    {
        /// <summary>The host started as LanProbe starts it (tables A01, A02); the codes an extension's search for code finds.</summary>
        public string[] SearchTables(string url, string code)
        {
            string started = new LanProbe().StartHost(url);
            if (started != "started") return new[] { started };
            BusinessResult result = new TableClientWebApiBusiness().GetMasterTableList("", code, 50, 1);
            if (!result.Success) return new[] { result.Message };
            return ((MasterTableListDto)result.Data).tableMasterTmpList.Select(t => t.code).ToArray();
        }

        /// <summary>The sold-out screen's save of P1 and P2 (SellOutProbe), its delete button on P2, then its list.</summary>
        public string[] DeleteOne()
        {
            string[] saved = new SellOutProbe().Save();
            var warns = new ProductWarnBusiness();
            var p2 = new t_sale_detail_tmpDto { spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID(), productid = "P2", specid = "S1", IsSelected = true };
            var deleted = warns.DeleteProductWarnListEntrance(warns.ChangeProductWarnDetail(new List<t_sale_detail_tmpDto> { p2 }), true);
            var read = warns.GetProductWarnListEntrance(new warnfindListDto { is_page = "0", page = "0", pagesize = "0", productid = "", specid = "" });
            return new[] { saved[0], deleted.Success + " " + read.Success }
                .Concat(((IEnumerable<t_sale_detail_tmpDto>)read.Data).Select(w => w.productid + " " + w.specid + " " + w.warnqty.ToString("0"))).ToArray();
        }

        /// <summary>The sold-out screen's save on the main machine (SellOutProbe's set-up) of each line in turn, then its list.</summary>
        public string[] SaveInTurn(params t_sale_detail_tmpDto[] lines)
        {
            new SellOutProbe();
            var warns = new ProductWarnBusiness();
            foreach (var line in lines)
            {
                line.spid = CommBusiness.GetSPID(); line.sid = CommBusiness.GetSID(); line.IsSelected = true;
                var one = warns.ChangeProductWarnDetail(new List<t_sale_detail_tmpDto> { line });
                one[0].warnqty = line.warnqty;
                warns.ReplaceProductWarnListEntrance(one, true);
            }
            var read = warns.GetProductWarnListEntrance(new warnfindListDto { is_page = "0", page = "0", pagesize = "0", productid = "", specid = "" });
            return ((IEnumerable<t_sale_detail_tmpDto>)read.Data).OrderBy(w => w.specid).Select(w => w.productid + " " + w.specid + " " + w.warnqty.ToString("0")).ToArray();
        }

        /// <summary>SaveInTurn, then the delete button on the last line and the list again.</summary>
        public string[] SaveInTurnThenDelete(params t_sale_detail_tmpDto[] lines)
        {
            string[] saved = SaveInTurn(lines);
            var warns = new ProductWarnBusiness();
            warns.DeleteProductWarnListEntrance(warns.ChangeProductWarnDetail(new List<t_sale_detail_tmpDto> { lines.Last() }), true);
            var read = warns.GetProductWarnListEntrance(new warnfindListDto { is_page = "0", page = "0", pagesize = "0", productid = "", specid = "" });
            return saved.Concat(new[] { "deleted" }).Concat(((IEnumerable<t_sale_detail_tmpDto>)read.Data).Select(w => w.productid + " " + w.specid + " " + w.warnqty.ToString("0"))).ToArray();
        }
    }
}
