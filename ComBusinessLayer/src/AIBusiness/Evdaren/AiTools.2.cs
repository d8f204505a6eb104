/*
 * Picks a random TCP port that the helper process can listen on.
 */
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;

namespace ComBusinessLayer.AIBusiness.Evdaren
{
    using System;
    using System.Speech.Synthesis;

    public class AiTools
    {
        public static int GetRandomPort()
        {
            var random = new Random();
            // Next's upper bound is exclusive, giving ports 10000 to 44999; a new port is drawn
            // while any active local TCP listener already uses it.
            var port = random.Next(10000, 45000);
            while (System.Net.NetworkInformation.IPGlobalProperties
                      .GetIPGlobalProperties().GetActiveTcpListeners().Any(p => p.Port == port))
            {
                port = random.Next(10000, 45000);
            }

            return port;
        }
    }
}
