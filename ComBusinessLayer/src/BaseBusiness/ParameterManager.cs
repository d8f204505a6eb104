/*
 * Lazily reads terminal settings through one shared IParamBusiness and keeps each in a public
 * static field, so the store is queried only until the field holds a non-blank value. Each getter
 * looks up its key and falls back to a fixed default when the record is missing or blank. It then
 * writes the result back to its field. The bill number counter alone is read fresh on every call
 * and parsed as an integer.
 */
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;

namespace ComBusinessLayer.BaseBusiness
{
    public class ParameterManager
    {
        /// <summary>
        /// Shared by every getter. Replacing it redirects later lookups, but values already cached
        /// in the fields stay.
        /// </summary>
        public static IParamBusiness paramBusiness = new ParamBusiness();

        public static string MachTerminalSNLeshua = null;
        public static string GetMachTerminalSNLeshua()
        {
            // The cache test is on blank. The default is empty, so while the key is unset every
            // call queries the store again.
            if (string.IsNullOrWhiteSpace(MachTerminalSNLeshua))
            {
                t_bi_parameter obj =  paramBusiness.GetParameter(CommBusiness.SID, Constants.MACH_TERMINAL_SN_LESHUA,"");
                if (obj != null)
                    MachTerminalSNLeshua = obj.value;
            }

            MachTerminalSNLeshua = string.IsNullOrWhiteSpace(MachTerminalSNLeshua) ? "" : MachTerminalSNLeshua;

            return MachTerminalSNLeshua;
        }

        public static string StopWXPayRegFlag = null;
        public static string GetStopWXPayByRegFlag()
        {
            if (string.IsNullOrWhiteSpace(StopWXPayRegFlag))
            {
                // Looked up with site id 0 rather than CommBusiness.SID, so this lookup does not
                // depend on the current SID.
                t_bi_parameter obj = paramBusiness.GetParameter(0, Constants.StopWXPayRegFlag, "");
                if (obj != null)
                    StopWXPayRegFlag = obj.value;
            }

            StopWXPayRegFlag = string.IsNullOrWhiteSpace(StopWXPayRegFlag) ? "0" : StopWXPayRegFlag;

            return StopWXPayRegFlag;
        }

        /// <summary>
        /// 单据流水号
        /// </summary>
        public static int GetBillNoCounter()
        {
            int billNo = 0;
            t_bi_parameter obj = paramBusiness.GetParameterByType(CommBusiness.SID, Constants.BillNoCounter, Constants.SYS_PARAMETER, "");
            if (obj!=null && !string.IsNullOrWhiteSpace(obj.value))
            {
                // int.Parse throws on a value such as "12a" or one beyond int range. A missing or
                // blank value leaves billNo at 0.
                billNo = int.Parse(obj.value);
            }

            return billNo;
        }

        public static string MachVipMoney = null;
        /// <summary>
        /// 设备会员余额限制
        /// </summary>
        public static string GetMachVipMoney()
        {
            if (string.IsNullOrWhiteSpace(MachVipMoney))
            {
                t_bi_parameter obj = paramBusiness.GetParameter(CommBusiness.SID, Constants.MACH_VIP_Money, "");
                if (obj != null)
                    MachVipMoney = obj.value;
            }

            // The default is empty, so while the key is unset the blank check above stays true and
            // every call queries the store again.
            MachVipMoney = string.IsNullOrWhiteSpace(MachVipMoney) ? "" : MachVipMoney;

            return MachVipMoney;
        }

        public static string MachVipRecharge = null;
        /// <summary>
        /// 设备会员充值限制
        /// </summary>
        public static string GetMachVipRecharge()
        {
            if (string.IsNullOrWhiteSpace(MachVipRecharge))
            {
                t_bi_parameter obj = paramBusiness.GetParameter(CommBusiness.SID, Constants.MACH_VIP_Charge, "");
                if (obj != null)
                    MachVipRecharge = obj.value;
            }

            MachVipRecharge = string.IsNullOrWhiteSpace(MachVipRecharge) ? "" : MachVipRecharge;

            return MachVipRecharge;
        }

        public static string MachAddmoneyFlag = null;
        /// <summary>
        /// 设备免密支付开关
        /// </summary>
        public static string GetMachAddmoneyFlag()
        {
            if (string.IsNullOrWhiteSpace(MachAddmoneyFlag))
            {
                t_bi_parameter obj = paramBusiness.GetParameter(CommBusiness.SID, Constants.MACH_AddMoneyFlag, "");
                if (obj != null)
                    MachAddmoneyFlag = obj.value;
            }

            // Defaulting to "0" makes the field non-blank, so a missing key is not looked up again
            // on later calls.
            MachAddmoneyFlag = string.IsNullOrWhiteSpace(MachAddmoneyFlag) ? "0" : MachAddmoneyFlag;

            return MachAddmoneyFlag;
        }

        public static string AutoSyncServerTime = null;
        public static string GetAutoSyncServerTime()
        {
            if (string.IsNullOrWhiteSpace(AutoSyncServerTime))
            {
                t_bi_parameter obj = paramBusiness.GetParameter(CommBusiness.SID, "AutoSyncServerTime", "");
                if (obj != null)
                    AutoSyncServerTime = obj.value;
            }

            // An unset key yields "1". Like the other non-blank defaults, it is then cached for
            // the rest of the run.
            AutoSyncServerTime = string.IsNullOrWhiteSpace(AutoSyncServerTime) ? "1" : AutoSyncServerTime;

            return AutoSyncServerTime;
        }
    }
}
