/*
 * Text helpers for printer commands typed in the settings. ToHex turns a command written with
 * 0X/0x prefixes ("0X1B,0X70,0X00") into the bare hex digits ("1B7000") that
 * PrinterCmdUtilsHelper.StrToToHexByte reads.
 */
namespace Models.HelperModel
{
    public static class BaseTextHelper
    {
        public static string ToHex(string sCmd)
        {
            if (string.IsNullOrEmpty(sCmd)) return "";
            return sCmd.Replace("0X", "").Replace("0x", "").Replace(",", "").Replace(" ", "");
        }
    }
}
