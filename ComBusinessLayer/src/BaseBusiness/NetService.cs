/*
 * Checks IPv4 address text and tests whether a host answers a single ICMP echo request.
 */
using System.Net.NetworkInformation;
using System.Text;
using System.Text.RegularExpressions;

namespace ComBusinessLayer.BaseBusiness
{
    public class NetService
    {
        public static bool IsValidIP(string strIP)
        {
            return Regex.IsMatch(strIP, "^(1\\d\\d|2[0-4]\\d|25[0-5]|[1-9]\\d|[1-9])\\.(1\\d\\d|2[0-4]\\d|25[0-5]|[1-9]\\d|\\d)\\.(1\\d\\d|2[0-4]\\d|25[0-5]|[1-9]\\d|\\d)\\.(1\\d\\d|2[0-4]\\d|25[0-5]|[1-9]\\d|\\d)$");
        }

        /// <summary> TestNetConnectity<br />
        /// 检查对方网络是否正常
        /// </summary>
        public static bool TestNetConnectity(string strIP)
        {
            if (string.IsNullOrWhiteSpace(strIP))
            {
                return false;
            }
            //检查网络  
            var ping = new Ping();

            // DontFragment asks that the 32-byte payload not be split in transit; the TTL keeps
            // its default value.
            var options = new PingOptions();

            //使用默认TTL值128
            //TTL有一定的时间限制，也就是说可能某一个数据包还在网络上传输，可能TTL到期，
            //路由器会自动丢弃该数据包，其默认时间为128，
            //也就是说一个数据包在通过128台路由器后会被丢弃，并回复一个TTL信息，提示对方超时。
            options.DontFragment = true;

            //真正内容缓冲区
            //设置包的内容为abababab..ab（32个）
            const string data = "abababababababababababababababab";
            var buffer = Encoding.ASCII.GetBytes(data);

            //设置发送超时时长
            const int timeout = 120;

            //使用Send方法时，任何超时为-1时使用此Send方法向远程主机发送Internet控制消息的协议(ICMP)回应报文，并接收相应的ICMP回应答复报文。
            PingReply reply;
            try
            {
                reply = ping.Send(strIP, timeout, buffer, options);
            }
            finally
            {
                ping.Dispose();
            }

            // Only a Success reply counts as reachable. A timeout after 120 ms or any other status
            // gives false, and exceptions thrown by Send are not caught here.
            return (reply.Status == IPStatus.Success);
        }
    }
}
