using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using Xunit;

namespace DravaTro.Tests.Pos
{
    /// <summary>
    /// More POS jobs through the ComBusinessLayer calls the POS view model and its dialogs make: search, weighed
    /// dishes, specs, set meals and the bill remark.
    /// </summary>
    [Collection("HeadOffice")]
    public class PosJobTests
    {
        readonly HeadOfficeFixture headOffice;

        public PosJobTests(HeadOfficeFixture headOffice)
        {
            this.headOffice = headOffice;
        }

        [Fact]
        public void A_typed_code_narrows_the_dishes_of_the_selected_category()
        {
            // InitButtonValues passes InputCode with the selected category; the local query matches
            // the code against the start of the dish's type code.
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PosProbe>();
                probe.AddProduct("P1", "rice", "690001", "0101", 5, 3);
                probe.AddProduct("P2", "noodles", "690002", "0102", 6, 2);
                probe.AddProduct("D1", "tea", "690003", "02", 3, 1);

                Assert.Equal(new[] { "P1", "P2", "D1" }, probe.Search(null, ""));
                Assert.Equal(new[] { "P1", "P2" }, probe.Search(null, "01"));
                Assert.Equal(new[] { "P2" }, probe.Search("0102", "01"));
                Assert.Empty(probe.Search("02", "01"));
            }
        }

        [Fact]
        public void A_weighed_dish_is_priced_by_the_weight_entered()
        {
            // With no scale the POS asks for the weight and the line's quantity is that weight;
            // a blank entry gives 0.
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PosProbe>();
                probe.Seed(headOffice.Url);

                // the seed's steamed fish, 36 a kilo: weighflag, qty, rramt
                Assert.Equal(new[] { 1m, 0.75m, 27m }, probe.WeighedLine("P0005", "0.75"));
                Assert.Equal(new[] { 1m, 0.333m, 11.99m }, probe.WeighedLine("P0005", "0.333"));
                Assert.Equal(new[] { 1m, 0m, 0m }, probe.WeighedLine("P0005", " "));
            }
        }

        [Fact]
        public void A_weighed_dish_is_priced_by_the_scale_s_reading()
        {
            // APollo116 sends grams as digits; a point before the last three gives kilograms.
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PosProbe>();
                probe.Seed(headOffice.Url);

                // the seed's steamed fish, 36 a kilo: result, qty, rramt
                Assert.Equal(new[] { 1m, 0.75m, 27m }, probe.ScaleLine("P0005", "APollo116", "00750"));
            }
        }

        [Fact]
        public void A_chosen_spec_prices_the_line_and_comes_back_with_it()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PosProbe>();
                probe.AddProduct("S1", "coffee", "690021", "01", 10, 1);
                probe.AddSpec("S1", "M", "medium", 12, 1);
                probe.AddSpec("S1", "L", "large", 15, 1);
                probe.AddSpec("S1", "X", "retired", 20, 0);

                // offered specs | line amount | price and spec name a saved line reloads
                Assert.Equal("medium,large|30|15|large", probe.SpecLine("S1", "L", 2));
            }
        }

        [Fact]
        public void A_set_meal_brings_its_default_items()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PosProbe>();
                probe.AddProduct("C1", "lunch set", "690031", "03", 30, 1);
                probe.AddProduct("I1", "rice", "690032", "01", 5, 1);
                probe.AddProduct("I2", "soup", "690033", "01", 6, 1);
                probe.AddProduct("I3", "tea", "690034", "02", 3, 1);
                probe.AddSetMeal("C1", "G1", new[] { "I1", "I2", "I3" }, new[] { 1m, 2m, 1m }, new[] { 1, 1, 0 });

                // groups shown | default items as lines, with their quantities
                Assert.Equal("1|I1:1,I2:2", probe.SetMealLines("C1"));
            }
        }

        [Fact]
        public void The_bill_remark_offers_the_remark_reasons_and_stays_on_the_held_bill()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PosProbe>();
                probe.AddProduct("P1", "rice", "690001", "01", 5, 1);
                probe.AddReason("R1", "no onion", ComBusinessLayer.BaseBusiness.Constants.ReasonBillRemark);
                probe.AddReason("R2", "takeaway", ComBusinessLayer.BaseBusiness.Constants.ReasonBillRemark);
                probe.AddReason("R3", "cold", "Return001");

                Assert.Equal("no onion,takeaway|no onion,takeaway,table by window", probe.BillRemark("P1", "no onion,takeaway,table by window"));
            }
        }
    }
}
