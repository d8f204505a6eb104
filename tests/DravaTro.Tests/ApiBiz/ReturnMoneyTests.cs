using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.Tests.WebApi;
using Models.DtoModels;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DravaTro.Tests.ApiBiz
{
    /// <summary>
    /// ApiReturnBusiness.ReturnMoney as the order list's part return calls it, against the head-office stand-in.
    /// </summary>
    [Collection("HeadOffice")]
    public class ReturnMoneyTests
    {
        readonly string _url;

        public ReturnMoneyTests(HeadOfficeFixture headOffice)
        {
            _url = headOffice.Url;
            Constants.SERVER_URL = headOffice.Url;
        }

        // OrderPartReturnViewModel: 20 of a 50 stored-value (VIP_OVERPAY) line goes back; the member gets the 20 back.
        [Fact]
        public void Part_return_of_a_stored_value_line_credits_the_returned_amount()
        {
            var line = new t_sale_paywayDto { saleid = "S8", payid = Constants.PAY_VIPOVERPAY, payname = "挂账转结", vipid = "V000001", vipno = "V000001", payamt = 50, rramt = 50, returnrramt = 20 };
            string billno = "R" + System.Guid.NewGuid().ToString("N");

            object[] refund = new ApiReturnBusiness().ReturnMoney(new List<t_sale_paywayDto> { line }, billno, true, "S8");

            Assert.True((bool)refund[0], (string)refund[1]);
            // what the head office was sent (the stand-in keeps the requests of this route and lists them)
            JObject sent = JObject.Parse(ClientSynBusiness.ZMHttpRequest(_url + "api/ApiMember/MemberOverMoney", new Dictionary<string, string>(), 10));
            var amounts = sent["data"].Where(r => ((string)r["billno"] ?? "").EndsWith(billno)).Select(r => r["amt"].ToString());
            Assert.Equal(new[] { "-20" }, amounts);
        }
    }
}
