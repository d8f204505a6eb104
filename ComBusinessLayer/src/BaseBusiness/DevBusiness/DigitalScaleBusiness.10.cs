/*
 * Declares the native entry points that this partial scale class uses to reach the weighing,
 * zero/tare, text printing and drawer functions in several native libraries. It also adds small
 * managed wrappers that turn native string pointers, raw buffers and int/long mismatches into
 * ordinary .NET values. The instance part keeps the scale parameter object given to the
 * constructor and uses its ElecName to choose a one-character read command. getGlobalCurrWeight
 * writes that command to an open port and then returns the weight field as it already stands, so
 * the value returned never comes from the reply to the command just sent.
 */
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using Models.SetModels;
using SeviceLayer.ServiceHelper.DingJianOS2New;
using System;
using System.IO.Ports;
using System.Runtime.InteropServices;

using System.Management;
using System.Net.NetworkInformation;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    public partial class DigitalScaleBusiness : IDigitalScaleBusiness
    {
        private SensorInfo liveSensor;
        private IS1Info liveIS1;
        /// <summary>
        /// Static, so one handler can be shared by every instance; a delegate passed to native code
        /// through OPO_SetModuleCallBack must stay referenced from managed code for as long as the
        /// library may call it, or the garbage collector may reclaim it.
        /// </summary>
        public static DigitalScaleBusiness.OnCallBack OnOPOModule;
        /// <summary>
        /// Signature that native code calls back with a message id; no UnmanagedFunctionPointer
        /// attribute is applied, so the platform default calling convention is used.
        /// </summary>
        public delegate void OnCallBack(int msgId);
        #region 计重
        /// <summary>
        /// The pcbox functions report status as an int whose meaning the native library defines;
        /// tare, zero and reset return nothing, so their failure cannot be seen from managed code.
        /// </summary>
        [DllImport("pcboxdllv1.dll", EntryPoint = "pcbox_InitAndOpenComm")]
        public extern static int pcbox_InitAndOpenComm(int comn);

        [DllImport("pcboxdllv1.dll", EntryPoint = "pcbox_OpenComm")]
        public extern static int pcbox_OpenComm(int comn, int AbaundRate);

        [DllImport("pcboxdllv1.dll", EntryPoint = "pcbox_CloseComm")]
        public extern static int pcbox_CloseComm();

        [DllImport("pcboxdllv1.dll", EntryPoint = "pcbox_tare")]
        public extern static void pcbox_tare();

        [DllImport("pcboxdllv1.dll", EntryPoint = "pcbox_zero")]
        public extern static void pcbox_zero();

        [DllImport("pcboxdllv1.dll", EntryPoint = "pcbox_reset")]
        public extern static void pcbox_reset();

        /// <summary>
        /// All five values are passed by reference so one native call fills net weight, tare weight
        /// and the three state flags; the caller must supply a variable for each.
        /// </summary>
        [DllImport("pcboxdllv1.dll", EntryPoint = "pcbox_GetWeight")]
        public extern static int pcbox_GetWeight(ref int NetWeight, ref int TareWeight, ref int IsStable, ref int AtZero, ref int AtTare);

        /// <summary>
        /// The PS1XC group further down binds the same entry point names in a different library, so
        /// which device is driven depends only on the DLL named in each attribute.
        /// </summary>
        [DllImport("PS1DLL.dll", EntryPoint = "CreateComm")]
        public static extern void createPS1Comm();

        [DllImport("PS1DLL.dll", EntryPoint = "closeport")]
        public static extern void closePS1Port();

        [DllImport("PS1DLL.dll", EntryPoint = "destoryComm")]
        public static extern void destoryPS1Comm();

        /// <summary>
        /// Kept private because it returns a raw pointer to an ANSI string; callers use the wrapper
        /// below, which copies it into a managed string.
        /// </summary>
        [DllImport("PS1DLL.dll", EntryPoint = "GetWeight")]
        private static extern IntPtr getPS1WeightPtr();
        public static string getPS1Weight()
        {
            // PtrToStringAnsi copies bytes up to the first zero byte and returns null for a zero
            // pointer; the native memory behind the pointer is not released here.
            return Marshal.PtrToStringAnsi(getPS1WeightPtr());
        }

        [DllImport("PS1DLL.dll", EntryPoint = "GetAllValue")]
        private static extern IntPtr GetAllValuePtr();
        public static string GetAllValue()
        {
            // Same conversion as getPS1Weight, applied to the full value text.
            return Marshal.PtrToStringAnsi(GetAllValuePtr());
        }

        [DllImport("PS1DLL.dll", EntryPoint = "openport")]
        public static extern bool openPS1Port(string iCom, int iBaud);

        [DllImport("PS1XCDLL.dll", EntryPoint = "CreateComm")]
        public static extern void createPS1XCComm();

        [DllImport("PS1XCDLL.dll", EntryPoint = "closeport")]
        public static extern void closePS1XCPort();

        [DllImport("PS1XCDLL.dll", EntryPoint = "destoryComm")]
        public static extern void destoryPS1XCComm();

        [DllImport("PS1XCDLL.dll", EntryPoint = "GetWeight")]
        private static extern IntPtr getPS1XCWeightPtr();
        /// <summary>
        /// Same pattern as getPS1Weight, but for the PS1XC library.
        /// </summary>
        public static string getPS1XCWeight()
        {
            return Marshal.PtrToStringAnsi(getPS1XCWeightPtr());
        }

        /// <summary>
        /// Unlike the PS1 GetAllValue, this returns the raw pointer, so the caller has to convert
        /// it, for example with Marshal.PtrToStringAnsi.
        /// </summary>
        [DllImport("PS1XCDLL.dll", EntryPoint = "GetAllValue")]
        public static extern IntPtr GetAllXCValue();

        /// <summary>
        /// The port name is marshaled as an ANSI string by default, and the bool result as a
        /// four-byte Win32 BOOL.
        /// </summary>
        [DllImport("PS1XCDLL.dll", EntryPoint = "openport")]
        public static extern bool openPS1XCPort(string iCom, int iBaud);




        /// <summary>
        /// The unprefixed functions and the EB_ functions below are separate exports of the same
        /// library.
        /// </summary>
        [DllImport("ZQEBSDK.dll", EntryPoint = "Connect")]//CallingConvention中取值 StdCall
        public static extern bool Connect_pc(string strPort, int nBaudrate);



        [DllImport("ZQEBSDK.dll", EntryPoint = "Disconnect")]
        public static extern bool Disconnect_pc();

        [DllImport("ZQEBSDK.dll", EntryPoint = "SetNetWeight")]
        public static extern bool SetNetWeight();

        [DllImport("ZQEBSDK.dll", EntryPoint = "SetZero")]
        public static extern bool SetZero();

        /// <summary>
        /// A byte array is blittable, so it is pinned during the call and the native code writes
        /// straight into it; the caller must size it for the longest text the library returns.
        /// </summary>
        [DllImport("ZQEBSDK.dll", EntryPoint = "GetWeight")]
        public static extern int ZQGetWeight(bool bIsAuto, byte[] pstrWeight);//括号中的大括号里包含方法中的参数返回值等

        //=====================================

        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_Connect")]
        public static extern bool EB_Connect(string strPort, int nBaudrate);



        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_Disconnect")]
        public static extern bool EB_Disconnect();

        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_SetNetWeight")]
        public static extern bool ZhiQiSetNetWeight();

        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_SetZero")]
        public static extern bool ZhiQiSetZero();

        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_GetWeight")]
        public static extern int EB_GetWeight(bool bIsAuto, byte[] pstrWeight);

        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_GetWeight")]
        public static extern int ZhiQiGetWeightOne(byte[] pstrWeight, byte[] pstrTare);



        //=====验钞机=============================================

        [DllImport("pos_ad_dll.dll", EntryPoint = "OpenADCom", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool OpenADCom(int port, int iBaud);

        [DllImport("pos_ad_dll.dll", EntryPoint = "CloseADCom", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CloseADCom();

        /// <summary>
        /// Private because the native call writes into caller-supplied memory; read_standard below
        /// allocates that memory and frees it.
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "read_standard", CallingConvention = CallingConvention.Cdecl)]
        private extern static int read_standard_raw(IntPtr buf);
        /// <summary>
        /// Wraps read_standard_raw: it passes a 64-byte unmanaged buffer, copies whatever the
        /// native code wrote into buf and returns the native status unchanged.
        /// </summary>
        public static int read_standard(ref string buf)
        {
            // AllocHGlobal does not clear the block, so it starts with arbitrary bytes.
            IntPtr raw = Marshal.AllocHGlobal(64);
            try
            {
                // Zero-filling first puts a terminator after short results: if the native code
                // writes the six bytes "12.345", the next byte is already zero and buf becomes
                // exactly "12.345"; if nothing is written, buf becomes an empty string.
                Marshal.Copy(new byte[64], 0, raw, 64);
                int ret = read_standard_raw(raw);
                // Read before the finally block runs, because after FreeHGlobal the pointer no
                // longer refers to valid memory.
                buf = Marshal.PtrToStringAnsi(raw);
                return ret;
            }
            finally
            {
                // Runs even when the native call throws, so the 64-byte block is released on every
                // path.
                Marshal.FreeHGlobal(raw);
            }
        }

        //====衡立=====

        [DllImport("lf_pos_dll.dll", EntryPoint = "send_zero", CallingConvention = CallingConvention.StdCall)]
        public static extern int LFsend_zero();

        /// <summary>
        /// StdCall is stated explicitly, unlike the Cdecl pos_ad_dll exports; on 32-bit builds a
        /// mismatched convention leaves the stack unbalanced after the call.
        /// </summary>
        [DllImport("lf_pos_dll.dll", EntryPoint = "clear_tare", CallingConvention = CallingConvention.StdCall)]
        public static extern int LFclear_tare(byte[] buf);

        [DllImport("lf_pos_dll.dll", EntryPoint = "read_standard", CallingConvention = CallingConvention.StdCall)]
        public static extern int LFread_standard(byte[] buf);

        //=======电子秤==================================================
        [DllImport("ElectronBalance.dll", EntryPoint = "OpenDevice")]
        private static extern bool OpenDeviceNative(int APort, int ABaudRate);
        /// <summary>
        /// Narrows both long arguments to int with a cast; in the default unchecked context a value
        /// outside the int range wraps instead of throwing, so 4294967297 becomes 1.
        /// </summary>
        public static bool OpenDevice(long APort, long ABaudRate)
        {
            return OpenDeviceNative((int)APort, (int)ABaudRate);
        }
        [DllImport("ElectronBalance.dll", EntryPoint = "CloseDevice")]
        public static extern bool CloseDevice();
        [DllImport("ElectronBalance.dll", EntryPoint = "InitImplement")]
        private static extern int InitImplementNative();
        /// <summary>
        /// The native int status is widened to long, so every value is kept exactly.
        /// </summary>
        public static long InitImplement()
        {
            return InitImplementNative();
        }
        [DllImport("ElectronBalance.dll", EntryPoint = "ForceInitImplement")]
        private static extern int ForceInitImplementNative();
        public static long ForceInitImplement()
        {
            return ForceInitImplementNative();
        }
        [DllImport("ElectronBalance.dll", EntryPoint = "ReadWeight")]
        private static extern int ReadWeightNative(ref double Weight, ref int ALight);
        /// <summary>
        /// The native light parameter is a 32-bit int while the public signature uses long, so
        /// ALight is copied into an int for the call and back afterwards; Weight is a double on
        /// both sides and goes straight through.
        /// </summary>
        public static long ReadWeight(ref double Weight, ref long ALight)
        {
            int light = (int)ALight;
            int ret = ReadWeightNative(ref Weight, ref light);
            // Widening back loses nothing, so whatever the native code stored reaches the caller;
            // an incoming ALight above the int range has already wrapped at the cast above.
            ALight = light;
            return ret;
        }



        //=====10.14增加爱词思称重、爱词思I SMART===========
        [DllImport("pos_ad_dll.dll", EntryPoint = "OpenADCom_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern bool OpenACSSCom(uint port, uint baud);

        /// <summary>
        /// These _stdcall exports are separate from the Cdecl OpenADCom and CloseADCom bound
        /// elsewhere in this class, so each group must be declared with its own convention.
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "CloseADCom_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern void CloseACSSCom();

        [DllImport("pos_ad_dll.dll", EntryPoint = "read_standard_stdcall", CallingConvention = CallingConvention.StdCall)]
        public extern static int ReadACSSWeight(byte[] buf);

        [DllImport("pos_ad_dll.dll", EntryPoint = "set_tare_bykey_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int DecTareACSSWeight(byte[] buf);

        [DllImport("pos_ad_dll.dll", EntryPoint = "send_zero_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int ZeroACSSWeight();

        /// <summary>
        /// The text is marshaled as an ANSI string by default, and FontSize is passed as given.
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "PrintText_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int SendACSText(string str, int FontSize);
        [DllImport("pos_ad_dll.dll", EntryPoint = "BeginPrint_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintACSText(int printerType);//0：58打印机，1：80打印机
        [DllImport("pos_ad_dll.dll", EntryPoint = "OpenCashDrawerEx_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int ACSOpenDrawer();

        /// <summary>
        /// 爱词思SmartEvo电子秤称重 ReadISmartEvoWeight
        /// </summary>
        [DllImport("pos_ad_dll_tld.dll", EntryPoint = "read_standard_stdcall", CallingConvention = CallingConvention.StdCall)]
        public extern static int ReadISmartEvoWeight(byte[] buf);

        /// <summary>
        /// The entry names repeat those of pos_ad_dll, but binding them to pos_ad_dll_tld.dll sends
        /// these calls to that library.
        /// </summary>
        [DllImport("pos_ad_dll_tld.dll", EntryPoint = "read_baseinfo_stdcall", CallingConvention = CallingConvention.StdCall)]
        public extern static int ReadISmartEvoBaseWeight(byte[] buf);

        [DllImport("pos_ad_dll_tld.dll", EntryPoint = "set_tare_bykey_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int DecTareISmartEvoWeight(byte[] buf);

        [DllImport("pos_ad_dll_tld.dll", EntryPoint = "send_zero_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern bool ZeroISmartEvoWeight();

        [DllImport("pos_ad_dll_tld.dll", EntryPoint = "PrintText_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int SendISmartEvoText(string str, int FontSize);
        [DllImport("pos_ad_dll_tld.dll", EntryPoint = "BeginPrint_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintISmartEvoText(int printerType);//0：58打印机，1：80打印机
        [DllImport("pos_ad_dll_tld.dll", EntryPoint = "OpenCashDrawerEx_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int ISmartEvoOpenDrawer();

        //=================
        /// <summary>
        /// 爱词思A-C  S373 电子秤打印
        /// </summary>
        /// <param name="port"></param>
        /// <param name="baud"></param>
        /// <returns></returns>
        [DllImport("pos_ad_dll.dll", EntryPoint = "OpenADCom", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool OpenACS373Com(uint port, uint baud);

        /// <summary>
        /// Binds the same Cdecl CloseADCom export as CloseADCom above, but under another managed
        /// name that ignores its result.
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "CloseADCom", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CloseACS373Com();

        [DllImport("pos_ad_dll.dll", EntryPoint = "send_zero", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ZeroACS373();

        /// <summary>
        /// Takes the text as bytes, so the caller chooses the encoding, unlike the string-based
        /// PrintText_stdcall bindings.
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "PrintText", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SendACS373(byte[] str, int FontSize);


        [DllImport("pos_ad_dll.dll", EntryPoint = "BeginPrint", CallingConvention = CallingConvention.Cdecl)]
        public static extern int PrintACS373(int printerType);//0：58打印机，1：80打印机

        /// <summary>
        /// The only read binding here that passes an explicit size next to the buffer.
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "read_standard", CallingConvention = CallingConvention.Cdecl)]
        public extern static int ReadACS373Weight(byte[] buf, int size);

        // OPO光学定位电子秤
        [DllImport("ScalesSDK.dll", EntryPoint = "OPO_SetModuleCallBack")]
        public static extern int OPO_SetModuleCallBack(DigitalScaleBusiness.OnCallBack OnOPOMoudle);


        [DllImport("ScalesSDK.dll", EntryPoint = "OPO_SetAutoMode")]
        public static extern int OPO_SetAutoMode();

        [DllImport("ScalesSDK.dll", EntryPoint = "OPO_Open")]
        public static extern int OPO_Open(string sConnect);
        [DllImport("ScalesSDK.dll", EntryPoint = "OPO_Close")]
        public static extern int OPO_Close();
        /// <summary>
        /// A StringBuilder is marshaled as a writable ANSI buffer sized by its Capacity, so it must
        /// be created with enough capacity for the result text.
        /// </summary>
        [DllImport("ScalesSDK.dll", EntryPoint = "OPO_GetResult")]
        public static extern int OPO_GetResult(System.Text.StringBuilder sWeight);

        /// <summary>
        /// The same buffer-capacity rule as OPO_GetResult applies.
        /// </summary>
        [DllImport("ScalesSDK.dll", EntryPoint = "OPO_AngleGetResult")]
        public static extern int OPO_AngleGetResult(System.Text.StringBuilder sWeight);

        [DllImport("ScalesSDK.dll", EntryPoint = "OPO_SendFre")]
        public static extern int OPO_SendFre(int Value);

        [DllImport("ScalesSDK.dll", EntryPoint = "OPO_Zero")]
        public static extern int OPO_Zero();

        [DllImport("ScalesSDK.dll", EntryPoint = "OPO_Tare")]/// 按键去皮函数
        public static extern int OPO_Tare();


        [DllImport("ScalesSDK.dll", EntryPoint = "OPO_PreTare")]
        public static extern int OPO_PreTare(int Value);


        [DllImport("ScalesSDK.dll", EntryPoint = "OPO_SetUnit")]
        public static extern int OPO_SetUnit(int Value);


        [DllImport("ScalesSDK.dll", EntryPoint = "OPO_PowOnZero")]
        public static extern int OPO_PowOnZero();
        #endregion

        private string order = "";
        private string order2 = "";
        private string[] HIDListArry = new string[16]
     {
      "V7 Transparent Mode",
      "Mini0803",
      "Mini0303",
      "shuidiancheng00-6513",
      "Dual Channel RFID Tag",
      "CP2102N USB to UART Bridge Controller",
      "Mini0303",
      "Mini0803",
      "Dual Channel RFID Tag",
      "USB Audio Device",
      "Mini0303",
      "Mini0803",
      "USB CF card reader",
      "OPO-V7 HID Transparent Mode",
      "USB Composite Device",
      "USB2.0 HD UVC WebCam"
     };

        /// <summary>
        /// Keeps the given parameter object, whose ElecName drives getGlobalCurrWeight and
        /// InitElecDev; the field initializers for order, order2 and HIDListArry still run before
        /// this body.
        /// </summary>
        public DigitalScaleBusiness(DigitalScaleParamDto TmpElecParam)
        {
            cGVia1KweLv = TmpElecParam;

        }

        /// <summary>
        /// Leaves cGVia1KweLv unassigned, so it must be set before getGlobalCurrWeight or
        /// InitElecDev is called.
        /// </summary>
        public DigitalScaleBusiness()
        {
            order = "";
            order2 = "";
            HIDListArry = new string[16]
            {
      "V7 Transparent Mode",
      "Mini0803",
      "Mini0303",
      "shuidiancheng00-6513",
      "Dual Channel RFID Tag",
      "CP2102N USB to UART Bridge Controller",
      "Mini0303",
      "Mini0803",
      "Dual Channel RFID Tag",
      "USB Audio Device",
      "Mini0303",
      "Mini0803",
      "USB CF card reader",
      "OPO-V7 HID Transparent Mode",
      "USB Composite Device",
      "USB2.0 HD UVC WebCam"
            };
        }

        /// <summary>
        /// 获取称重值
        /// </summary>
        /// <returns></returns>
        public decimal getGlobalCurrWeight()
        {
            // Contains is an ordinal, case-sensitive match, so "PS1-A" selects this branch but
            // "ps1" does not, and ElecName must not be null; both this test and the 振铄 test below
            // run, so a name containing both strings sends both commands.
            if (cGVia1KweLv.ElecName.Contains("PS1")) //比较成特定字符串
            {
                // When the port is closed nothing is sent and JsZiavdO2nB keeps its previous
                // value.
                if (qjOiahx6WEM.IsOpen) //串口是否打开
                {
                    // Records on the parameter object which command was sent: "PS" for this
                    // branch, "ZS" for the other.
                    cGVia1KweLv.ElecGetCmd = "PS";
                    // Convert.ToString('P') yields the one-character string "P", which is never
                    // blank, so the guard below always lets the write through.
                    string msg = Convert.ToString('P');
                    if (!string.IsNullOrWhiteSpace(msg))
                    {
                        qjOiahx6WEM.Write(msg); ///发送读重量命令
                    }
                    // Set only when the port was open and the command was written.
                    JsZiavdO2nB = true;
                }
            }
            if (cGVia1KweLv.ElecName.Contains("振铄"))
            {
                if (qjOiahx6WEM.IsOpen) //串口是否打开
                {
                    cGVia1KweLv.ElecGetCmd = "ZS";
                    // '$' is the single character sent for this scale; as in the branch above, the
                    // string is never blank.
                    string msg = Convert.ToString('$');
                    if (!string.IsNullOrWhiteSpace(msg))
                    {
                        qjOiahx6WEM.Write(msg); ///发送读重量命令
                    }
                    JsZiavdO2nB = true;
                }
            }
            // Returned without waiting for a reply, so the caller gets the value held when the
            // call started; this method never reads the reply to the command it just wrote.
            return hYaia4uEw6l;
        }

        public bool getGlobalWeightSuccess()
        {
            // Reports the stored flag only; it touches neither the port nor the device.
            return KgFiarkKJPS;
        }
        public bool InitElecDev()
        {
            // Only copies the configured name; no port or native library is opened here, so the
            // true result says nothing about the device.
            nLUia74ooPf = cGVia1KweLv.ElecName;
            return true;
        }



        private void WriteData(string writeOrder, string strBefore, string strBehind, string datanum, int NumChar)
        {
        }
    }
}
