/*
 * The path under which the LAN API serves SignalR (TestHub). Written from its one caller, the
 * MapSignalR line of Startup.
 */
namespace SeviceLayer
{
    public static class RFIdconfig
    {
        public static string AppSignalRHost = "/signalr";
    }
}
