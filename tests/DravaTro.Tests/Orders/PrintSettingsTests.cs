using System;
using System.Collections.ObjectModel;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.Tests.WebApi;
using Models.DtoModels;
using Models.PrintModels;
using Xunit;

namespace DravaTro.Tests.Orders
{
    /// <summary>
    /// The print settings screen (PrintManageViewModel) against the head-office stand-in: its printer dialog
    /// (PrinterSetNewViewModel: PrintbindPrint, then ModiprintSet with the ticked dish settings) and its
    /// kitchen-print dish dialog (DishSetViewModel: kitchenadd), listed back as the screen lists them.
    /// </summary>
    [Collection("HeadOffice")]
    public class PrintSettingsTests
    {
        readonly ApiPrintBusiness print = new ApiPrintBusiness();

        public PrintSettingsTests(HeadOfficeFixture headOffice)
        {
            Constants.SERVER_URL = headOffice.Url;
        }

        static T Data<T>(BusinessResult result)
        {
            Assert.True(result.Success, result.Message);
            return (T)result.Data;
        }

        // a receipt printer as the printer dialog's SavePrinter leaves it for a 76 mm choice
        static Printer_SignDto NewPrinter(string name)
        {
            return new Printer_SignDto { name = name, printflag = "1", divername = "POS-76", labeltype = 1, width = "58" };
        }

        [Fact]
        public void Printer_added_then_edited_is_listed_back_under_its_code()
        {
            string name = "PRN-" + Guid.NewGuid().ToString("N").Substring(0, 8);

            // the printer dialog's Ok with no code yet: add, keep the code the head office gives
            string code = Data<Printer_SignDto>(print.PrintbindPrint(NewPrinter(name))).code;
            Assert.False(string.IsNullOrWhiteSpace(code));

            // the screen's printer lists: a receipt printer, not a label printer
            Printer_SignDto listed = Data<ObservableCollection<Printer_SignDto>>(print.PrintGetList()).Single(p => p.code == code);
            Assert.Equal(new[] { name, "1", "58", "POS-76" }, new[] { listed.name, listed.printflag, listed.width, listed.divername });
            Assert.DoesNotContain(Data<ObservableCollection<Printer_SignDto>>(print.PrintLabelGetList()) ?? new ObservableCollection<Printer_SignDto>(), p => p.code == code);

            // the dialog opened on the listed printer: a new name and an 80 mm paper
            listed.name = name + "-2";
            listed.width = "80";
            Assert.True(print.ModiprintSet(listed).Success);

            Printer_SignDto edited = Data<ObservableCollection<Printer_SignDto>>(print.PrintGetList()).Single(p => p.code == code);
            Assert.Equal(new[] { name + "-2", "80" }, new[] { edited.name, edited.width });
        }

        [Fact]
        public void Dish_setting_saved_and_bound_to_a_printer_is_listed_back_with_it()
        {
            string dish = "DISH-" + Guid.NewGuid().ToString("N").Substring(0, 8);

            // the dish dialog's Ok: dishes P0001 and P0002, all areas, order flags reset
            var sign = new Print_SignDto
            {
                name = dish, areaids = "0", printdish = "a", productids = "P0001,P0002,", opertype = "normal",
                btorder = "0", yjorder = "0", jzorder = "0", kdorder = "0", ydaorder = "0", czorder = "0",
                jborder = "0", ydorder = "0", gzorder = "0", qhorder = "0", jcorder = "0", yajorder = "0",
            };
            Assert.True(print.kitchenadd(sign).Success);

            // the screen's and the printer dialog's list of dish settings (opertype 0)
            Print_SignDto saved = Data<ObservableCollection<Print_SignDto>>(print.kitchengetList(new kitchengetListDto { opertype = "0" }))
                .Single(s => s.name == dish);
            Assert.Equal("P0001,P0002,", saved.productids);
            Assert.False(string.IsNullOrWhiteSpace(saved.dishid));

            // the printer dialog's Ok: add the printer, then bind the ticked dish setting to it
            Printer_SignDto printer = NewPrinter("PRN-" + dish);
            printer.code = Data<Printer_SignDto>(print.PrintbindPrint(printer)).code;
            printer.kitchenids = printer.dishids = saved.dishid;
            Assert.True(print.ModiprintSet(printer).Success);

            // the printer dialog opened on the listed printer ticks what the printer's detail holds
            Printer_SignDto listed = Data<ObservableCollection<Printer_SignDto>>(print.PrintGetList()).Single(p => p.code == printer.code);
            Assert.Equal(saved.dishid, listed.dishids);
            var bound = Data<ObservableCollection<Print_SignDto>>(print.PrintGetDetail(listed));
            Assert.Equal(new[] { dish + " P0001,P0002," }, bound.Select(s => s.name + " " + s.productids).ToArray());
        }
    }
}
