using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DBModels;
using Models.DtoModels;
using Models.ReportCenterModels;
using Models.ReportCenterModels.ReportQueryModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer.DbService;
using Xunit;

namespace DravaTro.Tests.WebApi
{
    /// <summary>
    /// The head-office web API business against the stand-in of stubs/HeadOffice (seed.json: store
    /// account "demo", cashier 0001 / 1234, three products, three tables in two areas, two pay ways,
    /// members V000001 and V000002).
    /// </summary>
    [Collection("HeadOffice")]
    public class WebApiBusinessTests
    {
        readonly HeadOfficeFixture _headOffice;

        public WebApiBusinessTests(HeadOfficeFixture headOffice)
        {
            _headOffice = headOffice;
            Constants.SERVER_URL = headOffice.Url;
        }

        static long Count(string table)
        {
            return Convert.ToInt64(DbHelper.ExecuteScalar("SELECT COUNT(*) FROM " + table));
        }

        // as LoginLoadingViewModel.GetTableData: the table's pages, written in one batch
        static void Download<T>(string table)
        {
            BusinessResult result = new DataSynBusiness().SynTableData<T>(table);
            Assert.True(result.Success, table + ": " + result.Message);
        }

        [Fact]
        public void Login_then_data_download_fills_the_local_tables()
        {
            ILoginBusiness login = new LoginBusiness();
            JObject reply = JObject.Parse(login.LoginSystem("demo", "0001", "1234"));
            Assert.True(ClientSynBusiness.isSuccess(reply));
            Assert.False(string.IsNullOrWhiteSpace(reply["data"]["stoken"].ToString()));

            // as LoginViewModel.LoginAfter: the parameters come with the login reply
            new ParamBusiness().UpdateSetParameter(JsonConvert.DeserializeObject<List<t_bi_parameter>>(reply["data"]["modifyParams"].ToString()));
            foreach (string table in new[] { "sys_user", "t_bi_product", "t_table_area", "t_table_info", "t_bi_payway" })
                DbHelper.ExecuteSql("DELETE FROM " + table);
            Download<sys_user>("sys_user");
            Download<t_bi_product>("t_bi_product");
            Download<t_table_area>("t_table_area");
            Download<t_table_info>("t_table_info");
            Download<t_bi_payway>("t_bi_payway");

            Assert.Equal(2, Count("sys_user"));
            Assert.Equal(5, Count("t_bi_product"));
            Assert.Equal(2, Count("t_table_area"));
            Assert.Equal(3, Count("t_table_info"));
            Assert.Equal(8, Count("t_bi_payway"));
            Assert.Equal("Demo Store", DbHelper.ExecuteScalar("SELECT value FROM t_bi_parameter WHERE code = @code",
                new { code = "StoreName" }));
        }

        [Fact]
        public void A_wrong_password_gives_the_servers_message_and_no_merchant()
        {
            // as LoginViewModel.LoginClick: no merchant to pick, so the login is sent, and LoginAfter shows its refusal's message
            ILoginBusiness login = new LoginBusiness();
            Assert.Empty((List<MerchantDto>)login.GetMerchantList("", "wrong", "0001", "demo", 0).Data);
            JObject reply = JObject.Parse(login.LoginSystem("demo", "0001", "wrong"));
            Assert.False(ClientSynBusiness.isSuccess(reply));
            Assert.Equal("用户名或密码错误", reply["message"].ToString());
        }

        [Fact]
        public void An_unreachable_server_gives_an_empty_reply()
        {
            Constants.SERVER_URL = "http://127.0.0.1:" + HeadOfficeFixture.FreePort() + "/";
            try
            {
                // LoginViewModel takes an empty reply for "server unreachable" and offers the offline login
                Assert.Equal("", new LoginBusiness().LoginSystem("demo", "0001", "1234"));
            }
            finally
            {
                Constants.SERVER_URL = _headOffice.Url;
            }
        }

        static void LocalOrder(string saleid, string productid, string productname, decimal qty, decimal price)
        {
            int sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID();
            DbHelper.ExecuteSql("INSERT INTO t_sale_master (sid, spid, saleid, billno, billdate, amt, upflag, status, createtime) VALUES (@sid, @spid, @saleid, @saleid, @day, @amt, 0, 1, @day)",
                new[] { new SQLiteParameter("@sid", sid), new SQLiteParameter("@spid", spid), new SQLiteParameter("@saleid", saleid), new SQLiteParameter("@day", DateTime.Now), new SQLiteParameter("@amt", qty * price) });
            DbHelper.ExecuteSql("INSERT INTO t_sale_detail (sid, spid, saleid, onlyid, productid, productname, qty, sellprice, rramt) VALUES (@sid, @spid, @saleid, @saleid, @productid, @productname, @qty, @price, @amt)",
                new[] { new SQLiteParameter("@sid", sid), new SQLiteParameter("@spid", spid), new SQLiteParameter("@saleid", saleid), new SQLiteParameter("@productid", productid), new SQLiteParameter("@productname", productname), new SQLiteParameter("@qty", qty), new SQLiteParameter("@price", price), new SQLiteParameter("@amt", qty * price) });
            DbHelper.ExecuteSql("INSERT INTO t_sale_payway (sid, spid, saleid, payid, payname, payamt) VALUES (@sid, @spid, @saleid, '01', 'Cash', @amt)",
                new[] { new SQLiteParameter("@sid", sid), new SQLiteParameter("@spid", spid), new SQLiteParameter("@saleid", saleid), new SQLiteParameter("@amt", qty * price) });
        }

        [Fact]
        public void Uploaded_orders_reach_the_head_office_and_are_read_back()
        {
            string a = "T" + Guid.NewGuid().ToString("N").Substring(0, 12), b = "T" + Guid.NewGuid().ToString("N").Substring(0, 12);
            LocalOrder(a, "P0001", "Fried rice", 2, 18);
            LocalOrder(b, "P0003", "Green tea", 1, 6);

            UpSaleOrderBusiness.UpLoadSaleInfo(false);

            // both orders are marked as uploaded, so the next round does not send them again
            Assert.Equal(0, Convert.ToInt64(DbHelper.ExecuteScalar("SELECT COUNT(*) FROM t_sale_master WHERE saleid IN (@a, @b) AND upflag = 0", new { a, b })));
            IApiOrderBusiness orders = new ApiOrderBusiness();
            var list = (ObservableCollection<t_sale_masterDto>)orders.GetOrderList(new QueryOrderParameter { billno = a, currentpage = 1, pagesize = 10 }).Data;
            Assert.Equal(a, Assert.Single(list).saleid);

            var query = new ProductSaleDetailReportQuerParameter { startdate = DateTime.Today, enddate = DateTime.Today, productname = "Green tea", currentpage = 1, pagesize = 100, bsid = -1 };
            var rows = (ObservableCollection<ProductSaleDetailReportDto>)new ApiReportBusiness().GetProductSaleDetailReportList(query).Data;
            Assert.Contains(rows, r => r.productid == "P0003" && r.qty == 1 && r.sellamt == 6);
        }

        [Fact]
        public void Member_query_returns_the_member_the_head_office_holds()
        {
            IApiMemberBusiness members = new ApiMemberBusiness();
            t_vip_infoDto vip = members.GetMemberInfo("V000002");
            Assert.Equal("Han Meimei", vip.vipname);
            Assert.Equal(1000m, vip.nowmoney);
            Assert.Null(members.GetMemberInfo("V999999"));
        }

        [Fact]
        public void Report_query_returns_the_rows_and_page_count_the_head_office_holds()
        {
            // two dishes of their own name sold and uploaded: the statistics list one row each, a page of one at a time
            string name = "Stats " + Guid.NewGuid().ToString("N").Substring(0, 8);
            LocalOrder("T" + Guid.NewGuid().ToString("N").Substring(0, 12), "P0001", name + " rice", 2, 18);
            LocalOrder("T" + Guid.NewGuid().ToString("N").Substring(0, 12), "P0003", name + " tea", 1, 6);
            UpSaleOrderBusiness.UpLoadSaleInfo(false);
            var query = new ProductSaleStatisticsReportQueryParameter { startdate = DateTime.Today, enddate = DateTime.Today, productname = name, currentpage = 1, pagesize = 1, bsid = -1 };
            BusinessResult result = new ApiReportBusiness().GetProductSaleStatisticsReportList(query);
            Assert.True(result.Success, result.Message);
            var row = Assert.Single((ObservableCollection<ProductSaleStatisticsReportDto>)result.Data);
            Assert.Equal(new[] { 2m, 36m }, new[] { row.qty, row.rramt });
            Assert.Equal(2, query.pages);
            Assert.Equal(2, query.total);
        }

        [Fact]
        public void A_full_update_the_table_refuses_keeps_the_rows_it_had()
        {
            // two downloaded rows of one id: the copy table takes both, the real table's key refuses the second
            DbHelper.ExecuteSql("DELETE FROM t_must_product");
            DbHelper.ExecuteSql("INSERT INTO t_must_product (id, billid, productid, spid, sid) VALUES ('1', 'B1', 'P0001', 1, 1)");
            try
            {
                var rows = new List<t_must_product> { new t_must_product { id = 2, billid = "B2", productid = "P0002" }, new t_must_product { id = 2, billid = "B3", productid = "P0003" } };
                Assert.False(new UpdateDataBusiness().UpdateALL("t_must_product", rows));
                Assert.Equal("B1", DbHelper.ExecuteScalar("SELECT group_concat(billid) FROM t_must_product"));
            }
            finally
            {
                DbHelper.ExecuteSql("DELETE FROM t_must_product");
            }
        }
    }
}
