/*
 * Codes and texts of the member-card issue dialog (MemberIssueViewModel), written from that caller:
 * the sex, birthday-calendar and former-member lists carry the codes the member-edit screen beside it
 * stores (sex 男/女, birthdaytype 0 solar / 1 lunar, overflag 0/1), and the messages match the
 * dialog's checks (card number up to 20 characters, name up to 20, mobile up to 15, memo up to 50).
 */
namespace DravaTro.ViewModelHelper
{
    public static class ConstantManager
    {
        public static string MemberIssueDialogTitle = "会员发卡";
        public static string MemberIssueDialogSelectType = "请选择会员类型";
        public static string MemberIssueDialogEnterVipNolIngore = "请输入会员卡号";
        public static string VipNoLengthTip = "会员卡号不能超过20位";
        public static string MemberIssueDialogEnterCorrectName = "会员姓名不能超过20个字";
        public static string MemberIssueDialogEnterMobile = "手机号码不能为空";
        public static string MemberIssueDialogEnterCorrectMobile = "请输入正确的手机号码(不超过15位)";
        public static string MemberIssueDialogMemoTip = "备注不能超过50个字";

        public static string RegexMobile = @"^1\d{10}$";

        public static string VipSex_Male = "男";
        public static string VipSex_Male_Display = "男";
        public static string VipSex_Female = "女";
        public static string VipSex_Female_Display = "女";

        public static int Calendar_Solar = 0;
        public static string Calendar_Solar_Display = "阳历";
        public static int Calendar_Lunar = 1;
        public static string Calendar_Lunar_Display = "农历";

        public static int OverFlag_Not = 0;
        public static string OverFlag_Not_Display = "非原会员";
        public static int OverFlag_Yes = 1;
        public static string OverFlag_Yes_Display = "原会员";
    }
}
