/*
 * The IC-card reader's Mifare One card calls (request, anticollision, select, authenticate, read
 * and write a block, reset), declared from the reader's own library mwrf32.dll as ICCardBusiness
 * calls them. The reader and its library are Windows devices; nothing here runs without them.
 */
using System.Runtime.InteropServices;

namespace ComBusinessLayer.ServiceHelper
{
    public static class mifareone
    {
        [DllImport("mwrf32.dll", EntryPoint = "rf_reset")]
        public static extern short rf_reset(int icdev, int msec);

        [DllImport("mwrf32.dll", EntryPoint = "rf_request")]
        public static extern short rf_request(int icdev, int mode, ref ushort tagtype);

        [DllImport("mwrf32.dll", EntryPoint = "rf_anticoll")]
        public static extern short rf_anticoll(int icdev, int bcnt, ref uint snr);

        [DllImport("mwrf32.dll", EntryPoint = "rf_select")]
        public static extern short rf_select(int icdev, uint snr, ref byte size);

        [DllImport("mwrf32.dll", EntryPoint = "rf_authentication")]
        public static extern short rf_authentication(int icdev, int mode, int secnr);

        [DllImport("mwrf32.dll", EntryPoint = "rf_read")]
        public static extern short rf_read(int icdev, int adr, [MarshalAs(UnmanagedType.LPArray)] byte[] data);

        [DllImport("mwrf32.dll", EntryPoint = "rf_write")]
        public static extern short rf_write(int icdev, int adr, [MarshalAs(UnmanagedType.LPArray)] byte[] data);
    }
}
