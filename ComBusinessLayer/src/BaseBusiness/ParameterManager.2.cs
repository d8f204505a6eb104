/*
 * Lazily loads payment-terminal settings from the parameter store through one shared paramBusiness
 * instance and keeps them in public static fields, so every caller in the process sees the same
 * cached value. Each getter queries the store only when its field is empty, copies the record's
 * value into the field, then normalizes a blank result before returning it. The merchant-number
 * getter stops querying once it has stored an empty string. The flag and member-amount getters
 * query again on every call until a non-blank value appears. The receipt counter is not cached and
 * is read and parsed on each call.
 */
using ComBusinessLayer.IBaseBusiness;
using Constants_DLL.SourceCode.ConstantManager;
using Models.DBModels;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 参数管理器
    /// </summary>
    public class ParameterManager
    {
        /// <summary>
        /// 参数业务
        /// </summary>
        public static IParamBusiness paramBusiness = new ParamBusiness();

        #region 静态参数
        /// <summary>
        /// 机器商家号(乐刷二维码方式支付)(不是门店号)
        /// </summary>
        public static string MachTerminalSNLeshua = null;

        /// <summary>
        /// 微信正扫支付此机器是否为注册用户
        /// </summary>
        public static string StopWXPayRegFlag = null;

        /// <summary>
        /// 此机器注册会员储值金额(用于统计时计算会员储值金额)
        /// </summary>
        public static string MachVipMoney = null;

        /// <summary>
        /// 此机器注册会员充值金额(用于统计时计算会员充值金额)
        /// </summary>
        public static string MachVipRecharge = null;

        #endregion

        /// <summary>
        /// 获取机器商家号(乐刷二维码方式支付)
        /// </summary>
        ///<returns>返回值 成功:机器终端号(机器商家号) 失败:空串""</returns>
        public static string GetMachTerminalSNLeshua()
        {
            // A null or blank field triggers a lookup, so while the key is unset every call
            // consults the store again.
            if (string.IsNullOrWhiteSpace(MachTerminalSNLeshua))
            {
                t_bi_parameter lParam = paramBusiness.GetParameter(CommBusiness.SID, Constants.MACH_TERMINAL_SN_LESHUA);
                if (lParam != null)
                {
                    MachTerminalSNLeshua = lParam.value;
                }
            }
            MachTerminalSNLeshua = string.IsNullOrWhiteSpace(MachTerminalSNLeshua) ? "" : MachTerminalSNLeshua;
            return MachTerminalSNLeshua;
        }

        /// <summary>
        /// 获取微信正扫支付此机器是否为注册用户
        /// </summary>
        public static string GetStopWXPayByRegFlag()
        {
            // Blank as well as null triggers a lookup, so a store with no usable value is queried
            // again on every call.
            if (string.IsNullOrWhiteSpace(StopWXPayRegFlag))
            {
                // Passes 0 as the first argument where the other lookups pass CommBusiness.SID.
                t_bi_parameter lParam = paramBusiness.GetParameter(0, Constants.StopWXPayRegFlag);
                if (lParam != null)
                {
                    StopWXPayRegFlag = lParam.value;
                }
            }
            // A blank flag is replaced by the value this call returns, so callers receive that
            // fallback instead of an empty string.
            StopWXPayRegFlag = string.IsNullOrWhiteSpace(StopWXPayRegFlag) ? x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1320853036 ^ -1320849952) : StopWXPayRegFlag;
            return StopWXPayRegFlag;
        }

        /// <summary>
        /// 获取额定小票流水号(系统参数表)
        /// </summary>
        /// <returns>返回系统参数表存放的小票流水号 失败返回 0</returns>
        public static int GetBillNoCounter()
        {
            int lCounter = 0;
            // Filtered by the system-parameter type and read fresh each time, so the currently
            // stored counter is returned rather than a cached copy.
            t_bi_parameter lParam = paramBusiness.GetParameterByType(CommBusiness.SID, Constants.BillNoCounter, Constants.SYS_PARAMETER);
            if (lParam != null && !string.IsNullOrWhiteSpace(lParam.value))
            {
                // int.Parse throws on non-numeric or out-of-range text: "00125" gives 125, but
                // "12a" raises FormatException; only a missing record or blank value yields 0.
                lCounter = int.Parse(lParam.value);
            }
            return lCounter;
        }

        /// <summary>
        /// 获取此机器注册会员储值金额(用于统计时计算会员储值金额)
        /// </summary>
        public static string GetMachVipMoney()
        {
            // Same retry-while-blank rule as the flag: an empty result is not remembered, so each
            // call goes back to the store.
            if (string.IsNullOrWhiteSpace(MachVipMoney))
            {
                t_bi_parameter lParam = paramBusiness.GetParameter(CommBusiness.SID, Constants.MACH_VIP_Money);
                if (lParam != null)
                {
                    MachVipMoney = lParam.value;
                }
            }
            MachVipMoney = string.IsNullOrWhiteSpace(MachVipMoney) ? "" : MachVipMoney;
            return MachVipMoney;
        }

        /// <summary>
        /// 获取此机器注册会员充值金额(用于统计时计算会员充值金额)
        /// </summary>
        public static string GetMachVipRecharge()
        {
            if (string.IsNullOrWhiteSpace(MachVipRecharge))
            {
                // Reads the MACH_VIP_Charge key; an empty string is returned when no record or a
                // blank value is found.
                t_bi_parameter lParam = paramBusiness.GetParameter(CommBusiness.SID, Constants.MACH_VIP_Charge);
                if (lParam != null)
                {
                    MachVipRecharge = lParam.value;
                }
            }
            MachVipRecharge = string.IsNullOrWhiteSpace(MachVipRecharge) ? "" : MachVipRecharge;
            return MachVipRecharge;
        }
    }
}
