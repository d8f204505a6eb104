// Test helper: the host machine's LAN API and an extension register's calls to it, run inside a
// ProgramFolderCopy (its own linelaberConfig.db and statics); each call returns plain values.
using BelvaVo;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.ClientWebApiBusiness;
using ComBusinessLayer.HostBusiness;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using Newtonsoft.Json.Linq;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DravaTro.Tests.Lan
{
    public class LanProbe : MarshalByRefObject
    {
        readonly TableClientWebApiBusiness client = new TableClientWebApiBusiness();

        /// <summary>The host's start: its database, store, host flag and URL, then InitOwinHost.</summary>
        public string StartHost(string url)
        {
            DravaTro.ViewModelHelper.MapperProfile.InitMapperConfig();
            new DBModelHelper().CheckModelUpdate();
            CommBusiness.systemParam = new SystemParam { IsOnline = false, StoreInfo = new sys_store { id = 1, spid = 1 } };
            CommBusiness.GetSID();
            CommBusiness.GetSPID();
            CommBusiness.MachGetMallOrder = "1";
            foreach (var code in new[] { "A01", "A02" })
            {
                DbHelper.DbContext.From<t_table_info>().Insert(new t_table_info { spid = 1, sid = 1, tableid = "T" + code, code = code, name = code, areaid = "1", person = 4 });
            }
            HostCommBusiness.LocalHostServerURL = url;
            HostCommBusiness.InitHost();
            BusinessResult started = InitOwinHost.InitializeWebApi(url);
            // a first request (the sync-time read) starts the host's pipeline, so that the extension's calls with a
            // loading window (shown, a WPF window, when a reply takes over half a second) do not pay for it
            if (started.Success)
                HostOwinSynBusiness.OwinHttpRequest(url + "api/host/GetHostSyncTime", new Dictionary<string, string>(), 10);
            return started.Success ? "started" : started.Message;
        }

        public string SetHostAddress(string url)
        {
            HostCommBusiness.LocalHostServerURL = url;
            return url;
        }

        /// <summary>Success, message, the synctime the host sent and the host's own.</summary>
        public string[] ProbeSyncTime(string hosturl)
        {
            BusinessResult result = new SyncClientWebApiBusiness().GetHostSyncTime(hosturl);
            string synctime = result.Data == null ? null : JObject.FromObject(result.Data)["synctime"]?.ToString();
            return new[] { result.Success.ToString(), result.Message, synctime, HostCommBusiness.GetSyncTime().ToString("yyyy-MM-dd HH:mm:ss.fff") };
        }

        /// <summary>Status code and reply of a POST whose body is plain text, not form pairs nor a JSON object.</summary>
        public string[] PostText(string url, string text)
        {
            var request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "text/plain";
            request.Proxy = null;
            byte[] data = System.Text.Encoding.UTF8.GetBytes(text);
            using (var stream = request.GetRequestStream())
                stream.Write(data, 0, data.Length);
            System.Net.HttpWebResponse response;
            try
            {
                response = (System.Net.HttpWebResponse)request.GetResponse();
            }
            catch (System.Net.WebException ex) when (ex.Response != null)
            {
                response = (System.Net.HttpWebResponse)ex.Response;
            }
            using (response)
                return new[] { ((int)response.StatusCode).ToString(), new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd() };
        }

        tableMasterTmpDto Table(string code)
        {
            BusinessResult result = client.GetMasterTableList("", "", 50, 1);
            if (!result.Success) throw new Exception(result.Message);
            return ((MasterTableListDto)result.Data).tableMasterTmpList.Single(t => t.code == code);
        }

        /// <summary>"code:status:saleid" of each table, as the table list answers.</summary>
        public string[] Tables()
        {
            BusinessResult result = client.GetMasterTableList("", "", 50, 1);
            if (!result.Success) return new[] { result.Message };
            return ((MasterTableListDto)result.Data).tableMasterTmpList.Select(t => t.code + ":" + (int)t.tmp.tablestatus + ":" + t.tmp.saleid).ToArray();
        }

        /// <summary>Opens the table; its sale id as the extension then holds it, or the error.</summary>
        public string Open(string code)
        {
            tableMasterTmpDto table = Table(code);
            table.tmp.personnum = 2;
            BusinessResult result = client.TableOpeFull(table);
            return result.Success ? table.tmp.saleid : "error: " + result.Message;
        }

        public string SaveOrder(string code, string productid, decimal qty)
        {
            tableMasterTmpDto table = Table(code);
            var dish = new t_sale_detail_tmpDto { spid = 1, sid = 1, saleid = table.tmp.saleid, onlyid = Guid.NewGuid().ToString("N"), productid = productid, tableid = table.tableid, qty = qty, sellprice = 3 };
            BusinessResult result = client.UpSaleMasterTmp(table, new List<t_sale_detail_tmpDto> { dish }, false);
            return result.Success ? "saved" : "error: " + result.Message;
        }

        /// <summary>"productid x qty" of each dish the table's details hold.</summary>
        public string[] Details(string code)
        {
            BusinessResult result = client.GetTableDetailList(Table(code));
            if (!result.Success) return new[] { "error: " + result.Message };
            return ((UpSaleMasterTmpParmDto)result.Data).detailList.Select(d => d.productid + " x " + d.qty.ToString("0.##")).ToArray();
        }

        public string Move(string from, string to)
        {
            BusinessResult result = client.TableChange(Table(from), Table(to));
            return result.Success ? "moved" : "error: " + result.Message;
        }

        public string Clear(string code)
        {
            BusinessResult result = client.TableClear(Table(code));
            return result.Success ? "cleared" : "error: " + result.Message;
        }
    }
}
