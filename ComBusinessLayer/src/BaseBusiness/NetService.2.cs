/*
 * Validates dotted IPv4 text with a regular expression and checks whether a host answers one ICMP
 * ping.
 */
using System.Net.NetworkInformation;
using System.Text;
using System.Text.RegularExpressions;

namespace ComBusinessLayer.BaseBusiness
{
    public class  NetService
    {
        public static bool IsValidIP(string strIP)
        {
            return Regex.IsMatch(strIP, "^((25[0-5]|2[0-4]\\d|[01]?\\d\\d?)\\.){3}(25[0-5]|2[0-4]\\d|[01]?\\d\\d?)$");
        }

        public static bool TestNetConnectity(string strIP)
        {
            if (string.IsNullOrWhiteSpace(strIP))
                return false;
            using (var pingSender = new Ping())
            {
                var options = new PingOptions();
                // Use the default Ttl value which is 128,
                // but change the fragmentation behavior.
                options.DontFragment = true;

                const string data = "aaaaaaaaaaaaaaaa";
                var buffer = Encoding.ASCII.GetBytes(data);
                // The timeout is in milliseconds, so a reply slower than 120 ms counts as unreachable.
                const int timeout = 120;
                var reply = pingSender.Send(strIP, timeout, buffer, options);
                // Only a Success status counts; timeouts and unreachable statuses return false.
                return (reply != null) && (reply.Status == IPStatus.Success);
            }
        }
    }
}
