/*
 * Closes the checkout scale's connection and supplies its serial weight readings from state shared
 * across the partial class. ElecParam holds the configuration, and both methods branch on its
 * port type, initialisation mode, model name and weight unit. The isOpenEle flag links them:
 * taking a serial reading sets it, and closing a connection clears it. WeightDataTarget holds the
 * serial reading and WeightDataTarget1 the library reading, and the two init methods zero them between
 * weighings. Closing returns ElecPortOk, which the close branches fill from the outcome of the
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
        /// Returns ElecPortOk after logging, or false if any close step throws. Only COM-port
        /// configurations are acted on.
        /// </summary>
        public bool AutocloseElecDev()
        {
            try
            {
                if (ElecParam.PortType == "COM")
                {
                    // "1" selects the model-specific native close routine. Any other value closes
                    // the .NET serial port _serialPort directly.
                    if (ElecParam.ElecInitDLL == "1")
                    {
                        // A model name that matches no case changes neither flag, so the method
                        // returns ElecPortOk as it was before the call.
                        switch (ElecParam.ElecName)
                        {
                            case "YT130全自动智能电子秤":
                            case "禾衡称重":
                            case "未知型号1":
                                // The close runs only when isOpenEle is set. These routines
                                // return nothing that is checked, so success is recorded
                                // unconditionally.
                                if (isOpenEle)
                                {
                                    closePS1Port();
                                    destoryPS1Comm();
                                    isOpenEle = false;
                                    ElecPortOk = true;
                                }
                                break;
                            case "其它定制型号":
                                if (isOpenEle)
                                {
                                    DingJianOS2New.__Close();
                                    isOpenEle = false;
                                    ElecPortOk = true;
                                }
                                break;
                            case "上海三民":
                                if (isOpenEle)
                                {
                                    // Here the close routine's own result becomes the value the
                                    // method returns.
                                    ElecPortOk = CloseADCom();
                                    isOpenEle = false;
                                }
                                break;
                            case "EB3068视算电子秤":
                                if (isOpenEle)
                                {
                                    ElecPortOk = Disconnect_pc();
                                    isOpenEle = false;
                                }
                                break;
                            case "视算系列称重电子秤(PC)":
                            case "未知型号2":
                                if (isOpenEle)
                                {
                                    ElecPortOk = EB_Disconnect();
                                    isOpenEle = false;
                                }
                                break;
                            case "新视觉":
                                if (isOpenEle)
                                {
                                    // The native call returns an integer, and only 1 counts as a
                                    // successful close.
                                    ElecPortOk = pcbox_CloseComm() == 1;
                                    isOpenEle = false;
                                }
                                break;
                            case "未知型号3":
                                if (isOpenEle)
                                {
                                    ElecPortOk = CloseADCom();
                                    isOpenEle = false;
                                }
                                break;
                            case "AICS3260智能电子秤":
                                if (isOpenEle)
                                {
                                    ElecPortOk = CloseDevice();
                                    isOpenEle = false;
                                }
                                break;
                            case "天瑞AD-DA转换器-标准型(Demo)":
                                if (isOpenEle)
                                {
                                    CloseACSSCom();
                                    isOpenEle = false;
                                    ElecPortOk = true;
                                }
                                break;
                            case "天瑞AD-DA转换器-带透传(Demo)":
                                if (isOpenEle)
                                {
                                    isOpenEle = false;
                                    ElecPortOk = true;
                                }
                                break;
                            case "天瑞AD-DA转换器-标准型电子秤":
                                if (isOpenEle)
                                {
                                    CloseACS373Com();
                                    isOpenEle = false;
                                    ElecPortOk = true;
                                }
                                break;
                            case "未知型号4":
                                if (isOpenEle)
                                {
                                    OPO_Close();
                                    isOpenEle = false;
                                    ElecPortOk = true;
                                }
                                break;
                        }
                    }
                    else
                    {
                        // Both buffers are emptied before Close, so unsent and unread bytes are
                        // dropped, and the flags record the close.
                        if (_serialPort != null)
                        {
                            if (_serialPort.IsOpen)
                            {
                                _serialPort.DiscardInBuffer();
                                _serialPort.DiscardOutBuffer();
                                _serialPort.Close();
                                isOpenEle = false;
                                ElecPortOk = true;
                            }

                        }

                        if (_serialPort != null)
                        {
                            if (_serialPort.IsOpen)
                            {
                                _serialPort.DiscardInBuffer();
                                _serialPort.DiscardOutBuffer();
                                _serialPort.Close();
                            }

                        }
                    }
                }
                else
                {
                    // Without a COM port there is nothing to close, so the flags are cleared and
                    // false is returned.
                    isOpenEle = false;
                    ElecPortOk = false;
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
            return ElecPortOk;

        }

        /// <summary>
        /// Optionally polls a serial scale, then returns a copy of WeightDataTarget whose weight is
        /// converted to the configured unit. The shared object keeps the reading as received.
        /// </summary>
        public WeightData ElecGetWeightCom()
        {

            // Polling applies only to models whose name contains the serial-scale marker, and only
            // while the port is open.
            if (ElecParam.ElecName.Contains("串口电子秤") && _serialPort.IsOpen)
            {
                ElecParam.ElecGetCmd = "02";
                string cmdOrder = new string('P', 1);
                if (!string.IsNullOrWhiteSpace(cmdOrder))
                {
                    _serialPort.Write(cmdOrder);
                }
                // Marks the connection as active, which AutocloseElecDev checks before it closes
                // the port.
                isOpenEle = true;
                // Waits 200 ms after the single-character write. The method then returns the
                // stored reading and does not itself read from the port.
                Thread.Sleep(200);
            }

            WeightData unitWeight = new WeightData { ProductsWeight = WeightDataTarget.ProductsWeight, ProductsTotal = WeightDataTarget.ProductsTotal, WeightSuccess = WeightDataTarget.WeightSuccess };
            // The 禾衡 model scales by 2 for unit "02" and by 1000 for unit "03". For example, a
            // stored 0.75 becomes 1.5 or 750.
            if (ElecParam.ElecName.Contains("禾衡"))
            {
                if (ElecParam.WeightUnit == "02")
                {
                    unitWeight.ProductsWeight = unitWeight.ProductsWeight * 2;
                }
                else if (ElecParam.WeightUnit == "03")
                {
                    unitWeight.ProductsWeight = unitWeight.ProductsWeight * 1000;
                }
            }
            else
            {
                // All other models convert only for unit "02". For example, 1.2 becomes 2.4, and
                // other unit codes leave the weight unchanged.
                if (ElecParam.WeightUnit == "02")
                {
                    unitWeight.ProductsWeight = unitWeight.ProductsWeight * 2;
                }
            }

            return unitWeight;

        }

        private void PrepareLabel(double price, double weight, double tare, int decimalMode, int copies, int templateIndex, int field6, int field7, int field8, int field9, int options)
        {
            // Reads queryMatcher at templateIndex and discards the value, so the call throws when
            // the index is out of range.
            _ = queryMatcher[templateIndex];
        }

        /// <summary>
        /// 电子秤数据初始化
        /// </summary>
        public void ComWeightInit()
        {
            // Clears GlobalWeightYoudian along with the reading. Zeroed fields and WeightSuccess false
            // mean the stale serial result cannot be reused.
            GlobalWeightYoudian = false;
            WeightDataTarget.ProductsWeight = decimal.Zero;
            WeightDataTarget.ProductsTotal = decimal.Zero;
            WeightDataTarget.WeightSuccess = false;
        }

        /// <summary>
        /// Resets the library-side reading WeightDataTarget1 in the same way but leaves GlobalWeightYoudian
        /// untouched.
        /// </summary>
        public void DllWeightInit()
        {
            WeightDataTarget1.ProductsWeight = decimal.Zero;
            WeightDataTarget1.ProductsTotal = decimal.Zero;
            WeightDataTarget1.WeightSuccess = false;
        }
    }
}
