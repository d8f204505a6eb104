using DravaTro.Tests.SeviceLayer;
using Xunit;

namespace DravaTro.Tests.Pos
{
    /// <summary>
    /// The POS jobs' business paths through the ComBusinessLayer classes the POS view models call, on the local
    /// SQLite database of a program-folder copy.
    /// </summary>
    public class PosBusinessTests
    {
        [Fact]
        public void Products_of_a_category_come_in_pages_highest_sort_first()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PosProbe>();
                probe.AddProduct("P1", "rice", "690001", "01", 5, 1);
                probe.AddProduct("P2", "noodles", "690002", "01", 6, 3);
                probe.AddProduct("P3", "soup", "690003", "01", 7, 2);
                probe.AddProduct("D1", "tea", "690004", "02", 3, 9);

                Assert.Equal(new[] { "P2", "P3", "total=3", "pages=2" }, probe.ProductsOfCategory("01", 2, 1, 0));
                Assert.Equal(new[] { "P1", "total=0", "pages=0" }, probe.ProductsOfCategory("01", 2, 2, 0));
            }
        }

        [Fact]
        public void Touch_pages_keep_a_place_for_the_page_buttons()
        {
            // pagetype 1: the first page shows pagesize-1 dishes and a "next" cell, later pages
            // pagesize-2 with "previous" (and "next" while more follow).
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PosProbe>();
                for (int i = 1; i <= 5; i++)
                    probe.AddProduct("P" + i, "dish" + i, "69000" + i, "01", 5, 10 - i);

                Assert.Equal(new[] { "P1", "P2", "DownPageFlag", "total=5", "pages=4" }, Marked(probe.ProductsOfCategory("01", 3, 1, 1)));
                Assert.Equal(new[] { "P3", "UpPageFlag", "DownPageFlag", "total=5", "pages=4" }, Marked(probe.ProductsOfCategory("01", 3, 2, 1)));
            }
        }

        private static string[] Marked(string[] ids)
        {
            for (int i = 0; i < ids.Length; i++)
            {
                if (ids[i] == ComBusinessLayer.BaseBusiness.Constants.DownPageFlag) ids[i] = "DownPageFlag";
                else if (ids[i] == ComBusinessLayer.BaseBusiness.Constants.UpPageFlag) ids[i] = "UpPageFlag";
            }
            return ids;
        }

        [Fact]
        public void A_scanned_barcode_finds_its_product()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PosProbe>();
                probe.AddProduct("P1", "rice", "690001", "01", 5, 1);

                Assert.Equal("P1", probe.ProductOfBarcode("690001"));
                Assert.Null(probe.ProductOfBarcode("690009"));
            }
        }

        [Fact]
        public void Quantity_price_and_discount_edits_price_the_line()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PosProbe>();
                probe.AddProduct("P1", "rice", "690001", "01", 5, 1);

                // qty, sellprice, rrprice, rramt, discount, operamt, opertype
                Assert.Equal(new[] { 3m, 4m, 4m, 12m, 100m, 0m, 1m }, probe.Line("P1", 3, 4, 100));
                Assert.Equal(new[] { 2m, 20m, 17m, 34m, 85m, 6m, 4m }, probe.Line("P1", 2, 20, 85));
            }
        }

        [Fact]
        public void A_temporary_product_opens_at_one_at_its_price()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PosProbe>();
                Assert.Equal(new[] { 1m, 8.5m, 8.5m }, probe.TempLine("special", 8.5m));
            }
        }

        [Fact]
        public void A_gift_is_a_free_line_that_keeps_its_value()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PosProbe>();
                probe.AddProduct("P1", "rice", "690001", "01", 5, 1);

                // qty, rrprice, rramt, presentprice, presentflag, operamt, the original line's rramt
                Assert.Equal(new[] { 1m, 0m, 0m, 18.5m, 1m, 18.5m, 37m }, probe.Present("P1", 18.5m, 1));
                Assert.Equal(2m, probe.Present("P1", 18.5m, -1)[4]);
            }
        }

        [Fact]
        public void A_held_bill_is_recalled_onto_the_new_sale()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PosProbe>();
                probe.AddProduct("P1", "rice", "690001", "01", 5, 1);

                // held after hold, held after recall, lines of the new sale, lines of the old one
                Assert.Equal(new[] { 1, 0, 1, 0 }, probe.HoldAndRecall("P1"));
            }
        }

        [Fact]
        public void Sold_out_check_sums_the_order_per_product_against_the_limit()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PosProbe>();
                Assert.Equal("False|P:12/10=-2", probe.CheckSoldOut(new[] { "P", "P", "Q" }, new[] { 3m, 5m, 9m }, "P", 10, 4));
                Assert.Equal("True|P:10/10=0", probe.CheckSoldOut(new[] { "P" }, new[] { 6m }, "P", 10, 4));
            }
        }
    }
}
