/*
 * Money rounding: halves are rounded away from zero (0.125 gives 0.13), as on a receipt.
 */
using System;

namespace SeviceLayer.ServiceHelper
{
    public static class MathHelper
    {
        public static decimal Round(decimal value, int decimals)
        {
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }
    }
}
