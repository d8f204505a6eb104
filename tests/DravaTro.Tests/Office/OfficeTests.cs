using System.Linq;
using ComBusinessLayer.BaseBusiness;
using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using Xunit;

namespace DravaTro.Tests.Office
{
    /// <summary>
    /// Jobs whose state the head office keeps (its stand-in with the shipped seed): the table bills after a pay, a move and a lock,
    /// the handover's upload and the shift-record report, a member's favourables, a part return seen from the order list's
    /// network rows, and the take-out platform's refusal. Each runs in its own program folder after an online login.
    /// </summary>
    [Collection("HeadOffice")]
    public class OfficeTests
    {
        readonly HeadOfficeFixture _headOffice;

        public OfficeTests(HeadOfficeFixture headOffice)
        {
            _headOffice = headOffice;
        }

        [Fact]
        public void A_paid_or_moved_tables_old_bill_does_not_come_back_in_a_union_which_is_refused_with_its_reason()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var r = folder.Create<OfficeProbe>().PayMoveAndUnion(_headOffice.Url);
                Assert.True(r.Length == 4, string.Join("\n", r));
                Assert.Equal("False 桌台未开台 free", r[0]);   // the paid and cleared table
                Assert.Equal("False 桌台未开台 free", r[1]);   // the table whose bill moved away
                Assert.StartsWith("True  ", r[2]);            // opened anew, it joins with its new bill
                Assert.Equal("True", r[3]);                   // the group: the moved bill and the new one
            }
        }

        [Fact]
        public void Locking_and_unlocking_an_open_table_is_recorded_at_the_office()
        {
            using (var folder = new ProgramFolderCopy())
            {
                Assert.Equal(new[] { "True 1", "True 0" }, folder.Create<OfficeProbe>().LockAndUnlock(_headOffice.Url));
            }
        }

        [Fact]
        public void A_handover_is_marked_uploaded_and_listed_by_the_shift_record_report()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var r = folder.Create<OfficeProbe>().HandoverAndShiftRecords(_headOffice.Url);
                Assert.True(r.Length == 4, string.Join("\n", r));
                Assert.StartsWith("True ", r[0]);
                Assert.Equal(new[] { "1", "True ", "True" }, r.Skip(1));
            }
        }

        [Fact]
        public void The_favourables_tab_lists_a_seeded_members_favourables()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var r = folder.Create<OfficeProbe>().MemberFavourables(_headOffice.Url, "8000002");
                Assert.Equal("True ", r[0]);
                Assert.Contains("MF0001 Voucher 20 2099", r);
                Assert.Contains("MF0002 Members' day 9.5 2099", r);
            }
        }

        [Fact]
        public void A_part_returned_bills_network_row_does_not_offer_a_whole_refund()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var r = folder.Create<OfficeProbe>().PartReturnThenWholeRefund(_headOffice.Url);
                Assert.True(r.Length == 3, string.Join("\n", r));
                Assert.Equal("True", r[0]);
                Assert.Equal("1 3-1", r[1]);   // part returned (billflag 1): 1 of the 3 portions
                Assert.Equal("whole refund refused", r[2]);
            }
        }

        [Fact]
        public void A_second_refusal_of_a_take_out_order_is_refused()
        {
            // a stand-in of its own: the shared one's take-out orders are accepted and refused by other tests
            string shared = Constants.SERVER_URL;
            try
            {
                using (var office = new HeadOfficeFixture())
                using (var folder = new ProgramFolderCopy())
                {
                    var r = folder.Create<OfficeProbe>().RefuseTwice(office.Url, "MT90002");
                    Assert.Equal(new[] { "True ", "False 订单已取消", "False 订单已取消", "10" }, r);
                }
            }
            finally
            {
                Constants.SERVER_URL = shared;
            }
        }
    }
}
