/*
 * Index into SystemParam.RepsPaperList: the paper size codes the print-template screen passes to
 * GetSpecPrinRepList for receipt and label templates.
 */
namespace Models.DtoModels
{
    public enum PaperWidthType
    {
        RepThermalPrinter56mm = 0,
        RepThermalPrinter76mm = 1,
        RepThermalPrinter80mm = 2,
        RepAllGoodsTicket = 3,
        RepThermalPrinter20mm10mm = 4,
        RepThermalPrinter25mm25mm = 5,
        RepThermalPrinter30mm15mm = 6,
        RepThermalPrinter40mmto30mm = 7,
        RepThermalPrinter50mm40mm = 8,
        RepThermalPrinter15mm15mm = 9
    }
}
