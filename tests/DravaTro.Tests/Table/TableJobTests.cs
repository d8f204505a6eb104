using DravaTro.Tests.SeviceLayer;
using Models.DtoModels;
using System.Collections.Generic;
using Xunit;

namespace DravaTro.Tests.Table
{
    [Collection("HeadOffice")]
    public class TableJobTests
    {
        readonly DravaTro.Tests.WebApi.HeadOfficeFixture headOffice;

        public TableJobTests(DravaTro.Tests.WebApi.HeadOfficeFixture headOffice)
        {
            this.headOffice = headOffice;
        }

        [Fact]
        public void The_table_map_lists_an_areas_tables_by_status_and_counts_each_status()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<TableProbe>();
                probe.Area("a", "A1", "A2", "A3");
                probe.Area("b", "B1", "B2", "B3");
                probe.Area("c"); // no tables: no area button on the table screen
                probe.Opened("tA1", "A1");
                probe.OpenWithDishes(probe.NewTable("tA2", "A2"), new List<t_sale_detail_tmpDto> { probe.NewDish("p1") });
                probe.AfterPay(probe.Opened("tB1", "B1"), true);
                probe.AfterPay(probe.Opened("tB2", "B2"), false);
                var all = probe.Map("", "99");
                Assert.True(all[0] == "True", all[1]);
                Assert.Equal(new[] { "a,b", "A1,A2,A3,B1,B2,B3", "2,1,1,1,1,6" }, new[] { all[2], all[3], all[4] });
                Assert.Equal(new[] { "A1,A2,A3", "1,1,1,0,0,3" }, new[] { probe.Map("a", "99")[3], probe.Map("a", "99")[4] });
                Assert.Equal(new[] { "B3", "1,0,0,1,1,3" }, new[] { probe.Map("b", "0")[3], probe.Map("b", "0")[4] }); // counts stay the area's
                Assert.Equal("A2", probe.Map("", "2")[3]);
            }
        }

        [Fact]
        public void Opening_a_free_table_writes_its_bill_waiting_for_order()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<TableProbe>();
                var r = probe.Open(probe.NewTable("t1", "01"));
                Assert.True(r[0] == "True", r[1]);
                Assert.False(string.IsNullOrEmpty(r[2]));
                Assert.Equal("1", r[3]); // EnumTableStatus.ToBeOrder
                Assert.Equal("2", r[4]);
            }
        }

        [Fact]
        public void Lock_and_unlock_set_the_bills_lock_flag()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<TableProbe>();
                var t = probe.Opened("t1", "01");
                Assert.Equal(new[] { "True", "", "1" }, probe.Lock(t, 1));
                Assert.Equal(new[] { "True", "", "0" }, probe.Lock(t, 0));
            }
        }

        [Fact]
        public void Clearing_a_table_removes_its_bill_so_it_opens_again()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<TableProbe>();
                var t = probe.Opened("t1", "01");
                Assert.Equal(new[] { "True", "", "False" }, probe.Clear(t));
                Assert.Equal("True", probe.Open(probe.NewTable("t1", "01"))[0]);
            }
        }

        [Fact]
        public void Changing_a_table_moves_its_bill_to_the_free_table()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<TableProbe>();
                var t = probe.Opened("t1", "01");
                var r = probe.Change(t, probe.NewTable("t2", "02"));
                Assert.True(r[0] == "True", r[1]);
                Assert.Null(r[2]);
                Assert.Equal(t.tmp.saleid, r[3]);
            }
        }

        [Fact]
        public void A_reservation_opens_its_table_with_its_dishes_waiting_for_payment()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<TableProbe>();
                var r = probe.OpenWithDishes(probe.NewTable("t1", "01"), new List<t_sale_detail_tmpDto> { probe.NewDish("p1"), probe.NewDish("p2") });
                Assert.True(r[0] == "True", r[1]);
                Assert.Equal("2", r[2]); // EnumTableStatus.ToBePay
                Assert.Equal("2", r[3]);
            }
        }

        [Fact]
        public void Moving_a_dish_puts_it_on_the_other_tables_bill_which_then_waits_for_payment()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<TableProbe>();
                var from = probe.Opened("t1", "01");
                var to = probe.Opened("t2", "02");
                var dish = probe.NewDish("p1");
                // the dish first stands on t1; then the dialog saves t1 without it and t2 with it, under t2's bill
                probe.MoveDishes(to, new List<t_sale_detail_tmpDto>(), from, new List<t_sale_detail_tmpDto> { dish });
                dish.saleid = to.tmp.saleid;
                var r = probe.MoveDishes(from, new List<t_sale_detail_tmpDto>(), to, new List<t_sale_detail_tmpDto> { dish });
                Assert.True(r[0] == "True", r[1]);
                Assert.Equal("0", r[2]);
                Assert.Equal("p1", r[3]);
                Assert.Equal("2", r[4]); // ToBeOrder with dishes becomes ToBePay
            }
        }

        [Fact]
        public void Returning_a_for_now_payment_removes_it_and_frees_its_dishes()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<TableProbe>();
                probe.OpenWithDishes(probe.NewTable("t1", "01"), new List<t_sale_detail_tmpDto> { probe.NewDish("p1") });
                var r = probe.ForNowAndReturn("t1");
                Assert.StartsWith("True", r[0]);
                Assert.StartsWith("True", r[1]);
                Assert.Equal(new[] { "1", "f1", "0", "" }, new[] { r[2], r[3], r[4], r[5] ?? "" });
            }
        }

        [Fact]
        public void Paying_at_the_table_leaves_it_to_be_cleared_and_a_temporary_payment_leaves_it_prepaid()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<TableProbe>();
                var paid = probe.AfterPay(probe.Opened("t1", "01"), false);
                Assert.True(paid[0] == "True", paid[1]);
                Assert.Equal(new[] { "4", "False" }, new[] { paid[2], paid[3] }); // ToBeCleared, not opened again
                var temp = probe.AfterPay(probe.Opened("t2", "02"), true);
                Assert.True(temp[0] == "True", temp[1]);
                Assert.Equal(new[] { "3", "False" }, new[] { temp[2], temp[3] }); // PrePaid
            }
        }

        [Fact]
        public void Returning_a_dish_adds_a_negative_line_that_points_at_it_and_counts_it_returned()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<TableProbe>();
                var r = probe.ReturnDish(probe.Opened("t1", "01"), 3, 1);
                Assert.True(r[0] == "True", r[1]);
                Assert.Equal(new[] { "p1|3|1|30||", "p1|-1|0|-10|returns|cold" }, new[] { r[2], r[3] });
                Assert.Equal(4, r.Length);
            }
        }

        [Fact]
        public void Paying_a_table_whose_sale_is_saved_finds_the_sale_and_clears_the_table()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<TableProbe>();
                var t = probe.Opened("t1", "01");
                Assert.Equal(new[] { t.tmp.billno, "1", "True", "False" }, probe.PayWithSavedSale(t));
            }
        }

        [Fact]
        public void Moving_a_table_that_is_not_on_the_page_shown_moves_its_bill()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<TableProbe>();
                probe.Seed(headOffice.Url);
                var t = probe.Opened("TB03", "03");
                var r = probe.MoveOffPage(t, probe.NewTable("TB01", "01"), 2);
                Assert.Equal(new[] { "01,02", "True ", "False", "01:" + t.tmp.saleid + ",02:" }, r);
            }
        }

        // the rules the jobs rest on

        [Fact]
        public void An_open_table_is_not_opened_twice()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<TableProbe>();
                var first = probe.Open(probe.NewTable("t1", "01"));
                var second = probe.Open(probe.NewTable("t1", "01"));
                Assert.Equal("False", second[0]);
                Assert.Equal(first[2], second[2]); // the first bill stands
            }
        }

        [Fact]
        public void Locking_a_table_that_is_not_open_fails()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<TableProbe>();
                var r = probe.Lock(probe.NewTable("t9", "09"), 1);
                Assert.Equal("False", r[0]);
            }
        }
    }
}
