/*
 * Identifiers of the machine the till runs on: the processor id and the first disk's serial (from
 * WMI, Windows only), the MAC address of the first working network card and the local IPv4
 * address. An id that cannot be read gives "unknow".
 */
using System;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace SeviceLayer.ServiceHelper
{
    public static class HWUtil
    {
        public static string GetCpuID()
        {
            return Wmi("Win32_Processor", "ProcessorId");
        }

        public static string GetDiskID()
        {
            return Wmi("Win32_DiskDrive", "SerialNumber");
        }

        public static string GetMacAddress()
        {
            var nic = Working().FirstOrDefault(n => n.GetPhysicalAddress().GetAddressBytes().Length > 0);
            return nic == null ? "unknow" : string.Join(":", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
        }

        public static string GetIPAddress()
        {
            var address = Working().SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Select(a => a.Address).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            return address == null ? "unknow" : address.ToString();
        }

        private static NetworkInterface[] Working()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .ToArray();
        }

        private static string Wmi(string wmiClass, string property)
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT " + property + " FROM " + wmiClass))
                {
                    foreach (ManagementObject item in searcher.Get())
                    {
                        var value = item[property]?.ToString().Trim();
                        if (!string.IsNullOrEmpty(value))
                        {
                            return value;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("读取" + wmiClass + "." + property + "失败：" + ex.Message);
            }
            return "unknow";
        }
    }
}
