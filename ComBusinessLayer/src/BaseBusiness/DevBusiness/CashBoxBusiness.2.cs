/*
 * Opens the cash drawer by choosing a route from the configured drawer port and printer port type.
 * A "CS01" port does nothing, and the printer-type or "SK" case asks the digital scale business to
 * open the drawer. A COM port sends the configured command over a serial port shared by every
 * instance, and LPT or USB ports go to the port method. Errors are logged and never rethrown to
 * the caller.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using SeviceLayer;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    /// <summary>
    /// 钱箱业务类
    /// </summary>
    public class CashBoxBusiness : ICashBoxBusiness
    {
        /// <summary>
        /// Built when the instance is built, using the scale parameters that are current at that
        /// moment.
        /// </summary>
        private IDigitalScaleBusiness _iDigitalScaleBusiness = new DigitalScaleBusiness(CommBusiness.digitalScaleParam);
        private IPrnModelBusiness _IPrnModelBusiness = new PrnModelBusiness();

        public void PushCashBoxHandle()
        {
            try
            {
                if ("CS01".Equals(CommBusiness.displayCashboxParam.DrawerPort))
                {
                    return;
                }
                // Checked before the COM, LPT and USB tests, so a matching printer type wins even
                // when the port name also contains "COM".
                if (CommBusiness.sysPrnParam.PrnPortType == "BIXOLON_R420U1" || CommBusiness.displayCashboxParam.DrawerPort.Contains("SK"))//天微智能打印机
                {
                    TwDrawerOpen();
                }
                else
                {
                    // These two tests are independent, so a port name containing both "COM" and
                    // "USB" runs both routes.
                    if (CommBusiness.displayCashboxParam.DrawerPort.Contains("COM")) //电脑串口
                    {
                        PcSerial();
                    }
                    if (CommBusiness.displayCashboxParam.DrawerPort.Contains("LPT") || CommBusiness.displayCashboxParam.DrawerPort.Contains("USB"))
                    {
                        PortDrawerOpen();
                    }
                }
            }
            catch (Exception ex)
            {
                // The caller gets no sign of failure; only the log records it.
                Log4NetService.NotesToFile("打开钱箱异常原因：" + ex.Message);
            }


        }


        /// <summary>
        /// 电脑串口
        /// </summary>
        private static SerialPort SerialPort;
        /// <summary>
        /// Sends the drawer command over the shared serial port, then closes the port so the next
        /// call opens it again.
        /// </summary>
        private void PcSerial()
        {
            try
            {
                if (SerialPort == null)
                {
                    Log4NetService.NotesToFile("钱箱串口：" + CommBusiness.displayCashboxParam.DrawerPort);
                    // Created only once because the field is static, so the port name is fixed by
                    // the first call and later changes to DrawerPort are not picked up.
                    SerialPort = new SerialPort(CommBusiness.displayCashboxParam.DrawerPort, 9600, Parity.None, 8);
                }
                if (!SerialPort.IsOpen)
                {
                    SerialPort.Open();
                }

                if (SerialPort.IsOpen)
                {
                    string[] drawerCommands = CommBusiness.displayCashboxParam.DrawerCommand.Split(',');
                    // Only a comma-separated list is sent as bytes; a single entry is passed to
                    // Process.Start instead.
                    if (drawerCommands.Length > 1)
                    {
                        string DrawerCommandStr = string.Empty;
                        foreach (string drawerCommand in drawerCommands)
                        {
                            // Each decimal code becomes one character, so "1,2,3" gives a
                            // three-character string with codes 1, 2 and 3.
                            DrawerCommandStr += ((char)int.Parse(drawerCommand)).ToString();
                        }
                        SerialPort.Write(DrawerCommandStr);  // 发送指令
                        Log4NetService.NotesToFile2("打开钱箱指令：" + DrawerCommandStr);
                    }
                    else if (drawerCommands.Length == 1)
                    {
                        try
                        {
                            Process.Start(drawerCommands[0]);
                        }
                        catch (Exception ex)
                        {
                            Log4NetService.NotesToFile("串口打开钱箱异常原因：" + ex.Message);
                        }
                    }
                    if (SerialPort != null)
                    {
                        SerialPort.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("串口打开钱箱异常原因：" + ex.Message);
                // Closing here after a failure lets the next call reopen the port.
                if (SerialPort != null && SerialPort.IsOpen)
                {
                    SerialPort.Close();
                }
            }
        }

        /// <summary>
        /// 电脑端口
        /// </summary>
        private void PortDrawerOpen()
        {

        }

        /// <summary>
        /// 天微智能电子秤
        /// </summary>
        private void TwDrawerOpen()
        {
            try
            {
                // The scale name chooses which drawer-open call the scale business gets.
                if (CommBusiness.digitalScaleParam.ElecName == "SMART-EVO秤")
                {
                    _iDigitalScaleBusiness.NewISmartEvoOpenDrawer();
                }
                else
                {
                    _iDigitalScaleBusiness.NewACSOpenDrawer();
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("电子秤打开钱箱异常原因：" + ex.Message);
            }
        }

        /// <summary>
        /// 开启钱箱,共享打印机
        /// </summary>
        private void SharePrintOpenDrawer()
        {
            // Hands the drawer port, printer name and raw command string to the print model
            // business.
            _IPrnModelBusiness.OpenDrawerCmd(CommBusiness.displayCashboxParam.DrawerPort, CommBusiness.PrinterName, CommBusiness.displayCashboxParam.DrawerCommand);
        }


        /// <summary>
        /// 钱箱属性方式
        /// </summary>
        private void PropertyOpenDrawer()
        {


        }

    }



}
