/*
 * Works out the small-change adjustment of an amount. The sign is set aside, and the absolute
 * value is rounded, truncated or raised by the rule chosen in the cash-register parameters. The
 * method returns the unadjusted value minus the adjusted one, carrying the original sign.
 * SmallChangeType decides whether to adjust at all, SmallChangeFlag picks the rule, and Round
 * serves the round-to-jiao case.
 */
using ComBusinessLayer.IBaseBusiness;
using Models;
using System;
using static System.Math;

namespace ComBusinessLayer.BaseBusiness
{
    public static class AmountHandleBusiness
    {
        /// <summary>
        /// A positive result means the amount was lowered: 12.34 under RoundToJiao becomes 12.3 and
        /// returns 0.04, while -12.34 returns -0.04.
        /// </summary>
        public static decimal AmountHandle(decimal amount)
        {
            int sign = amount >= 0 ? 1 : -1;
            amount = Abs(amount);
            var sType = CommBusiness.cashRegisterParam.SmallChangeType;
            EnumAmountHandle enumType = EnumAmountHandle.NoHandle;
            if (!string.IsNullOrWhiteSpace(sType))
            {
                // A non-numeric setting makes int.Parse throw; a blank one keeps the no-adjustment
                // default.
                enumType = (EnumAmountHandle)int.Parse(sType);
            }
            //不处理
            if (enumType == EnumAmountHandle.NoHandle)
            {
                return 0;
            }

            var smallChangeFlag = CommBusiness.cashRegisterParam.SmallChangeFlag;
            EnumAmountHandleDetail detailType = EnumAmountHandleDetail.NoHandle;
            if (!string.IsNullOrWhiteSpace(smallChangeFlag))
            {
                detailType = (EnumAmountHandleDetail)int.Parse(smallChangeFlag);
            }


            // Keeps the unadjusted value for the final difference; a detail value matching no case
            // leaves amount unchanged, so the result is zero.
            var unadjusted = amount;
            switch (detailType)
            {
                case EnumAmountHandleDetail.RoundToJiao://四舍五入到角
                    amount = Round(amount, 1);
                    break;
                case EnumAmountHandleDetail.RoundToYun://四舍五入到元
                    if (amount >= 0)
                    {
                        amount = (int)(amount + 0.5M);
                    }
                    else
                    {
                        amount = (int)(amount - 0.5M);
                    }
                    break;
                case EnumAmountHandleDetail.RoundToTenYun://四舍五入到十元
                    // Uses the remainder within the ten: 27.3 % 10 is 7.3, so it becomes
                    // (int)(2.73 + 1) * 10 = 30 and the method returns -2.7.
                    if (amount % 10 >= 5)
                    {
                        amount = (int)(amount / 10 + 1) * 10;
                    }
                    else
                    {
                        amount = (int)(amount / 10) * 10;
                    }
                    break;

                case EnumAmountHandleDetail.MoJiao://抹角
                    amount = Truncate(amount);
                    break;
                case EnumAmountHandleDetail.MoFen://抹分
                    amount = (int)(amount * 10) / 10M;
                    break;
                case EnumAmountHandleDetail.MoToFiveJiao://抹零到5角
                    double xiaoshu = (double)(amount - Truncate(amount));
                    if (xiaoshu > 0)
                    {
                        if (xiaoshu < 0.5)
                        {
                            amount = Truncate(amount);
                        }
                        else
                        {
                            amount = Truncate(amount) + 0.5M;
                        }
                    }
                    break;
                case EnumAmountHandleDetail.RoundToFiveJiao://舍入到5角
                    double xiaoshu1 = (double)(amount - Truncate(amount));
                    if (xiaoshu1 > 0)
                    {
                        // Fractions below 0.3 go down, 0.3 up to below 0.8 go to half a unit, the
                        // rest go up: 12.2 to 12, 12.6 to 12.5, 12.85 to 13.
                        if (xiaoshu1 < 0.3)
                        {
                            amount = Truncate(amount);
                        }
                        else if (xiaoshu1 >= 0.3 && xiaoshu1 < 0.8)
                        {
                            amount = Truncate(amount) + 0.5M;
                        }
                        else
                        {
                            amount = Truncate(amount) + 1;
                        }
                    }
                    break;
                case EnumAmountHandleDetail.JinJiao://进到角
                    // Works in hundredths: 12.34 gives 1234, the remainder 4 lifts it to 1240, so
                    // the amount is 12.40 and the method returns -0.06.
                    int centsUpToJiao = (int)(amount * 100);
                    if (centsUpToJiao % 10 > 0)
                    {
                        centsUpToJiao = centsUpToJiao - centsUpToJiao % 10 + 10;
                    }
                    amount = (decimal)centsUpToJiao / 100;
                    break;
                case EnumAmountHandleDetail.JinYuan://进到元
                    // Works in hundredths: 12.34 gives 1234, raised to 1300, that is 13.00;
                    // 12.04 gives 1204 and is also raised to 13.00.
                    int centsUpToYuan = (int)(amount * 100);
                    if (centsUpToYuan % 100 > 0)
                    {
                        centsUpToYuan = centsUpToYuan - centsUpToYuan % 100 + 100;
                    }
                    amount = (decimal)centsUpToYuan / 100;
                    break;
            }

            return (unadjusted - amount) * sign;
        }
        /// <summary>
        /// A positive value rounds half away from zero; a negative value is scaled, raised by half
        /// a unit and floored, so with one decimal -0.56 gives -0.6 and the midpoint -0.55 gives -0.5.
        /// </summary>
        public static decimal Round(decimal value, int decimals)
        {
            if (value < 0)
            {
                return System.Math.Floor(value * (decimal)System.Math.Pow(10, decimals) + 0.5M) / (decimal)System.Math.Pow(10, decimals);
            }
            else
            {
                return System.Math.Round(value, decimals, MidpointRounding.AwayFromZero);
            }
        }

    }
}
