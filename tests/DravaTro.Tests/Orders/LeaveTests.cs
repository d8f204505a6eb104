using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.Tests.WebApi;
using Models.DtoModels;
using Models.DtoModels.Leave;
using Xunit;

namespace DravaTro.Tests.Orders
{
    /// <summary>The goods-lending screens (LeaveAddViewModel, LeaveManageViewModel) against the head-office stand-in.</summary>
    [Collection("HeadOffice")]
    public class LeaveTests
    {
        public LeaveTests(HeadOfficeFixture headOffice)
        {
            Constants.SERVER_URL = headOffice.Url;
        }

        [Fact]
        public void Leave_add_saves_the_bill_and_the_list_and_its_detail_find_it()
        {
            ILeaveBusiness leaves = new LeaveBusiness();
            // LeaveAddViewModel: the bill number first, then the save of the bill's lines
            var save = new SaveLeaveParameter();
            BusinessResult billno = leaves.GetLeaveBillNo();
            Assert.True(billno.Success, billno.Message);
            save.leave.billno = (string)billno.Data;
            save.leave.name = "Li Lei";
            save.leave.mobile = "13900000000";
            // the stand-in hands the due date back as sent, and LeaveInfoDto reads back only a
            // separated date (its own default, yyyyMMdd, it cannot parse): one week ahead, as the setter writes it
            save.leave.validate = System.DateTime.Today.AddDays(7).ToString("yyyy-MM-dd");
            save.leave.prolist = new List<LeaveProductDto> { new LeaveProductDto { productid = "P0003", qty = 2 } };

            BusinessResult saved = leaves.SaveLeave(save);
            Assert.True(saved.Success, saved.Message);
            // the saved lines come back with the quantity lent so far, which the lending print reads
            Assert.Equal(2m, Assert.Single((List<LeaveProductDto>)saved.Data).orderqty);

            // LeaveManageViewModel: today's list by bill number, then the bill's detail
            var query = new LeaveQueryParameter { billno = save.leave.billno, currentpage = 1, pagesize = 10 };
            BusinessResult list = leaves.GetLeaveList(query);
            Assert.True(list.Success, list.Message);
            Assert.Equal("Li Lei", Assert.Single((ObservableCollection<LeaveInfoDto>)list.Data).name);
            Assert.Equal(1, query.total);

            BusinessResult detail = leaves.GetLeaveDetailInfo(save.leave.billno, save.opertype);
            Assert.True(detail.Success, detail.Message);
            var line = Assert.Single(((LeaveDetailInfoDto)detail.Data).detailList.list);
            Assert.Equal("P0003", line.productid);
            Assert.Equal(2m, line.qty);
        }
    }
}
