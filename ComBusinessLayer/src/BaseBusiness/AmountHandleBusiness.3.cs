/*
 * Computes the small-change adjustment for a payment amount from the cash register's
 * SmallChangeType and SmallChangeFlag settings. AmountHandle works on the absolute value and
 * rounds or carries it to the tenth, the unit or the ten. It returns the original amount minus the
 * adjusted amount, with the input's sign put back. Round does the tenth-place rounding. Both
 * methods are static, keep no state, and read the configuration on every call.
 */
using Models.DBModels;
using System;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 金额处理业务
    /// </summary>
    public static class AmountHandleBusiness
    {
        #region 金额处理
        /// <summary>
        /// 根据配置参数处理实收金额
        /// </summary>
        /// <param name="amount">支付金额</param>
        /// <returns>优惠金额</returns>
        public static decimal AmountHandle(decimal amount)
        {
            //amount > 0 正数，为减免金额 ; amount < 0为负数，为优惠金额
            int amountType = amount >= 0 ? 1 : -1;

            // The sign is kept in amountType and all rounding below works on the magnitude, so
            // 12.3 and -12.3 get the same adjustment with opposite signs.
            amount = Math.Abs(amount);
            string type = CommBusiness.cashRegisterParam.SmallChangeType;
            EnumAmountHandle t_type = EnumAmountHandle.NoHandle;
            if (!string.IsNullOrWhiteSpace(type))
            {
                // A blank setting means no handling, and a non-numeric setting makes int.Parse
                // throw.
                t_type = (EnumAmountHandle)int.Parse(type);
            }

            if (t_type == EnumAmountHandle.NoHandle)
            {
                // With no handling configured the result is zero and SmallChangeFlag is not read
                // at all.
                return 0;
            }

            string flag = CommBusiness.cashRegisterParam.SmallChangeFlag;
            // A blank flag defaults to handling at the tenth.
            EnumAmountHandleDetail m_detail = EnumAmountHandleDetail.Jiao;
            if (!string.IsNullOrWhiteSpace(flag))
            {
                m_detail = (EnumAmountHandleDetail)int.Parse(flag);
            }

            //原实收金额
            decimal old = amount;

            switch (t_type)
            {
                case EnumAmountHandle.Round:
                    switch (m_detail)
                    {
                        ///必须保留到角,否则实收金额可能为小数,导致结账失败
                        case EnumAmountHandleDetail.Jiao:
                            // The amount is non-negative here, so Round takes its AwayFromZero
                            // branch: 12.35 becomes 12.4.
                            amount = Round(amount,1);
                            break;
                        case EnumAmountHandleDetail.Yuan:
                            if (amount >= 0)
                            {
                                // Adding 0.5 and truncating rounds half up: 12.5 becomes 13 and
                                // 12.49 becomes 12.
                                amount = (int)(amount + (decimal)0.5);
                            }
                            else
                            {
                                amount = (int)(amount - (decimal)0.5);
                            }
                            break;
                        case EnumAmountHandleDetail.ShiYuan:
                            // The remainder within the ten decides the direction: 27 has remainder
                            // 7 and becomes 30, while 23.6 has remainder 3.6 and becomes 20.
                            if (amount % 10 >= 5)
                            {
                                amount = (int)(amount / 10 + 1) * 10;
                            }
                            else
                            {
                                amount = (int)(amount / 10 ) * 10;
                            }
                            break;
                    }
                    break;

                case EnumAmountHandle.Carry:
                    switch (m_detail)
                    {
                        case EnumAmountHandleDetail.Jiao:
                            // Scaling by ten before Ceiling carries any part of a tenth upward:
                            // 12.31 becomes 123.1, then 124, then 12.4.
                            amount = Math.Ceiling(amount * 10) / 10;
                            break;
                        case EnumAmountHandleDetail.Yuan:
                            amount = Math.Ceiling(amount);
                            break;
                        case EnumAmountHandleDetail.ShiYuan:
                            // Only amounts that are not already a multiple of ten move up to the
                            // next ten: 23 becomes 30 and 30 stays 30.
                            if (amount % 10 != 0)
                            {
                                amount = (int)(amount / 10 + 1) * 10;
                            }
                            break;
                        default:
                            break;
                    }
                    break;

                case EnumAmountHandle.NoHandle:
                    /// 对金额不进行修改
                    break;
                default:
                    break;
            }

            // Rounding down gives a positive result and carrying up gives a negative one. 12.31
            // carried to 12.4 returns -0.09, and an input of -12.3 rounded to the unit returns 0.3
            // times -1, which is -0.3.
            return ((old - amount) * amountType);
        }

        /// <summary>
        /// 四舍六入，末位是5，且后一位不为0，强制凑双
        /// </summary>
        public static decimal Round(decimal value, int decimals)
        {
            //负数修改为-0.55 判断五的时机不成立，修改判断规则
            if (value < 0)
            {
                // Shifting by 10^decimals, adding 0.5 and flooring moves an exact half toward
                // positive infinity: -0.55 with one decimal gives floor(-5.5 + 0.5) = -5, which is
                // -0.5.
                return Math.Floor(value * (decimal)Math.Pow(10, decimals) + 0.5M) / (decimal)Math.Pow(10, decimals);
            }

            // Non-negative values round halves away from zero, so 0.55 becomes 0.6.
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }

        #endregion

    }
}
