// Test helper: the settings screen's save (SettingViewModel) read back as the next start reads it (MainViewModel.InitParam),
// and the new-printer dialog (PrinterSetNewViewModel) synced back by the print screen, each run inside a ProgramFolderCopy
// (its own linelaberConfig.db). Each returns plain values.
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DBModels;
using Models.DtoModels;
using Models.PrintModels;
using Models.SetModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DravaTro.Tests.ScreenFields
{
    public class BoundFieldsProbe : MarshalByRefObject
    {
        public BoundFieldsProbe()
        {
            DravaTro.ViewModelHelper.MapperProfile.InitMapperConfig();
            new DBModelHelper().CheckModelUpdate();
            CommBusiness.systemParam = new SystemParam { SysUserModel = new sys_user { userid = "u1", name = "cashier" }, StoreInfo = new sys_store(), IsOnline = true };
            CommBusiness.GetSPID();
            CommBusiness.GetSID();
            CommBusiness.GetMachNo();
        }

        /// <summary>
        /// SaveParamInfo with what the settings screen's boxes set: each group's properties that hold a value become rows
        /// of its SetFuncTypeEnum type (SetParameterInfo), written by UpdateParameter; then InitParam's LoadParameter of
        /// each group (types "8" to "11") into fresh objects. Returns the values read back.
        /// </summary>
        public string[] SettingsSavedThenStarted()
        {
            var saved = new object[]
            {
                new SyetemParamDto { FilterTableType = "1", ScreenlockTimeType = "1", ScreenlockTime = "5" },
                new TableParamDto { TableShowClo = "6" },
                new OrderDishesParamDto { ProductShowType = "1", TicketLanguageType = "en" },
                new CashRegisterParamDto { AllDiscountFlag = "2", AllDiscountFlagType = "0" },
            };
            var types = new[] { SetFuncTypeEnum.SYSTEMPARAM, SetFuncTypeEnum.TABLEPARAM, SetFuncTypeEnum.ORDERDISHESPARAM, SetFuncTypeEnum.CASHREGISTERPARAM };
            var rows = new List<t_bi_parameter>();
            for (int i = 0; i < saved.Length; i++)
                rows.AddRange(saved[i].GetType().GetProperties().Select(p => new { p.Name, value = p.GetValue(saved[i], null) }).Where(p => p.value != null)
                    .Select(p => new t_bi_parameter { sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), code = p.Name, value = p.value.ToString(), type = $"{(int)types[i]}" }));
            var param = new ParamBusiness();
            param.UpdateParameter(rows);

            var system = new SyetemParamDto();
            var table = new TableParamDto();
            var dishes = new OrderDishesParamDto();
            var cash = new CashRegisterParamDto();
            param.LoadParameter(system, "8");
            param.LoadParameter(table, "9");
            param.LoadParameter(dishes, "10");
            param.LoadParameter(cash, "11");
            return new[] { system.FilterTableType, system.ScreenlockTimeType, system.ScreenlockTime, table.TableShowClo,
                dishes.ProductShowType, dishes.TicketLanguageType, cash.AllDiscountFlag, cash.AllDiscountFlagType };
        }

        /// <summary>
        /// The new-printer dialog's Ok on a receipt printer (PrintType 1) with the type typed (printflag 7) and the 58 width
        /// picked (pcwidth): SavePrinter's labeltype 1 and width for 58 (50), PrintbindPrint, then BindPrintSign's
        /// ModiprintSet; then the print screen's sync of the server's t_printer_kitchen_set and the local print path's
        /// printers (GetPrinterPayList). Returns the printer found locally as "name printflag width".
        /// </summary>
        public string PrinterAddedThenSynced(string url, string name)
        {
            Constants.SERVER_URL = url;
            DravaTro.Tests.WebApi.HeadOfficeFixture.WarmUp(url);
            var api = new ApiPrintBusiness();
            var printer = new Printer_SignDto { name = name, printflag = "7", pcwidth = "58", ip = "127.0.0.1" };
            printer.labeltype = 1;
            printer.width = "50";
            printer.code = ((Printer_SignDto)api.PrintbindPrint(printer).Data).code;
            printer.kitchenids = printer.dishids = "";
            if (!api.ModiprintSet(printer).Success)
                return "not saved";

            new DataSynBusiness().SynTableData<t_printer_kitchen_set>(TableNames.t_kitchen_set);
            var local = (new PrnModelBusiness().GetPrinterPayList() ?? new List<t_printer_kitchen_setDto>()).FirstOrDefault(p => p.code == printer.code);
            return local == null ? "not synced" : local.name + " " + local.printflag + " " + local.width;
        }
    }
}
