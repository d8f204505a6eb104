using Models.ClientModels;

namespace ComBusinessLayer.IWebApiBusiness
{
   public interface ILoginBusiness
    {
        string LoginSystem(string account, string user, string pwd, string sid="");


        /// <summary>
        /// 手机登陆系统
        /// </summary>
        /// <param name="mobile">手机号</param>
        /// <param name="pwd">密码</param>
        /// <param name="sid">门店ID</param>
        string MobileLoginSystem(string mobile, string pwd, string userid, string sid = "");

        /// <summary>
        /// 手机获取门店列表
        /// </summary>
        /// <param name="mobile">手机号</param>
        BusunessResult GetMerchantList(string mobile, string pwd, string code, string account, int type);



        /// <summary>
        /// 获取验证码
        /// </summary>
        /// <param name="smstype"> 短信类型：6：找回密码；99：设置密码</param>
        BusunessResult GetCode(string phone, int smstype=6);

        BusunessResult AuthMsmCode(string mobile, string code, string newpwd);
        BusunessResult UpdateUserPwd(string userid, string pwd, string newpwd, string newpwd2);
    }
}
