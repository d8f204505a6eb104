/*
 * Binds native functions of several scale, printer and cash-drawer libraries as static extern
 * methods and wraps a few of them in instance methods. The constructor stores the settings object
 * in WEijeJOaoam, and InitElecDev copies its ElecName into GQKje78VNfi. getGlobalCurrWeight uses
 * that name to choose which request to write to EhEjeLOhOct, then returns the weight already held
 * in FWmjelvTU30. getGlobalWeightSuccess reports the flag jfjjeYCymCg, so both values come from
 * state held by the class rather than from a fresh device reply. The settings object must be set
 * before these methods run.
 */
using System;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Text;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using Models.SetModels;
using Newtonsoft.Json;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    public partial class DigitalScaleBusiness : IDigitalScaleBusiness
    {

        private string mWeighReturnStr = "";
        private string receiveData = "";
        /// <summary>
        /// Thirty-three one-character strings: ASCII punctuation marks, with the backslash and the
        /// double quote escaped, and a space as the last element.
        /// </summary>
        private string[] spChar = new string[]
        {
            "`", "~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "-", "_", "+", "=", "|", "\\", "[", "]",
            "{", "}", ";", ":", "'", "\"", ",", "<", ".", ">", "/", "?", " "
        };
        private SensorInfo mSensorInfo;
        private IS1Info mis1Info;

        #region 调DLL

        /// <summary>
        /// The pcboxdllv1 functions take the port as an int. pcbox_OpenComm also takes a baud rate,
        /// while pcbox_InitAndOpenComm takes only the port; none of these declarations states a
        /// calling convention, so they use the platform default.
        /// </summary>
        [DllImport("pcboxdllv1.dll")]
        public static extern int pcbox_InitAndOpenComm(int comn);
        [DllImport("pcboxdllv1.dll")]
        public static extern int pcbox_OpenComm(int comn, int AbaundRate);
        [DllImport("pcboxdllv1.dll")]
        public static extern int pcbox_CloseComm();
        
        [DllImport("pcboxdllv1.dll")]
        public static extern void pcbox_tare();
        
        [DllImport("pcboxdllv1.dll")]
        public static extern void pcbox_zero();
      
        [DllImport("pcboxdllv1.dll")]
        public static extern void pcbox_reset();
        /// <summary>
        /// The native side writes the net weight, the tare weight and the stable, at-zero and
        /// at-tare indicators into the five ref ints, apart from the int return value.
        /// </summary>
        [DllImport("pcboxdllv1.dll")]
        public static extern int pcbox_GetWeight(ref int NetWeight, ref int TareWeight, ref int IsStable, ref int AtZero, ref int AtTare);
        /// <summary>
        /// PS1DLL and the PS1XCDLL block below export the same names, so EntryPoint binds each
        /// export to a distinct C# name; these libraries take the port as a string, not a number.
        /// </summary>
        [DllImport(@"PS1DLL.dll", EntryPoint = "CreateComm")]

        public static extern void createPS1Comm();

        [DllImport(@"PS1DLL.dll", EntryPoint = "closeport")]
        public static extern void closePS1Port();

        [DllImport(@"PS1DLL.dll", EntryPoint = "destoryComm")]
        public static extern void destoryPS1Comm();

        [DllImport(@"PS1DLL.dll", EntryPoint = "GetWeight")]
        private static extern IntPtr getPS1WeightPtr();
        public static string getPS1Weight()
        {
            return Marshal.PtrToStringAnsi(getPS1WeightPtr());
        }

        [DllImport(@"PS1DLL.dll", EntryPoint = "GetAllValue")]
        private static extern IntPtr GetAllValuePtr();
        public static string GetAllValue()
        {
            return Marshal.PtrToStringAnsi(GetAllValuePtr());
        }
        [DllImport(@"PS1DLL.dll", EntryPoint = "openport")]
        public static extern bool openPS1Port(string iCom, int iBaud);


        [DllImport(@"PS1XCDLL.dll", EntryPoint = "CreateComm")]

        public static extern void createPS1XCComm();

        [DllImport(@"PS1XCDLL.dll", EntryPoint = "closeport")]
        public static extern void closePS1XCPort();

        [DllImport(@"PS1XCDLL.dll", EntryPoint = "destoryComm")]
        public static extern void destoryPS1XCComm();

        [DllImport(@"PS1XCDLL.dll", EntryPoint = "GetWeight")]
        private static extern IntPtr getPS1XCWeightPtr();
        public static string getPS1XCWeight()
        {
            return Marshal.PtrToStringAnsi(getPS1XCWeightPtr());
        }

        /// <summary>
        /// Unlike the reads that return string, this returns a raw pointer, so the caller must turn
        /// it into a managed value with the Marshal class.
        /// </summary>
        [DllImport(@"PS1XCDLL.dll", EntryPoint = "GetAllValue")]
        public static extern IntPtr GetAllXCValue();
        [DllImport(@"PS1XCDLL.dll", EntryPoint = "openport")]
        public static extern bool openPS1XCPort(string iCom, int iBaud);

        /// <summary>
        /// ZQEBSDK is bound through two sets of exports: the plain Connect, Disconnect,
        /// SetNetWeight, SetZero and GetWeight, and the EB_-prefixed set below. Connect_pc,
        /// ZQGetWeight, ZhiQiSetNetWeight and ZhiQiSetZero are C# names mapped to those exports
        /// through EntryPoint.
        /// </summary>
        [DllImport(@"ZQEBSDK.dll", EntryPoint = "Connect")]
        public static extern bool Connect_pc(string strPort, int nBaudrate);
        [DllImport(@"ZQEBSDK.dll", EntryPoint = "Disconnect")]
        public static extern bool Disconnect_pc();
        [DllImport(@"ZQEBSDK.dll")]
        public static extern bool SetNetWeight();
        [DllImport(@"ZQEBSDK.dll")]
        public static extern bool SetZero();
        /// <summary>
        /// The caller allocates pstrWeight and the library writes the weight into it; bIsAuto is
        /// passed through unchanged.
        /// </summary>
        [DllImport(@"ZQEBSDK.dll", EntryPoint = "GetWeight")]
        public static extern int ZQGetWeight(bool bIsAuto, byte[] pstrWeight);

        [DllImport(@"ZQEBSDK.dll")]
        public static extern bool EB_Connect(string strPort, int nBaudrate);
        [DllImport(@"ZQEBSDK.dll")]
        public static extern bool EB_Disconnect();
        [DllImport(@"ZQEBSDK.dll", EntryPoint = "EB_SetNetWeight")]
        public static extern bool ZhiQiSetNetWeight();
        [DllImport(@"ZQEBSDK.dll", EntryPoint = "EB_SetZero")]
        public static extern bool ZhiQiSetZero();
        [DllImport(@"ZQEBSDK.dll")]
        public static extern int EB_GetWeight(bool bIsAuto, byte[] pstrWeight);

        /// <summary>
        /// Maps to the same EB_GetWeight export as the declaration above, but takes a weight buffer
        /// and a tare buffer instead of the auto flag.
        /// </summary>
        [DllImport(@"ZQEBSDK.dll", EntryPoint = "EB_GetWeight")]
        public static extern int ZhiQiGetWeightOne(byte[] pstrWeight, byte[] pstrTare);

        [DllImport("pos_ad_dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool OpenADCom(int port, int iBaud);
        [DllImport("pos_ad_dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CloseADCom();

        //直接获取重量值,不带单位，直接转化为浮点数
        [DllImport("pos_ad_dll.dll", EntryPoint = "read_standard", CallingConvention = CallingConvention.Cdecl)]
        private static extern int read_standard_raw(IntPtr buf);
        public static int read_standard(ref string buf)
        {
            IntPtr raw = Marshal.AllocHGlobal(64);
            try
            {
                Marshal.Copy(new byte[64], 0, raw, 64);
                int ret = read_standard_raw(raw);
                buf = Marshal.PtrToStringAnsi(raw);
                return ret;
            }
            finally
            {
                Marshal.FreeHGlobal(raw);
            }
        }
        //置零操作
        [DllImport("lf_pos_dll.dll", EntryPoint = "send_zero", CallingConvention = CallingConvention.StdCall)]
        public static extern int LFsend_zero();
        //去皮操作
        [DllImport("lf_pos_dll.dll", EntryPoint = "clear_tare", CallingConvention = CallingConvention.StdCall)]
        public static extern int LFclear_tare(byte[] buf);
        /// <summary>
        /// All lf_pos_dll bindings use StdCall, and each read or tare call fills a byte buffer that
        /// the caller supplies.
        /// </summary>
        [DllImport("lf_pos_dll.dll", EntryPoint = "read_standard", CallingConvention = CallingConvention.StdCall)]
        public static extern int LFread_standard(byte[] buf);

        [DllImport("ElectronBalance.dll", EntryPoint = "OpenDevice")]
        private static extern bool OpenDeviceNative(int APort, int ABaudRate);
        public static bool OpenDevice(long APort, long ABaudRate)
        {
            return OpenDeviceNative((int)APort, (int)ABaudRate);
        }

        [DllImport("ElectronBalance.dll")]
        public static extern bool CloseDevice();

        [DllImport("ElectronBalance.dll", EntryPoint = "InitImplement")]
        private static extern int InitImplementNative();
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

        /// <summary>
        /// Both the reading and ALight come back through the refs, which the native side writes;
        /// the long return value is separate from them.
        /// </summary>
        [DllImport("ElectronBalance.dll", EntryPoint = "ReadWeight")]
        private static extern int ReadWeightNative(ref double Weight, ref int ALight);
        public static long ReadWeight(ref double Weight, ref long ALight)
        {
            int light = (int)ALight;
            int ret = ReadWeightNative(ref Weight, ref light);
            ALight = light;
            return ret;
        }

        /// <summary>
        /// These bind the _stdcall-suffixed exports of pos_ad_dll with StdCall and take unsigned
        /// port and baud values. The A5 block binds the unsuffixed exports of the same DLL with
        /// Cdecl.
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "OpenADCom_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern bool OpenACSSCom(uint port,uint baud);

        [DllImport("pos_ad_dll.dll", EntryPoint = "CloseADCom_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern void CloseACSSCom();

        [DllImport("pos_ad_dll.dll", EntryPoint = "read_standard_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int ReadACSSWeight(byte[] buf);

        [DllImport("pos_ad_dll.dll", EntryPoint = "set_tare_bykey_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int DecTareACSSWeight(byte[] buf);

        [DllImport("pos_ad_dll.dll", EntryPoint = "send_zero_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int ZeroACSSWeight();

        [DllImport("pos_ad_dll.dll", EntryPoint = "PrintText_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int SendACSText(string str ,int FontSize);

        [DllImport("pos_ad_dll.dll", EntryPoint = "BeginPrint_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintACSText(int printerType);

        [DllImport("pos_ad_dll.dll", EntryPoint = "OpenCashDrawerEx_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int ACSOpenDrawer();

        #endregion

        /// <summary>
        /// Stores the settings as given. The instance methods read WEijeJOaoam.ElecName without a
        /// null check, so they depend on a settings object being stored here.
        /// </summary>
        public DigitalScaleBusiness(DigitalScaleParamDto TmpElecParam)
        {
            WEijeJOaoam = TmpElecParam;
        }

        /// <summary>
        /// Sets no settings, so WEijeJOaoam must receive a settings object before
        /// getGlobalCurrWeight or InitElecDev is called.
        /// </summary>
        public DigitalScaleBusiness()
        {
        }

        /// <summary>
        /// Does not wait for a reply. When ElecName matches OS1 or OS2New and EhEjeLOhOct.IsOpen is
        /// true, it records the hex command in ElecGetCmd, writes a one-character request and sets
        /// PvOjeijbNtU. It then returns FWmjelvTU30 as already stored. For example, the name
        /// "OS2New-A" does not contain "OS1", so only the second request is sent.
        /// </summary>
        public decimal getGlobalCurrWeight()
        {
            if (WEijeJOaoam.ElecName.Contains("OS1") && EhEjeLOhOct.IsOpen)
            {
                // ElecGetCmd on the shared settings object is overwritten on each matching call,
                // so it holds the command of the model matched most recently.
                WEijeJOaoam.ElecGetCmd = "10010D0D0A";
                string str = new string((char)80, 1);
                if (!string.IsNullOrWhiteSpace(str))
                {
                    EhEjeLOhOct.Write(str);
                }
                PvOjeijbNtU = true;
            }
            // This is a separate if, not an else-if, so a name that passes both tests would send
            // both requests in a single call.
            if (WEijeJOaoam.ElecName.Contains("OS2New") && EhEjeLOhOct.IsOpen)
            {
                WEijeJOaoam.ElecGetCmd = "1B2053200D0A";
                string str = new string((char)36, 1);
                if (!string.IsNullOrWhiteSpace(str))
                {
                    EhEjeLOhOct.Write(str);
                }
                PvOjeijbNtU = true;
            }
            // Reached for every name. When the name matches neither test, nothing is written and
            // the stored value is returned unchanged.
            return FWmjelvTU30;
        }

        /// <summary>
        /// Returns jfjjeYCymCg as stored, without touching the device.
        /// </summary>
        public bool getGlobalWeightSuccess()
        {
            return jfjjeYCymCg;
        }

        /// <summary>
        /// Only copies ElecName into GQKje78VNfi and returns true. It opens no port and calls no
        /// library, so true here says nothing about whether the scale responds.
        /// </summary>
        public bool InitElecDev()
        {
            GQKje78VNfi = WEijeJOaoam.ElecName;
            return true;
        }

        #region 大华
        
        /// <summary>
        /// OPO_Open takes a connection string. The GetResult calls write text into a StringBuilder,
        /// which the caller must create with enough capacity for the reply.
        /// </summary>
        [DllImport("ScalesSDK.dll")]
        public static extern int OPO_SetModuleCallBack(OnCallBack OnOPOMoudle);
        [DllImport("ScalesSDK.dll")]
        public static extern int OPO_SetAutoMode();
        [DllImport("ScalesSDK.dll")]
        public static extern int OPO_Open(string sConnect);
        [DllImport("ScalesSDK.dll")]
        public static extern int OPO_Close();
        [DllImport("ScalesSDK.dll")]
        public static extern int OPO_GetResult(StringBuilder sWeight);
        [DllImport("ScalesSDK.dll")]
        public static extern int OPO_AngleGetResult(StringBuilder sWeight);
        [DllImport("ScalesSDK.dll")]
        public static extern int OPO_SendFre(int Value);
        [DllImport("ScalesSDK.dll")]
        public static extern int OPO_Zero();
        [DllImport("ScalesSDK.dll")]
        public static extern int OPO_Tare();
        [DllImport("ScalesSDK.dll")]
        public static extern int OPO_PreTare(int Value);
        [DllImport("ScalesSDK.dll")]
        public static extern int OPO_SetUnit(int Value);
        [DllImport("ScalesSDK.dll")]
        public static extern int OPO_PowOnZero();
        /// <summary>
        /// Native code may call back into a delegate only while a managed reference keeps that
        /// delegate from being collected. A delegate stored in this static field stays reachable
        /// for as long as it remains here.
        /// </summary>
        public static OnCallBack OnOPOModule;

        #endregion

        #region 中网

        /// <summary>
        /// pos_ad_dll_tld exposes the same StdCall export names as the pos_ad_dll block above, and
        /// the caller again allocates every buffer. The zero call here returns bool, whereas
        /// ZeroACSSWeight returns int.
        /// </summary>
        [DllImport("pos_ad_dll_tld.dll", EntryPoint = "read_standard_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int ReadISmartEvoWeight(byte[] buf);

        [DllImport("pos_ad_dll_tld.dll", EntryPoint = "read_baseinfo_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int ReadISmartEvoBaseWeight(byte[] buf);

        [DllImport("pos_ad_dll_tld.dll", EntryPoint = "set_tare_bykey_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int DecTareISmartEvoWeight(byte[] buf);

        [DllImport("pos_ad_dll_tld.dll", EntryPoint = "send_zero_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern bool ZeroISmartEvoWeight();

        [DllImport("pos_ad_dll_tld.dll", EntryPoint = "PrintText_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int SendISmartEvoText(string str, int FontSize);

        [DllImport("pos_ad_dll_tld.dll", EntryPoint = "BeginPrint_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintISmartEvoText(int printerType);

        [DllImport("pos_ad_dll_tld.dll", EntryPoint = "OpenCashDrawerEx_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int ISmartEvoOpenDrawer();

        #endregion

        #region A5

        /// <summary>
        /// These bind the same pos_ad_dll as the StdCall block, but to the unsuffixed exports with
        /// Cdecl, so their C# names must differ from both of the other pos_ad_dll sets.
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "OpenADCom", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool OpenACS373Com(uint port, uint baud);

        [DllImport("pos_ad_dll.dll", EntryPoint = "CloseADCom", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CloseACS373Com();
        [DllImport("pos_ad_dll.dll", EntryPoint = "send_zero", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ZeroACS373();//归零
        /// <summary>
        /// Takes the text as bytes rather than as a string, so the caller chooses the encoding
        /// before sending.
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "PrintText", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SendACS373(byte[] str, int FontSize);//发打印文本
        [DllImport("pos_ad_dll.dll", EntryPoint = "BeginPrint", CallingConvention = CallingConvention.Cdecl)]
        public static extern int PrintACS373(int printerType);//打印
        /// <summary>
        /// Unlike ReadACSSWeight, this passes the buffer size explicitly, which tells the library
        /// how many bytes it may write.
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "read_standard", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ReadACS373Weight(byte[] buf, int size);


        #endregion

        private void WriteDevLog(string funcName, string message, string detail, string extra, int level)
        {
        }
    }
}
