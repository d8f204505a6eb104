/*
 * String codes that CommBusiness compares and looks up under names no file declares: the keys of the
 * cloud server's registration reply (SetRegistByInfo), the yes/no flag values of the parameters
 * ("1"/"0", as ParameterManager defaults them), the bill number mode of SyetemParamDto.SaleBillNoCase
 * ("1" = the register makes the number, as the settings screen lists it), the sync marker of a
 * pay plug-in name and the default return-dish print flag. Keys with nothing to tell their value
 * are their own names.
 */
namespace ComBusinessLayer.BaseBusiness
{
    public static class EumCloudServerResponse
    {
        public const string PayPlugIns = "PayPlugIns";
        public const string PayPlugIn_Tasksskills = "PayPlugIn_Tasksskills";
        public const string PayPlugIn_Signature = "PayPlugIn_Signature";
        public const string PayPlugIn_Setup = "PayPlugIn_Setup";
        public const string LePosPayURL1 = "LePosPayURL1";
        public const string LePosPayURL2 = "LePosPayURL2";
        public const string LePosPayURL3 = "LePosPayURL3";
        public const string PreventComgetdata = "PreventComgetdata";
        public const string StopWXPayReg = "StopWXPayReg";
        public const string UseHookExByReg = "UseHookExByReg";
    }

    public static class EumPayPlugInFlag
    {
        public const string tongbu = "tongbu";
    }

    public static class EumTrueOrFalse
    {
        public const string True = "1";
        public const string False = "0";
    }

    public static class EumSaleBillNoCase
    {
        public const string GenerateFinish = "1";
    }

    public static class ReturnDishPrintType
    {
        public const string PartReturnDishPrint = "1";
    }

    // The appSettings key ProductBusiness reads for the product types to show (its own name).
    public static class SystemParamConstants
    {
        public const string SHOW_TYPE = "SHOW_TYPE";
    }

    // The column values and table name MemberBusinss queries by: a valid row's status (1, as the
    // SQL beside it writes vt.status = 1), a type in use (t_vip_type.stopflag: 0 in use, 1 stopped)
    // and the member table.
    public static class BasicTableColum
    {
        public const int StatusInit = 1;
        public const int StopFlagNotStop = 0;
        public const string Table_VIP_INFO = "t_vip_info";
    }
}
