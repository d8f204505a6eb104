/*
 * Wraps many scale makers' native libraries and a serial port behind IDigitalScaleBusiness. The
 * settings constructor stores the scale configuration in ElecParam, and InitElecDev copies its
 * ElecName into ElecName. For names containing 计典OS2 or 奥斯里昂AD, getGlobalCurrWeight writes a
 * one-character query to the open port _serialPort, rewrites ElecGetCmd and raises isOpenEle. It
 * then returns the weight already held in EndNetWeight, and getGlobalWeightSuccess returns the flag
 * GlobalWeightYoudian. Nothing here waits for a reply, and the rest of the file declares P/Invoke entry
 * points for the other brands' DLLs, plus the OnCallBack delegate type used by ScalesSDK.dll.
 */
#region Using Directives

using ComBusinessLayer.IBaseBusiness;

using ComBusinessLayer.IBaseBusiness.IDevBusiness;

using Microsoft.Win32;

using Models;



using Models.SetModels;


using Newtonsoft.Json;

using SeviceLayer.ServiceHelper;
using static SeviceLayer.ServiceHelper.DingJianOS2New;




using System;




using System.IO.Ports;

using System.Linq;

using System.Net.NetworkInformation;

using System.Runtime.InteropServices;

using System.Text;



using System.Windows;

using System.Windows.Threading;

#endregion



#pragma warning disable CS0108



namespace ComBusinessLayer.BaseBusiness.DevBusiness

{
    /// <summary>

    /// 数字电子称

    /// </summary>

    public partial class DigitalScaleBusiness : IDigitalScaleBusiness

    {

        private SensorInfo sensorInfo;



        private IS1Info is1Info;



        /// <summary>
        /// Because this field is static, a delegate stored here stays reachable for the life of the
        /// process. That matters for any delegate handed to OPO_SetModuleCallBack, since native
        /// code calling a collected delegate would jump into freed memory.
        /// </summary>
        public static OnCallBack OnOPOModule;



        /// <summary>
        /// Starts as an empty string rather than null, and both constructors keep it that way.
        /// </summary>
        private string pendingData = "";



        private string lastData = "";



        /// <summary>
        /// Holds sixteen slots, all empty strings rather than null; the parameterless constructor
        /// rebuilds the same sixteen-entry array.
        /// </summary>
        private string[] queryMatcher = new string[] { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };



        /// <summary>
        /// Stores the settings in ElecParam. getGlobalCurrWeight and InitElecDev both read
        /// ElecName from it, so instances that poll the scale need this constructor.
        /// </summary>
        public DigitalScaleBusiness(DigitalScaleParamDto TmpElecParam)

        {

            ElecParam = TmpElecParam;

        }



        /// <summary>
        /// Resets the three matcher fields to the same empty values as their initializers and
        /// leaves ElecParam unassigned.
        /// </summary>
        public DigitalScaleBusiness()

        {

            pendingData = "";

            lastData = "";

            queryMatcher = new string[] { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

        }





        #region 阻塞电子称一次

        /// <summary>

        /// 阻塞电子称一次

        /// </summary>

        public decimal getGlobalCurrWeight()

        {

            // The model is chosen by substring. string.Contains is ordinal and case-sensitive, so
            // ElecName must contain 计典OS2 exactly, and the port must already be open, otherwise
            // nothing is sent. The two model checks are separate ifs, so a name holding both
            // markers sends both queries.
            if (ElecParam.ElecName.Contains("计典OS2") && _serialPort.IsOpen)

            {

                // ElecGetCmd is overwritten on every poll, which changes the settings object for
                // any other code that reads it.
                ElecParam.ElecGetCmd = "3";

                //发数据获取重量

                var queryMatcherAStr = new string(new char[] { 'P' });

                if (!string.IsNullOrWhiteSpace(queryMatcherAStr))

                {

                    // Write only sends the one-character query; this method does not wait for the
                    // scale's answer.
                    _serialPort.Write(queryMatcherAStr);

                }

                // Raised only after a query has been written to an open port, in either branch.
                isOpenEle = true;

            }

            if (ElecParam.ElecName.Contains("奥斯里昂AD") && _serialPort.IsOpen)

            {



                // For this model, ElecGetCmd is replaced by a fixed five-character control
                // sequence built from explicit char values.
                ElecParam.ElecGetCmd = new string(new char[] { (char)0x04, (char)0x01, (char)0x00, (char)0x31, (char)0x04, });

                // Unlike the 计典OS2 branch, this model is polled with '$' rather than 'P'.
                var QueryCmd = new string(new char[] { '$' });

                if (!string.IsNullOrWhiteSpace(QueryCmd))

                {

                    _serialPort.Write(QueryCmd);

                }

                isOpenEle = true;

            }



            // Returns EndNetWeight as it stands when the method runs. Because no reply is awaited,
            // the value comes from whatever set the field earlier. A name matching neither branch
            // returns it without sending any query.
            return EndNetWeight;

        }

        /// <summary>
        /// Pairs with getGlobalCurrWeight: it reports GlobalWeightYoudian as already stored, not the
        /// outcome of the query that was just sent.
        /// </summary>
        public bool getGlobalWeightSuccess()

        {

            return GlobalWeightYoudian;

        }

        /// <summary>

        /// 初始化计典串口

        /// </summary>

        public bool InitElecDev()

        {



            // Only copies ElecName into ElecName and returns true in every case. No port or
            // library is opened here, so the result cannot reveal a missing device.
            ElecName = ElecParam.ElecName;

            return true;

        }

        #endregion



        /// <summary>
        /// The pcboxdllv1.dll imports give no CallingConvention, so they use the platform default
        /// (StdCall on 32-bit Windows).
        /// </summary>
        [DllImport("pcboxdllv1.dll", EntryPoint = "pcbox_InitAndOpenComm")]

        public static extern int pcbox_InitAndOpenComm(int comn);



        [DllImport("pcboxdllv1.dll", EntryPoint = "pcbox_OpenComm")]

        public static extern int pcbox_OpenComm(int comn, int AbaundRate);



        [DllImport("pcboxdllv1.dll", EntryPoint = "pcbox_CloseComm")]

        public static extern int pcbox_CloseComm();



        [DllImport("pcboxdllv1.dll", EntryPoint = "pcbox_tare")]

        public static extern void pcbox_tare();



        [DllImport("pcboxdllv1.dll", EntryPoint = "pcbox_zero")]

        public static extern void pcbox_zero();



        [DllImport("pcboxdllv1.dll", EntryPoint = "pcbox_reset")]

        public static extern void pcbox_reset();



        /// <summary>
        /// The native call fills the five ref ints. Callers pass their own variables and read net
        /// weight, tare and the stable, zero and tare flags after it returns.
        /// </summary>
        [DllImport("pcboxdllv1.dll", EntryPoint = "pcbox_GetWeight")]

        public static extern int pcbox_GetWeight(ref int NetWeight, ref int TareWeight, ref int IsStable, ref int AtZero, ref int AtTare);



        //准奇电子称sdk

        #region 带单皮重的电子地磅sdk



        [DllImport("PS1DLL.dll", EntryPoint = "CreateComm")]

        public static extern void createPS1Comm();



        [DllImport("PS1DLL.dll", EntryPoint = "closeport")]

        public static extern void closePS1Port();



        [DllImport("PS1DLL.dll", EntryPoint = "destoryComm")]

        public static extern void destoryPS1Comm();



        /// <summary>
        /// The native char* is taken as a raw IntPtr and copied here as ANSI, leaving the
        /// library's buffer untouched. GetAllXCValue below also returns the raw IntPtr,
        /// which callers convert themselves.
        /// </summary>
        [DllImport("PS1DLL.dll", EntryPoint = "GetWeight")]

        private static extern IntPtr getPS1WeightPtr();

        public static string getPS1Weight()
        {
            return Marshal.PtrToStringAnsi(getPS1WeightPtr());
        }



        [DllImport("PS1DLL.dll", EntryPoint = "GetAllValue")]

        private static extern IntPtr GetAllValuePtr();

        public static string GetAllValue()
        {
            return Marshal.PtrToStringAnsi(GetAllValuePtr());
        }



        /// <summary>
        /// iCom is marshaled as an ANSI string because no CharSet is given.
        /// </summary>
        [DllImport("PS1DLL.dll", EntryPoint = "openport")]

        public static extern bool openPS1Port(string iCom, int iBaud);

        #endregion



        #region XC电子称

        [DllImport("PS1XCDLL.dll", EntryPoint = "CreateComm")]

        public static extern void createPS1XCComm();



        [DllImport("PS1XCDLL.dll", EntryPoint = "closeport")]

        public static extern void closePS1XCPort();



        [DllImport("PS1XCDLL.dll", EntryPoint = "destoryComm")]

        public static extern void destoryPS1XCComm();



        [DllImport("PS1XCDLL.dll", EntryPoint = "GetWeight")]

        private static extern IntPtr getPS1XCWeightPtr();

        public static string getPS1XCWeight()
        {
            return Marshal.PtrToStringAnsi(getPS1XCWeightPtr());
        }



        /// <summary>
        /// Returning IntPtr leaves the native memory untouched; callers read it with something like
        /// Marshal.PtrToStringAnsi.
        /// </summary>
        [DllImport("PS1XCDLL.dll", EntryPoint = "GetAllValue")]

        public static extern IntPtr GetAllXCValue();



        [DllImport("PS1XCDLL.dll", EntryPoint = "openport")]

        public static extern bool openPS1XCPort(string iCom, int iBaud);

        #endregion



        #region 智启电子称

        #region 标准SDK

        /// <summary>
        /// The trailing /// text after the attribute is only a comment. The C# name Connect_pc maps
        /// to the native Connect export through EntryPoint.
        /// </summary>
        [DllImport("ZQEBSDK.dll", EntryPoint = "Connect")]///打开电子称

        public static extern bool Connect_pc(string strPort, int nBaudrate);



        [DllImport("ZQEBSDK.dll", EntryPoint = "Disconnect")]///关闭电子称



        public static extern bool Disconnect_pc();



        //DYXNAPI int SetNetWeight();  将当前重量值设置为0 ，清空皮重，并置位到皮重有效状态 （人工皮重）

        [DllImport("ZQEBSDK.dll", EntryPoint = "SetNetWeight")]///去皮



        public static extern bool SetNetWeight();



        [DllImport("ZQEBSDK.dll", EntryPoint = "SetZero")]///归零



        public static extern bool SetZero();



        /// <summary>
        /// By default, bIsAuto is marshaled as a four-byte Win32 BOOL. The caller allocates
        /// pstrWeight, and it must be large enough for the text the library writes into it.
        /// </summary>
        [DllImport("ZQEBSDK.dll", EntryPoint = "GetWeight")]///读取总重量及皮重 1，自动模式 ; 0，单次读取



        public static extern int ZQGetWeight(bool bIsAuto, byte[] pstrWeight);

        #endregion



        /// <summary>
        /// These EB_ declarations mirror the standard SDK functions above under separate export
        /// names of the same DLL.
        /// </summary>
        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_Connect")]///打开电子称

        public static extern bool EB_Connect(string strPort, int nBaudrate);



        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_Disconnect")]///关闭电子称



        public static extern bool EB_Disconnect();


        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_SetNetWeight")]///去皮



        public static extern bool ZhiQiSetNetWeight();



        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_SetZero")]///归零



        public static extern bool ZhiQiSetZero();



        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_GetWeight")]///读取总重量及皮重 1，自动模式 ; 0，单次读取



        public static extern int EB_GetWeight(bool bIsAuto, byte[] pstrWeight);



        /// <summary>
        /// Binds the same EB_GetWeight export as the declaration above, but with a weight buffer
        /// and a tare buffer instead of a mode flag. Both compile, so the one called must match the
        /// parameter list of the installed ZQEBSDK.dll.
        /// </summary>
        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_GetWeight")]///读取总重量及皮重 自动模式 2022-10-07修改后



        public static extern int ZhiQiGetWeightOne(byte[] pstrWeight, byte[] pstrTare);

        #endregion



        #region 深友

        #region ACS ISmartBaJie



        [DllImport("pos_ad_dll.dll", EntryPoint = "OpenADCom", CallingConvention = CallingConvention.Cdecl)]

        public static extern bool OpenADCom(int port, int iBaud);



        [DllImport("pos_ad_dll.dll", EntryPoint = "CloseADCom", CallingConvention = CallingConvention.Cdecl)]

        public static extern bool CloseADCom();





        /*

         *功能：获取标准参数

        *buf：标准参数输出缓冲区，缓冲区大小至少64字节

        *返回值：1成功，其他异常

        *1:修改结构体，2：显示登录界面3-4未知5:指令格式不正确6:纠错码错误7：命令指示字无效8：电子秤皮重错误（超重）9：标定方式错误10：标定点数超限11:不能回零12:电子秤忙13:称台保护命令忙14:回零失败（超范围）15:回零失败（不稳定）16:去皮失败（超重）17:去皮失败（无效）18:去皮失败（不稳定）19-20:未知21:检索失败（无效）22:克重模式错误23:称量方式设置错误24:称量方式错误25:称量锁定命令忙26:无效27:无效28:无效29:锁定失败30:锁定超标31:解锁失败32:暂存失败33:暂存时忙34:无效35:无效36:无效37:无效38:指令不存在41:RTC读写错误42:连续标定错误43:原始值错误44:kg,g切换错误45:动态条件控制错误63:未收到物理19秤的下传命令,存储失败101-159:未知255:电压错误

        */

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



        #endregion





        #region LF POS



        /*

         *功能：置零，清除皮重

         *返回值：1成功，其他异常*1:修改结构体，2：显示登录界面3-4未知5:指令格式不正确6:纠错码错误7：命令指示字无效8：电子秤皮重错误（超重）9：标定方式错误10：标定点数超限11:不能回零12:电子秤忙13:称台保护命令忙14:回零失败（超范围）15:回零失败（不稳定）16:去皮失败（超重）17:去皮失败（无效）18:去皮失败（不稳定）19-20:未知21:检索失败（无效）22:克重模式错误23:称量方式设置错误24:称量方式错误25:称量锁定命令忙26:无效27:无效28:无效29:锁定失败30:锁定超标31:解锁失败32:暂存失败33:暂存时忙34:无效35:无效36:无效37:无效38:指令不存在41:RTC读写错误42:连续标定错误43:原始值错误44:kg,g切换错误45:动态条件控制错误63:未收到物理19秤的下传命令,存储失败101-159:未知255:电压错误*/

        [DllImport("lf_pos_dll.dll", EntryPoint = "send_zero", CallingConvention = CallingConvention.StdCall)]

        public static extern int LFsend_zero();



        /*

        *功能：清除数据区皮重值

        *buf：返回给计算机的字符串

        *返回值：1成功，其他异常*1:修改结构体，2：显示登录界面3-4未知5:指令格式不正确6:纠错码错误7：命令指示字无效8：电子秤皮重错误（超重）9：标定方式错误10：标定点数超限11:不能回零12:电子秤忙13:称台保护命令忙14:回零失败（超范围）15:回零失败（不稳定）16:去皮失败（超重）17:去皮失败（无效）18:去皮失败（不稳定）19-20:未知21:检索失败（无效）22:克重模式错误23:称量方式设置错误24:称量方式错误25:称量锁定命令忙26:无效27:无效28:无效29:锁定失败30:锁定超标31:解锁失败32:暂存失败33:暂存时忙34:无效35:无效36:无效37:无效38:指令不存在41:RTC读写错误42:连续标定错误43:原始值错误44:kg,g切换错误45:动态条件控制错误63:未收到物理19秤的下传命令,存储失败101-159:未知255:电压错误*/

        [DllImport("lf_pos_dll.dll", EntryPoint = "clear_tare", CallingConvention = CallingConvention.StdCall)]

        public static extern int LFclear_tare(byte[] buf);



        /*

        *功能：查询重量值

        *buf：返回给计算机的字符串

        *返回值：0成功，小于0异常

        */

        [DllImport("lf_pos_dll.dll", EntryPoint = "read_standard", CallingConvention = CallingConvention.StdCall)]

        public static extern int LFread_standard(byte[] buf);



        #endregion



        #region HF



        [DllImport("ElectronBalance.dll", EntryPoint = "OpenDevice")]

        private static extern bool OpenDeviceNative(int APort, int ABaudRate);

        public static bool OpenDevice(long APort, long ABaudRate)
        {
            return OpenDeviceNative((int)APort, (int)ABaudRate);
        }



        [DllImport("ElectronBalance.dll", EntryPoint = "CloseDevice")]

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
        /// Weight and ALight are both passed by reference, so the native call writes its results
        /// straight into the caller's variables.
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



        #endregion







        #endregion





        #region ACS CZH SD/DZQ



        /// <summary>
        /// The _stdcall exports of pos_ad_dll.dll are declared StdCall to match. The ACS 373C block
        /// binds the plain exports of the same DLL as Cdecl, so each export must be called through
        /// the declaration with its own convention.
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "OpenADCom_stdcall", CallingConvention = CallingConvention.StdCall)]

        public static extern bool OpenACSSCom(uint port, uint baud);



        [DllImport("pos_ad_dll.dll", EntryPoint = "CloseADCom_stdcall", CallingConvention = CallingConvention.StdCall)]

        public static extern void CloseACSSCom();



        [DllImport("pos_ad_dll.dll", EntryPoint = "read_standard_stdcall", CallingConvention = CallingConvention.StdCall)]



        public static extern int ReadACSSWeight(byte[] buf);



        /// <summary>
        /// Like ReadACSSWeight, this takes a byte buffer that the caller allocates for the
        /// library's reply.
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "set_tare_bykey_stdcall", CallingConvention = CallingConvention.StdCall)]

        public static extern int DecTareACSSWeight(byte[] buf);



        [DllImport("pos_ad_dll.dll", EntryPoint = "send_zero_stdcall", CallingConvention = CallingConvention.StdCall)]

        public static extern int ZeroACSSWeight();





        /// <summary>
        /// str is sent as ANSI in the system code page, since no CharSet is given.
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "PrintText_stdcall", CallingConvention = CallingConvention.StdCall)]

        public static extern int SendACSText(string str, int FontSize);



        [DllImport("pos_ad_dll.dll", EntryPoint = "BeginPrint_stdcall", CallingConvention = CallingConvention.StdCall)]

        public static extern int PrintACSText(int printerType);



        [DllImport("pos_ad_dll.dll", EntryPoint = "OpenCashDrawerEx_stdcall", CallingConvention = CallingConvention.StdCall)]

        public static extern int ACSOpenDrawer();

        #endregion



        #region isSmartEvo外壳电子称

        /// <summary>
        /// Uses the same export names as the ACS CZH block, but loads them from pos_ad_dll_tld.dll.
        /// Which library runs depends on which declaration is called.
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



        #region ACS 373C 奥斯里昂



        [DllImport("pos_ad_dll.dll", EntryPoint = "OpenADCom", CallingConvention = CallingConvention.Cdecl)]

        public static extern bool OpenACS373Com(uint port, uint baud);



        [DllImport("pos_ad_dll.dll", EntryPoint = "CloseADCom", CallingConvention = CallingConvention.Cdecl)]

        public static extern void CloseACS373Com();



        [DllImport("pos_ad_dll.dll", EntryPoint = "send_zero", CallingConvention = CallingConvention.Cdecl)]

        public static extern int ZeroACS373();





        /// <summary>
        /// The text travels as raw bytes, so the caller chooses the encoding before calling and the
        /// marshaler converts nothing.
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "PrintText", CallingConvention = CallingConvention.Cdecl)]

        public static extern int SendACS373(byte[] str, int FontSize);



        [DllImport("pos_ad_dll.dll", EntryPoint = "BeginPrint", CallingConvention = CallingConvention.Cdecl)]

        public static extern int PrintACS373(int printerType);





        /// <summary>
        /// The library fills buf. size is passed separately because a byte[] reaches native code as
        /// a bare pointer with no length.
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "read_standard", CallingConvention = CallingConvention.Cdecl)]

        public static extern int ReadACS373Weight(byte[] buf, int size);





        #endregion



        #region ACS IsmartEvo_KeyIt/ISmartEvo_Upos 外璧电子秤

        /// <summary>
        /// Native code keeps the function pointer made from OnOPOMoudle. The delegate must
        /// therefore stay reachable, for example in OnOPOModule, for as long as ScalesSDK.dll may
        /// call back.
        /// </summary>
        [DllImport("ScalesSDK.dll", EntryPoint = "OPO_SetModuleCallBack")]

        public static extern int OPO_SetModuleCallBack(OnCallBack OnOPOMoudle);

        [DllImport("ScalesSDK.dll", EntryPoint = "OPO_SetAutoMode")]

        public static extern int OPO_SetAutoMode();

        [DllImport("ScalesSDK.dll", EntryPoint = "OPO_Open")]

        public static extern int OPO_Open(string sConnect);

        [DllImport("ScalesSDK.dll", EntryPoint = "OPO_Close")]

        public static extern int OPO_Close();

        /// <summary>
        /// A StringBuilder is marshaled as a writable buffer sized by its Capacity. Callers must
        /// create it with enough room for the weight text before the call.
        /// </summary>
        [DllImport("ScalesSDK.dll", EntryPoint = "OPO_GetResult")]

        public static extern int OPO_GetResult(StringBuilder sWeight);

        [DllImport("ScalesSDK.dll", EntryPoint = "OPO_AngleGetResult")]

        public static extern int OPO_AngleGetResult(StringBuilder sWeight);

        [DllImport("ScalesSDK.dll", EntryPoint = "OPO_SendFre")]

        public static extern int OPO_SendFre(int Value);

        [DllImport("ScalesSDK.dll", EntryPoint = "OPO_Zero")]

        public static extern int OPO_Zero();

        [DllImport("ScalesSDK.dll", EntryPoint = "OPO_Tare")]

        public static extern int OPO_Tare();

        [DllImport("ScalesSDK.dll", EntryPoint = "OPO_PreTare")]

        public static extern int OPO_PreTare(int Value);

        [DllImport("ScalesSDK.dll", EntryPoint = "OPO_SetUnit")]

        public static extern int OPO_SetUnit(int Value);

        [DllImport("ScalesSDK.dll", EntryPoint = "OPO_PowOnZero")]

        public static extern int OPO_PowOnZero();

        #endregion

        #region 计典



        private void FormatRS485Byte(string InitialByte, string value1, string value2, string value3, int WeightNum)



        {

        }



        #endregion



        /// <summary>
        /// This is the delegate type for ScalesSDK.dll callbacks. With no UnmanagedFunctionPointer
        /// attribute, the native side calls it with the platform default convention, and sValue
        /// arrives as a buffer the library filled.
        /// </summary>
        public delegate void OnCallBack(int iModule, int iCode, StringBuilder sValue);



    }



}
