/*
 * A printer's connection (its printflag) as PrintService switches on it; the numbers are the ones
 * PrinterSetNewViewModel's printer test maps to the same port settings.
 */
namespace ComBusinessLayer.BaseBusiness
{
    public enum EnumPrinterPort
    {
        USB = 1,
        COM = 2,
        Serial = 3,
        LPT = 6,
        Net = 7
    }
}
