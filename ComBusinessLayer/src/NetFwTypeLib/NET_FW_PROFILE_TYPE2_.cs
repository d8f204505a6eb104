/*
 * Lists the firewall profile types used as the FirewallEnabled key.
 */
using System.Runtime.InteropServices;
namespace NetFwTypeLib
{
    [TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_PROFILE_TYPE2_")]
    public enum NET_FW_PROFILE_TYPE2_
    {
        NET_FW_PROFILE2_DOMAIN = 1,
        NET_FW_PROFILE2_PRIVATE = 2,
        NET_FW_PROFILE2_PUBLIC = 4,
        /// <summary>
        /// Equals int.MaxValue, with every lower bit set, so it covers the single-bit profiles 1, 2
        /// and 4.
        /// </summary>
        NET_FW_PROFILE2_ALL = 2147483647
    }
}
