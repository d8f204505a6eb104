/*
 * The IC-card reader's common calls (open the port, find a card, beep, load and change sector
 * keys, hex conversion, close), declared from the reader's own library mwrf32.dll as ICCardBusiness
 * calls them. The reader and its library are Windows devices; nothing here runs without them.
 */
using System.Runtime.InteropServices;

namespace ComBusinessLayer.ServiceHelper
{
    public static class iccardcommon
    {
        [DllImport("mwrf32.dll", EntryPoint = "rf_init")]
        public static extern int rf_init(short port, int baud);

        [DllImport("mwrf32.dll", EntryPoint = "rf_exit")]
        public static extern short rf_exit(int icdev);

        [DllImport("mwrf32.dll", EntryPoint = "rf_reset")]
        public static extern short rf_reset(int icdev, int msec);

        [DllImport("mwrf32.dll", EntryPoint = "rf_beep")]
        public static extern short rf_beep(int icdev, int msec);

        [DllImport("mwrf32.dll", EntryPoint = "rf_card")]
        public static extern short rf_card(int icdev, int mode, ref uint snr);

        [DllImport("mwrf32.dll", EntryPoint = "rf_load_key")]
        public static extern short rf_load_key(int icdev, int mode, int secnr, [MarshalAs(UnmanagedType.LPArray)] byte[] keybuff);

        [DllImport("mwrf32.dll", EntryPoint = "rf_changeb3")]
        public static extern short rf_changeb3(int icdev, int sector, [MarshalAs(UnmanagedType.LPArray)] byte[] keyA, int B0, int B1, int B2, int B3, int Bk, [MarshalAs(UnmanagedType.LPArray)] byte[] keyB);

        [DllImport("mwrf32.dll", EntryPoint = "a_hex")]
        public static extern short a_hex([MarshalAs(UnmanagedType.LPArray)] byte[] asc, [MarshalAs(UnmanagedType.LPArray)] byte[] hex, int len);
    }
}
