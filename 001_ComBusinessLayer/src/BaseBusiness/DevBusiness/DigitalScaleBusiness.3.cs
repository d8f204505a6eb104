/*
 * Closes the checkout scale's connection and supplies its serial weight readings from state shared
 * across the partial class. FPvUoRUKUL3 holds the configuration, and both methods branch on its
 * port type, initialisation mode, model name and weight unit. The lDXUoSGrDqr flag links them:
 * taking a serial reading sets it, and closing a connection clears it. qT6UouwkQcS holds the
 * serial reading and rfMUo6iFwH0 the library reading, and the two init methods zero them between
 * weighings. Closing returns eUbUoU4Xrqn, which the close branches fill from the outcome of the
 * close call.
 */
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using Models.DeviceModels;
using Models.SetModels;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using SeviceLayer;
using SeviceLayer.ServiceHelper;

using System.Management;
using System.IO.Ports;
using System.Threading;
using Newtonsoft.Json;
namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    /// <summary>
    /// 数字电子秤操作类
    /// </summary>
    public partial class DigitalScaleBusiness : IDigitalScaleBusiness
    {
        /// <summary>
        /// Returns eUbUoU4Xrqn after logging, or false if any close step throws. Only COM-port
        /// configurations are acted on.
        /// </summary>
        public bool AutocloseElecDev()
        {
            try
            {
                if (FPvUoRUKUL3.PortType == "COM")
                {
                    // "1" selects the model-specific native close routine. Any other value closes
                    // the .NET serial port ANiUoASF2G8 directly.
                    if (FPvUoRUKUL3.ElecInitDLL == "1")
                    {
                        // A model name that matches no case changes neither flag, so the method
                        // returns eUbUoU4Xrqn as it was before the call.
                        switch (FPvUoRUKUL3.ElecName)
                        {
                            case "YT130全自动智能电子秤":
                            case "禾衡称重":
                            case "未知型号1":
                                // The close runs only when lDXUoSGrDqr is set. These routines
                                // return nothing that is checked, so success is recorded
                                // unconditionally.
                                if (lDXUoSGrDqr)
                                {
                                    closePS1Port();
                                    destoryPS1Comm();
                                    lDXUoSGrDqr = false;
                                    eUbUoU4Xrqn = true;
                                }
                                break;
                            case "其它定制型号":
                                if (lDXUoSGrDqr)
                                {
                                    DingJianOS2New.__Close();
                                    lDXUoSGrDqr = false;
                                    eUbUoU4Xrqn = true;
                                }
                                break;
                            case "上海三民":
                                if (lDXUoSGrDqr)
                                {
                                    // Here the close routine's own result becomes the value the
                                    // method returns.
                                    eUbUoU4Xrqn = CloseADCom();
                                    lDXUoSGrDqr = false;
                                }
                                break;
                            case "EB3068视算电子秤":
                                if (lDXUoSGrDqr)
                                {
                                    eUbUoU4Xrqn = Disconnect_pc();
                                    lDXUoSGrDqr = false;
                                }
                                break;
                            case "视算系列称重电子秤(PC)":
                            case "未知型号2":
                                if (lDXUoSGrDqr)
                                {
                                    eUbUoU4Xrqn = EB_Disconnect();
                                    lDXUoSGrDqr = false;
                                }
                                break;
                            case "新视觉":
                                if (lDXUoSGrDqr)
                                {
                                    // The native call returns an integer, and only 1 counts as a
                                    // successful close.
                                    eUbUoU4Xrqn = pcbox_CloseComm() == 1;
                                    lDXUoSGrDqr = false;
                                }
                                break;
                            case "未知型号3":
                                if (lDXUoSGrDqr)
                                {
                                    eUbUoU4Xrqn = CloseADCom();
                                    lDXUoSGrDqr = false;
                                }
                                break;
                            case "AICS3260智能电子秤":
                                if (lDXUoSGrDqr == false)
                                {
                                    eUbUoU4Xrqn = CloseDevice();
                                    lDXUoSGrDqr = false;
                                }
                                break;
                            case "天瑞AD-DA转换器-标准型(Demo)":
                                if (lDXUoSGrDqr == false)
                                {
                                    CloseACSSCom();
                                    lDXUoSGrDqr = false;
                                    eUbUoU4Xrqn = true;
                                }
                                break;
                            case "天瑞AD-DA转换器-带透传(Demo)":
                                if (lDXUoSGrDqr == false)
                                {
                                    lDXUoSGrDqr = false;
                                    eUbUoU4Xrqn = true;
                                }
                                break;
                            case "天瑞AD-DA转换器-标准型电子秤":
                                if (lDXUoSGrDqr == false)
                                {
                                    CloseACS373Com();
                                    lDXUoSGrDqr = false;
                                    eUbUoU4Xrqn = true;
                                }
                                break;
                            case "未知型号4":
                                if (lDXUoSGrDqr == false)
                                {
                                    OPO_Close();
                                    lDXUoSGrDqr = false;
                                    eUbUoU4Xrqn = true;
                                }
                                break;
                        }
                    }
                    else
                    {
                        // Both buffers are emptied before Close, so unsent and unread bytes are
                        // dropped. This branch leaves eUbUoU4Xrqn at its previous value.
                        if (ANiUoASF2G8 != null)
                        {
                            if (ANiUoASF2G8.IsOpen)
                            {
                                ANiUoASF2G8.DiscardInBuffer();
                                ANiUoASF2G8.DiscardOutBuffer();
                                ANiUoASF2G8.Close();
                            }

                        }

                        if (ANiUoASF2G8 != null)
                        {
                            if (ANiUoASF2G8.IsOpen)
                            {
                                ANiUoASF2G8.DiscardInBuffer();
                                ANiUoASF2G8.DiscardOutBuffer();
                                ANiUoASF2G8.Close();
                            }

                        }
                    }
                }
                else
                {
                    // Without a COM port there is nothing to close, so the flags are cleared and
                    // false is returned.
                    lDXUoSGrDqr = false;
                    eUbUoU4Xrqn = false;
                }
            }
            catch (Exception exp)
            {
                // The exception text is logged, and false is returned without writing the normal
                // disconnect log line.
                Log4NetService.NotesToFile("(自动)断开电子秤发生异常：" + exp.Message);
                return false;
            }

            Log4NetService.NotesToFile("自动断开电子秤通讯");
            return eUbUoU4Xrqn;

        }

        /// <summary>
        /// Optionally polls a serial scale, then returns qT6UouwkQcS after converting its weight to
        /// the configured unit. The converted value is written back into the shared object.
        /// </summary>
        public WeightData ElecGetWeightCom()
        {

            // Polling applies only to models whose name contains the serial-scale marker, and only
            // while the port is open.
            if (FPvUoRUKUL3.ElecName.Contains("串口电子秤") && ANiUoASF2G8.IsOpen)
            {
                FPvUoRUKUL3.ElecGetCmd = "02";
                string cmdOrder = new string('P', 1);
                if (!string.IsNullOrWhiteSpace(cmdOrder))
                {
                    ANiUoASF2G8.Write(cmdOrder);
                }
                // Marks the connection as active, which AutocloseElecDev checks before it closes
                // the port.
                lDXUoSGrDqr = true;
                // Waits 200 ms after the single-character write. The method then returns the
                // stored reading and does not itself read from the port.
                Thread.Sleep(200);
            }

            // The 禾衡 model scales by 2 for unit "02" and by 1000 for unit "03". For example, a
            // stored 0.75 becomes 1.5 or 750.
            if (FPvUoRUKUL3.ElecName.Contains("禾衡"))
            {
                if (FPvUoRUKUL3.WeightUnit == "02")
                {
                    qT6UouwkQcS.ProductsWeight = qT6UouwkQcS.ProductsWeight * 2;
                }
                else if (FPvUoRUKUL3.WeightUnit == "03")
                {
                    qT6UouwkQcS.ProductsWeight = qT6UouwkQcS.ProductsWeight * 1000;
                }
            }
            else
            {
                // All other models convert only for unit "02". For example, 1.2 becomes 2.4, and
                // other unit codes leave the weight unchanged.
                if (FPvUoRUKUL3.WeightUnit == "02")
                {
                    qT6UouwkQcS.ProductsWeight = qT6UouwkQcS.ProductsWeight * 2;
                }
            }

            return qT6UouwkQcS;

        }

        private void PrepareLabel(double price, double weight, double tare, int decimalMode, int copies, int templateIndex, int field6, int field7, int field8, int field9, int options)
        {
            // Reads JucUoVVYJdD at templateIndex and discards the value, so the call throws when
            // the index is out of range.
            _ = JucUoVVYJdD[templateIndex];
        }

        /// <summary>
        /// 电子秤数据初始化
        /// </summary>
        public void ComWeightInit()
        {
            // Clears gyaUpzFtcfo along with the reading. Zeroed fields and WeightSuccess false
            // mean the stale serial result cannot be reused.
            gyaUpzFtcfo = false;
            qT6UouwkQcS.ProductsWeight = decimal.Zero;
            qT6UouwkQcS.ProductsTotal = decimal.Zero;
            qT6UouwkQcS.WeightSuccess = false;
        }

        /// <summary>
        /// Resets the library-side reading rfMUo6iFwH0 in the same way but leaves gyaUpzFtcfo
        /// untouched.
        /// </summary>
        public void DllWeightInit()
        {
            rfMUo6iFwH0.ProductsWeight = decimal.Zero;
            rfMUo6iFwH0.ProductsTotal = decimal.Zero;
            rfMUo6iFwH0.WeightSuccess = false;
        }
    }
}
