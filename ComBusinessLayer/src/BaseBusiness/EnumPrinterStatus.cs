/*
 * Printer outcomes where Normal is 1 and every error is a negative code from -1 to -9; zero has no
 * name.
 */
using System;

namespace ComBusinessLayer.BaseBusiness
{
    public enum EnumPrinterStatus
    {
        Normal = 1,
        NetError = -1,
        OutOfPaper = -2,
        OffLine = -3,
        Exception = -4,
        Printing = -5,
        SetInfoError = -6,
        PrnError = -7,
        PrnRepError = -8,
        PrnSetError = -9
    }
}
