using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.Tests.WebApi;
using Models.ClientModels;
using Models.DtoModels;
using Xunit;

namespace DravaTro.Tests.Pay
{
    /// <summary>
    /// Coupons against the head-office stand-in, through the calls the screens make: the member screen's
    /// send dialog (MemberSendFavViewModel: ApiCouponBusiness.GetFavList, then MemberSendFav), the pay
    /// screen's coupon dialog (PaySelectCouponViewModel: ApiMemberBusiness.GetMemberFavPayList), its
    /// verify (PayManageHelper.MemberFavourablePayFinal: ApiCouponBusiness.Verify) and the give-back
    /// when the payment is dropped (PayManageViewModel: ApiCouponBusiness.UnVerify).
    /// </summary>
    [Collection("HeadOffice")]
    public class CouponTests
    {
        readonly IApiCouponBusiness coupons = new ApiCouponBusiness();
        readonly IApiMemberBusiness members = new ApiMemberBusiness();

        public CouponTests(HeadOfficeFixture headOffice)
        {
            Constants.SERVER_URL = headOffice.Url;
        }

        /// <summary>The member's usable units of the coupon, as the pay screen's dialog lists them (200 a page).</summary>
        int Usable(string vipid, t_sale_master_tmpDto bill, List<t_sale_detail_tmpDto> lines, string fid, out VipFavourableDto row)
        {
            BusinessResult result = members.GetMemberFavPayList(vipid, bill, lines, 200, 1, "");
            Assert.True(result.Success, result.Message);
            row = ((ObservableCollection<VipFavourableDto>)result.ArrayData[2] ?? new ObservableCollection<VipFavourableDto>())
                .FirstOrDefault(f => f.fid == fid);
            return row == null ? 0 : row.count;
        }

        [Fact]
        public void Coupon_sent_to_a_member_pays_one_bill_once_and_comes_back_when_the_payment_is_dropped()
        {
            t_vip_infoDto vip = members.GetMemberInfo("V000001");
            var bill = new t_sale_master_tmpDto { saleid = Guid.NewGuid().ToString("N"), billno = "B" + Guid.NewGuid().ToString("N") };
            var lines = new List<t_sale_detail_tmpDto> { new t_sale_detail_tmpDto { saleid = bill.saleid, productid = "P0001", productname = "Fried rice", qty = 1, sellprice = 18m } };

            // member screen: the office's coupons, one ticked and sent
            BusinessResult offered = coupons.GetFavList(4, 1);
            Assert.True(offered.Success, offered.Message);
            t_favourable_infoDto voucher = ((ObservableCollection<t_favourable_infoDto>)offered.ArrayData[2]).Single(f => f.favid == "F0001");
            voucher.IsSelected = true;
            voucher.qty = 1;
            Assert.Equal(0, Usable(vip.vipid, bill, lines, "F0001", out _));
            BusinessResult sent = coupons.MemberSendFav(vip, new List<t_favourable_infoDto> { voucher });
            Assert.True(sent.Success, sent.Message);

            // pay screen: the member's coupon listed and verified on the bill
            Assert.Equal(1, Usable(vip.vipid, bill, lines, "F0001", out VipFavourableDto fav));
            Assert.Equal(20m, fav.faceamt);
            fav.IsSelected = true;
            fav.qty = 1;
            BusinessResult verified = coupons.Verify(vip.vipid, bill, lines, fav);
            Assert.True(verified.Success, verified.Message);
            Assert.Equal(fav.fno, ((ObservableCollection<VipFavourableDto>)verified.ArrayData[2]).Single().fno);
            Assert.Equal(0, Usable(vip.vipid, bill, lines, "F0001", out _));

            // the same coupon a second time is refused, with the office's reason
            BusinessResult again = coupons.Verify(vip.vipid, bill, lines, fav);
            Assert.False(again.Success);
            Assert.Equal("优惠券已使用或不属于该会员", again.Message);

            // the payment dropped: the coupon is the member's to use again
            BusinessResult back = coupons.UnVerify(vip.vipid, bill.billno);
            Assert.True(back.Success, back.Message);
            Assert.Equal(1, Usable(vip.vipid, bill, lines, "F0001", out _));
        }
    }
}
