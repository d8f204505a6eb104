/*
 * Reads named settings through a shared IParamBusiness and caches most of them in public static
 * string fields, so later calls skip the lookup. Each cached getter queries only while its field
 * is null or whitespace, then replaces a blank result with a default. The bill number counter is
 * read fresh on every call and parsed as an integer.
 */
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using SeviceLayer;

namespace ComBusinessLayer.BaseBusiness
{
    public class ParameterManager
    {
        public static string MachTerminalSNLeshua = null;
        public static string GetMachTerminalSNLeshua() 
        {
            // A missing parameter leaves the field as "", which still counts as blank, so the
            // lookup repeats on each call until a value exists.
            if (string.IsNullOrWhiteSpace(MachTerminalSNLeshua))
            {
                t_bi_parameter t_Bi_Category = paramBusiness.GetParameter(CommBusiness.SID, Constants.MACH_TERMINAL_SN_LESHUA, "");
                if (t_Bi_Category != null)
                {
                    MachTerminalSNLeshua = t_Bi_Category.value;

                }
            }
            MachTerminalSNLeshua = string.IsNullOrWhiteSpace(MachTerminalSNLeshua) ? "" : MachTerminalSNLeshua;
            return MachTerminalSNLeshua;
        }

        public static string StopWXPayRegFlag = null;
        public static string GetStopWXPayByRegFlag()
        {
            if (string.IsNullOrWhiteSpace(StopWXPayRegFlag))
            {
                // Unlike the other getters, this passes 0 instead of CommBusiness.SID as the first
                // argument.
                t_bi_parameter parameter = paramBusiness.GetParameter(0, Constants.StopWXPayRegFlag, "");
                if (parameter != null)
                {
                    StopWXPayRegFlag = parameter.value;
                }
            }
            // Defaulting to "false" fills the cache, so a missing flag is not queried again.
            StopWXPayRegFlag = string.IsNullOrWhiteSpace(StopWXPayRegFlag) ? "false" : StopWXPayRegFlag;
            return StopWXPayRegFlag;
        }

        /// <summary>
        /// Static initializers run before any static method is called, so this is set before the
        /// getters use it.
        /// </summary>
        public static IParamBusiness paramBusiness = new ParamBusiness();
        public static int GetBillNoCounter()
        {
            int billCode = 0;
            t_bi_parameter param = paramBusiness.GetParameter(CommBusiness.SID, Constants.BillNoCounter, "");
            if (param != null && !string.IsNullOrWhiteSpace(param.value))
            {
                // A non-numeric value makes int.Parse throw FormatException; a null or blank value
                // gives 0.
                billCode = int.Parse(param.value);
            }
            return billCode;
        }

        public static string MachVipMoney = null;
        public static string GetMachVipMoney() {
            if (string.IsNullOrWhiteSpace(MachVipMoney))
            {
                t_bi_parameter t_Bi_Category = paramBusiness.GetParameter(CommBusiness.SID, Constants.MACH_VIP_Money, "");
                if (t_Bi_Category != null)
                {
                    MachVipMoney = t_Bi_Category.value;

                }
            }
            // Same rule as the terminal getter: a blank value becomes "" and is looked up again
            // next call.
            MachVipMoney = string.IsNullOrWhiteSpace(MachVipMoney) ? "" : MachVipMoney;
            return MachVipMoney;
        }
        public static string MachVipRecharge = null;
        public static string GetMachVipRecharge()
        {
            if (string.IsNullOrWhiteSpace(MachVipRecharge))
            {
                t_bi_parameter t_Bi_Category = paramBusiness.GetParameter(CommBusiness.SID, Constants.MACH_VIP_Charge, "");
                if (t_Bi_Category != null)
                {
                    MachVipRecharge = t_Bi_Category.value;

                }
            }
            MachVipRecharge = string.IsNullOrWhiteSpace(MachVipRecharge) ? "" : MachVipRecharge;
            return MachVipRecharge;
        }


    }
}
