using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.Tests.WebApi;
using Models.DtoModels;
using Xunit;

namespace DravaTro.Tests.Orders
{
    /// <summary>The order log and voice-call screens (OrderLogViewModel, VoiceCallManageViewModel) against the head-office stand-in.</summary>
    [Collection("HeadOffice")]
    public class OrderJobsTests
    {
        public OrderJobsTests(HeadOfficeFixture headOffice)
        {
            Constants.SERVER_URL = headOffice.Url;
        }

        [Fact]
        public void Order_log_lists_the_logs_uploaded_for_that_order_only()
        {
            string a = "L" + Guid.NewGuid().ToString("N").Substring(0, 12), b = "L" + Guid.NewGuid().ToString("N").Substring(0, 12);
            // the logs the program uploads as it acts on orders (UpSaleOrderBusiness.UpOrderLog's upload)
            UpSaleOrderBusiness.UpOrderLogFinal(new List<t_order_logDto>
            {
                new t_order_logDto { saleid = a, billno = a, memo = "下单", opername = "0001" },
                new t_order_logDto { saleid = a, billno = a, memo = "结账", opername = "0001" },
                new t_order_logDto { saleid = b, billno = b, memo = "下单", opername = "0001" },
            });

            // OrderLogViewModel: the order's log
            BusinessResult result = new ApiOrderBusiness().GetOrderLogList(a);
            Assert.True(result.Success, result.Message);
            var logs = (ObservableCollection<t_order_logDto>)result.Data;
            Assert.Equal(new[] { "下单", "结账" }, logs.Select(l => l.memo).ToArray());
            Assert.All(logs, l => Assert.Equal(a, l.saleid));
        }

        [Fact]
        public void Voice_call_lists_the_pickup_numbers_and_a_called_number_moves_to_the_called_list()
        {
            var api = new ApiSaleTakeBusiness();
            string flowno = "V" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var take = new t_sale_takeDto { id = new Random().Next(100000, 999999), flowno = flowno, saleid = flowno, billno = flowno, status = 1 };
            BusinessResult up = api.UpLoad(new List<t_sale_takeDto> { take });
            Assert.True(up.Success, up.Message);

            // VoiceCallManageViewModel: the waiting list by number, then the call (status 2)
            BusinessResult waiting = api.GetSaleTakeList(1, flowno, 10, 1);
            Assert.True(waiting.Success, waiting.Message);
            var listed = Assert.Single((ObservableCollection<t_sale_takeDto>)waiting.ArrayData[2]);
            Assert.Equal(flowno, listed.flowno);

            BusinessResult called = api.UpdateSaleTakeStatus(listed, 2);
            Assert.True(called.Success, called.Message);
            Assert.Empty((ObservableCollection<t_sale_takeDto>)api.GetSaleTakeList(1, flowno, 10, 1).ArrayData[2] ?? new ObservableCollection<t_sale_takeDto>());
            Assert.Equal(flowno, Assert.Single((ObservableCollection<t_sale_takeDto>)api.GetSaleTakeList(2, flowno, 10, 1).ArrayData[2]).flowno);
        }
    }
}
