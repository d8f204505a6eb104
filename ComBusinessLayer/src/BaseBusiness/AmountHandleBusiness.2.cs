/*
 * Computes the small-change adjustment for an amount using the register's SmallChangeType and
 * SmallChangeFlag settings from CommBusiness.cashRegisterParam. AmountHandle removes the sign and
 * rounds or truncates the absolute value in the selected mode. It then returns the original minus
 * the adjusted value with the sign restored, so callers receive the difference to drop or add, not
 * the new total. Round supplies the away-from-zero rounding used by the one-decimal mode.
 */
using System;
using Models.DBModels;
using SeviceLayer.DbService;
using SeviceLayer;
using ComBusinessLayer.IBaseBusiness;


namespace ComBusinessLayer.BaseBusiness
{
    public static class AmountHandleBusiness
    {
        /// <summary>
        /// 金额处理
        /// </summary>
        public static decimal AmountHandle(decimal amount)
        {
            // jishu keeps the input's sign so it can be reapplied to the difference after every
            // mode has worked on the absolute value.
            int jishu = 1;
            if (amount < 0)
            {
                jishu = -1;
            }
            amount = Math.Abs(amount);
            string SmallChangeType = CommBusiness.cashRegisterParam.SmallChangeType;
            EnumAmountHandle amountHandle = EnumAmountHandle.NoHandle;
            if (!string.IsNullOrWhiteSpace(SmallChangeType))
            {
                // int.Parse throws FormatException when the setting is not a whole number; a blank
                // setting leaves NoHandle.
                amountHandle = (EnumAmountHandle)int.Parse(SmallChangeType);
            }
            if (amountHandle == EnumAmountHandle.NoHandle)
            {
                // With no small-change handling the adjustment is zero, and SmallChangeFlag is
                // never read.
                return 0;
            }
            string SmallChangeFlag = CommBusiness.cashRegisterParam.SmallChangeFlag;
            EnumAmountHandleDetail amountHandleDe = EnumAmountHandleDetail.NoHandle;
            if (!string.IsNullOrWhiteSpace(SmallChangeFlag))
            {
                amountHandleDe = (EnumAmountHandleDetail)int.Parse(SmallChangeFlag);
            }
            // totalAmount keeps the unrounded absolute value so the final subtraction yields only
            // the rounding difference.
            decimal totalAmount = amount;

            switch (amountHandleDe)
            {
                case EnumAmountHandleDetail.RoundToJiao:
                    // Example: 12.35 becomes 12.4, so the method returns -0.05.
                    amount = Round(amount,1);//四舍五入保留一位小数
                    break;
                case EnumAmountHandleDetail.RoundToYun:
                    if (amount>=0)
                    {
                        // Adding 0.5 and truncating through int rounds half up, so 12.5 becomes
                        // 13; an amount beyond the int range makes the cast throw
                        // OverflowException.
                        amount = (decimal)((int)(amount + 0.5M));//四舍五入
                    }
                    else
                    {
                        amount = (decimal)((int)(amount - 0.5M));//四舍五入
                    }                    
                    break;
                case EnumAmountHandleDetail.RoundToTenYun:
                    // Example: 23 leaves remainder 3 and becomes 20 (difference 3); 25 leaves
                    // remainder 5 and becomes 30 (difference -5).
                    amount = (decimal)((amount % 10) >= 5 ? ((int)(amount / 10) + 1) * 10 : ((int)(amount / 10)) * 10);//舍入到十元
                    break;
                case EnumAmountHandleDetail.MoJiao:
                    // Example: 12.78 becomes 12, difference 0.78.
                    amount = Math.Truncate(amount);//舍去角分
                    break;
                case EnumAmountHandleDetail.MoFen:
                    // Shifting to jiao and truncating through int drops the fen digit: 12.78 gives
                    // 127, then 12.7, difference 0.08.
                    amount = (decimal)((int)(amount * 10) / 10M);//舍去分
                    break;
                case EnumAmountHandleDetail.MoToFiveJiao:
                    {
                        // A whole amount has a zero fraction and is left unchanged. Otherwise,
                        // 12.3 drops to 12 and 12.7 drops to 12.5.
                        double Distincamount = (double)(amount - Math.Truncate(amount));//取小数点后的分角
                        if (Distincamount > 0)
                        {
                            if (Distincamount < 0.5)
                            {
                                amount = Math.Truncate(amount); ;//当小于0.5时，当0处理
                            }
                            else
                            {
                                amount = Math.Truncate(amount) + 0.5M;
                            }
                        }
                    }
                    break;
                case EnumAmountHandleDetail.RoundToFiveJiao:
                    {
                        double Distincamount = (double)(amount - Math.Truncate(amount));//取小数点后的分角
                        if (Distincamount > 0)
                        {
                            // Example: 12.25 becomes 12, 12.6 becomes 12.5, and 12.85 becomes 13,
                            // a difference of -0.15.
                            if (Distincamount < 0.3)
                            {
                                amount = Math.Truncate(amount);//当小于0.3时，当0处理
                            }
                            else if (Distincamount >= 0.3 && Distincamount < 0.8)
                            {
                                amount = Math.Truncate(amount) + 0.5M;
                            }
                            else
                            {
                                amount = Math.Truncate(amount) + 1M;
                            }
                        }
                    }
                    break;
                case EnumAmountHandleDetail.JinJiao:
                    // The amount is held in fen, and any nonzero fen digit pushes it up to the
                    // next jiao: 12.31 gives 1231, then 1240, then 12.40, difference -0.09.
                    int jaojf = (int)(amount * 100);
                    if (jaojf % 10 > 0)
                    {
                        jaojf = jaojf - (jaojf % 10) + 10;
                    }
                    amount = jaojf / 100M;//进角
                    break;
                case EnumAmountHandleDetail.JinYuan:
                    // The amount is held in fen, and any nonzero jiao or fen pushes it up to the
                    // next yuan: 12.3 gives 1230, then 1300, then 13, difference -0.7, and 12.05
                    // gives 1205 and also becomes 13.
                    int yuan = (int)(amount * 100);
                    if (yuan % 100 > 0)
                    {
                        yuan = yuan - (yuan % 100) + 100;
                    }
                    amount = yuan / 100M;//进元
                    break;
                default:

                    break;
            }
            // Example: -12.35 under RoundToJiao works on 12.35, which becomes 12.4, and returns
            // (12.35 - 12.4) × -1 = 0.05.
            return (totalAmount - amount) * jishu;
        }

        public static decimal Round(decimal value, int decimals)
        {
            if (value < 0)
            {
                // Negatives are scaled, shifted up by half a unit and floored. With decimals 1,
                // -1.25 becomes -12.0 and gives -1.2, so negative midpoints move toward zero.
                return Math.Floor(value * (decimal)Math.Pow(10, decimals) + 0.5M) / (decimal)Math.Pow(10, decimals);
            }
            else
            {
                return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
            }
        }
    }
}
