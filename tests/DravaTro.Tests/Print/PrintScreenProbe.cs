// Test helper: the print screen (PrintManageViewModel) and its printer dialog (PrinterSetNewViewModel),
// run inside a ProgramFolderCopy (its own linelaberConfig.db) against the head-office stand-in whose
// address the test passes. Each returns plain values.
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DBModels;
using Models.DtoModels;
using Models.PrintModels;
using System;
using System.Linq;

namespace DravaTro.Tests.Print
{
    public class PrintScreenProbe : MarshalByRefObject
    {
        public PrintScreenProbe()
        {
            new DBModelHelper().CheckModelUpdate();
            CommBusiness.systemParam = new SystemParam { SysUserModel = new sys_user { userid = "u1", name = "cashier" }, StoreInfo = new sys_store(), IsOnline = true };
            // what login leaves: the store and this machine's number
            CommBusiness.GetSPID();
            CommBusiness.GetSID();
            CommBusiness.GetMachNo();
        }

        /// <summary>
        /// The printer dialog's save-and-continue twice (SaveAndBind: PrintbindPrint, then ModiprintSet with
        /// the dish ids; then a blank printer added next), then the print screen's sync of the server's
        /// t_printer_kitchen_set and the local print path's printers (GetPrinterPayList).
        /// Returns the two codes and the local printers as "code name".
        /// </summary>
        public string[] PrintersAddedThenSynced(string url, string first, string second)
        {
            Constants.SERVER_URL = url;
            DravaTro.Tests.WebApi.HeadOfficeFixture.WarmUp(url);
            var api = new ApiPrintBusiness();
            string[] codes = new[] { first, second }.Select(name =>
            {
                var printer = new Printer_SignDto { name = name, printflag = "3", divername = "POS-80", labeltype = 1, width = "80" };
                printer.code = ((Printer_SignDto)api.PrintbindPrint(printer).Data).code;
                printer.kitchenids = printer.dishids = "";
                return api.ModiprintSet(printer).Success ? printer.code : "failed";
            }).ToArray();

            new DataSynBusiness().SynTableData<t_printer_kitchen_set>(TableNames.t_kitchen_set);
            var local = new PrnModelBusiness().GetPrinterPayList() ?? new System.Collections.Generic.List<t_printer_kitchen_setDto>();
            return codes.Concat(local.Select(p => p.code + " " + p.name)).ToArray();
        }

        /// <summary>
        /// The print screen's save of its print parameters (ActionSaveParamCommand: each property of the
        /// store's print parameters that holds a value, in the print group), then each read back by code.
        /// </summary>
        public string[] SaveParams(string width, string language)
        {
            CommBusiness.sysPrnParam = new PrinterParam { PrnPageWidthType = width, TicketLanguage = language };
            var list = CommBusiness.sysPrnParam.GetType().GetProperties()
                .Select(p => new { p.Name, value = p.GetValue(CommBusiness.sysPrnParam, null) })
                .Where(p => p.value != null)
                .Select(p => new t_bi_parameter(CommBusiness.GetSID(), CommBusiness.GetSPID(), p.Name, p.value.ToString(), Constants.SYS_PRNPARAM)).ToList();
            var param = new ParamBusiness();
            param.UpdatePrnParameter(list);
            return new[] { "PrnPageWidthType", "TicketLanguage" }.Select(code => param.GetParameterByType(CommBusiness.GetSID(), code, Constants.SYS_PRNPARAM).value).ToArray();
        }
    }
}
