/*
 * Codes of the shop parameters (t_bi_parameter.code) that the host-machine setting window
 * (LocalHostSettingView) stores: the chosen host machine's code under SevrIP and its local address
 * under SevrPort. Written from that caller; the codes are the names it uses.
 */
namespace ComBusinessLayer.BaseBusiness
{
    public static class ParamCodes
    {
        public static string SevrIP = "SevrIP";
        public static string SevrPort = "SevrPort";
    }
}
