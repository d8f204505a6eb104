/*
 * Checks dotted IPv4 text against a pattern and probes reachability with a single ICMP echo; the
 * two static methods share no state and can be called in either order.
 */
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;

namespace ComBusinessLayer.BaseBusiness
{
    public class NetService
    {
        /// <summary>
        /// IP地址格式效验
        /// </summary>
        /// <param name="strIP"></param>
        /// <returns></returns>
        public static bool IsValidIP(string strIP)
        {
            string pret = "^(([01]?[0-9]{1,2}|2([0-4][0-9]|5[0-5]))\\.){3}([01]?[0-9]{1,2}|2([0-4][0-9]|5[0-5]))$";
            //检查格式是否正确
            return Regex.IsMatch(strIP, pret);
        }

        /// <summary>
        /// 获取网络状态
        /// </summary>
        /// <param name="strIP"></param>
        /// <returns></returns>
        public static bool TestNetConnectity(string strIP)
        {
            // Null or blank input returns false without sending any ping.
            if (string.IsNullOrWhiteSpace(strIP))
                return false;

            using (Ping objPingSender = new Ping())
            {
                PingOptions objPinOptions = new PingOptions();
                objPinOptions.DontFragment = true;
                string strData = "test"; //测试字符串
                byte[] bytes = System.Text.Encoding.ASCII.GetBytes(strData);//测试数据包
                int intTimeout = 120; //超时时间为
                // Sends one echo with a 4-byte ASCII payload and a 120 ms timeout; any other
                // status, such as TimedOut, yields false.
                return objPingSender.Send(strIP, intTimeout, bytes, objPinOptions).Status == IPStatus.Success;
            }
        }
    }
}
