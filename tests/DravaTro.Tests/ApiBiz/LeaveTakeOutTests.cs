using System.Collections.Generic;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.Tests.WebApi;
using Models.DtoModels.Leave;
using Xunit;

namespace DravaTro.Tests.ApiBiz
{
    /// <summary>LeaveBusiness.GetLeaveDetailInfo as LeaveManageViewModel.TakeOutLeave reads it, against the head-office stand-in.</summary>
    [Collection("HeadOffice")]
    public class LeaveTakeOutTests
    {
        public LeaveTakeOutTests(HeadOfficeFixture headOffice)
        {
            Constants.SERVER_URL = headOffice.Url;
        }

        // TakeOutLeave sums displayqty over the ticked rows and sends nothing when it is 0:
        // a bill whose 2 lent were both collected has nothing left to take.
        [Fact]
        public void Fully_collected_line_offers_nothing_to_take()
        {
            var leaves = new LeaveBusiness();
            var lend = new SaveLeaveParameter();
            lend.leave.billno = (string)leaves.GetLeaveBillNo().Data;
            lend.leave.name = "Li Lei";
            lend.leave.validate = System.DateTime.Today.AddDays(7).ToString("yyyy-MM-dd");
            lend.leave.prolist = new List<LeaveProductDto> { new LeaveProductDto { productid = "P0003", qty = 2 } };
            Assert.True(leaves.SaveLeave(lend).Success);
            var take = new SaveLeaveParameter { opertype = 2 };
            take.leave.billno = lend.leave.billno;
            take.leave.validate = lend.leave.validate;
            take.leave.prolist = new List<LeaveProductDto> { new LeaveProductDto { productid = "P0003", qty = 2 } };
            Assert.True(leaves.SaveLeave(take).Success);

            var line = Assert.Single(((LeaveDetailInfoDto)leaves.GetLeaveDetailInfo(lend.leave.billno, 2).Data).detailList.list);
            Assert.Equal(0m, line.displayqty);
        }
    }
}
