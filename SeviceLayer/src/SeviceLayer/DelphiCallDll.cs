/*
 * Calls into the vendor's native helper library (written in Delphi, shipped beside the program on
 * Windows as DelphiCallDll.dll): the processor and disk serials used for the hardware id, and the
 * weight read from an RM5800 scale. Each returns an ANSI string that the callers copy with
 * Marshal.PtrToStringAnsi.
 */
using System;
using System.Runtime.InteropServices;

namespace SeviceLayer
{
    public static class DelphiCallDll
    {
        [DllImport("DelphiCallDll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr GetCPUID();

        [DllImport("DelphiCallDll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr GetDiskSerialsNo();

        [DllImport("DelphiCallDll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr RM5800GetWeight();
    }
}
