/*
 * Opens the cash drawer in the background and picks a route from the shared CommBusiness settings:
 * through the connected scale, through a serial port, or through the printer. PushCashBoxHandle is
 * the entry point; it chooses the route and calls one of the private helpers. The serial route
 * reuses one static SerialPort that all instances share.
 */
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using System;
using System.Linq;
using System.Threading.Tasks;
namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    public class CashBoxBusiness : ICashBoxBusiness
    {
        private IDigitalScaleBusiness digitalScaleBusiness = new DigitalScaleBusiness(CommBusiness.digitalScaleParam);
        private IPrnModelBusiness prnModelBusiness = new PrnModelBusiness();

        /// <summary>
        /// Created on first use with the DrawerPort set at that time. Later calls reuse it, so a
        /// changed port name is not picked up while the process runs.
        /// </summary>
        private static System.IO.Ports.SerialPort sp;

        private static readonly object spLock = new object();

        #region 带电子台秤的打开钱箱

        /// <summary>
        /// 钱箱(抽屉)开启处理
        /// </summary>
        public void PushCashBoxHandle()
        {
            // Runs on a thread-pool task, so the caller returns at once and any failure is only
            // logged.
            Task.Run(() =>
            {
                try
                {
                    // A DrawerPort of "NoPort" means no drawer is attached, and the task ends
                    // without doing anything.
                    if ("NoPort".Equals(CommBusiness.displayCashboxParam.DrawerPort))
                    {
                        return;
                    }
                    // A printer port type of 1, or any port name containing "USB", goes to the
                    // scale route, and the COM and printer routes below are then skipped.
                    if (CommBusiness.sysPrnParam.PrnPortType == "1" || CommBusiness.displayCashboxParam.DrawerPort.Contains("USB"))//带有电子台秤-标签切刀
                    {
                        OpenCashBoxFunEleTaiScale();
                    }
                    else
                    {
                        if (CommBusiness.displayCashboxParam.DrawerPort.Contains("COM"))
                        {
                            PrintComSerialPortCmd();
                        }

                        // This check does not depend on the COM check, so a port name that matches
                        // both runs both routes.
                        if (CommBusiness.displayCashboxParam.DrawerPort.Contains("LPT1") || CommBusiness.displayCashboxParam.DrawerPort.Contains("打印机"))
                        {
                            OpenCashBoxFunLPT1Cmd();
                        }



                    }


                }
                catch (Exception exc)
                {
                    SeviceLayer.Log4NetService.NotesToFile("PushCashBoxHandle异常" + exc.Message);
                }

            });
        }

        /// <summary>
        /// 电子秤主机,标签打印机切刀器开启钱箱
        /// </summary>
        private void OpenCashBoxFunEleTaiScale()
        {
            try
            {
                // The scale's drawer call is chosen by the configured scale name: one specific
                // name uses NewISmartEvoOpenDrawer, and every other name uses NewACSOpenDrawer.
                if (CommBusiness.digitalScaleParam.ElecName == "友强")
                {
                    digitalScaleBusiness.NewISmartEvoOpenDrawer();
                }
                else
                {
                    digitalScaleBusiness.NewACSOpenDrawer();
                }
            }
            catch (Exception exc)
            {
                SeviceLayer.Log4NetService.NotesToFile("电子秤开启钱箱异常:" + exc.Message);
            }
        }
        #endregion

        #region 关于钱箱处理方法

        /// <summary>
        /// 标签打印机切刀器钱箱Port=LPT1管理
        /// </summary>
        private void OpenCashBoxFunLPT1Cmd()
        {
            // Passes on the port, the printer driver name (null when mSystemParam is null) and the
            // configured command.
            prnModelBusiness.OpenDrawerCmd(CommBusiness.displayCashboxParam.DrawerPort, CommBusiness.mSystemParam?.PrintDriverName, CommBusiness.displayCashboxParam.DrawerCommand);
        }
        /// <summary>
        /// 标签打印机切刀器钱箱Port=COM管理
        /// </summary>
        private void OpenCashBoxFunComCmd()
        {

        }

        /// <summary>
        /// /USB口开启钱箱
        /// </summary>
        private void OpenCashBoxFunUsbCmd()
        {

        }

        /// <summary>
        /// 串口直接连接钱箱指令ID是1开始
        /// </summary>
        private void PrintComSerialPortCmd()
        {
            lock (spLock)
            {
            try
            {
                if (sp == null)
                {

                    SeviceLayer.Log4NetService.NotesToFile("钱箱端口：" + CommBusiness.displayCashboxParam.DrawerPort);
                    // Uses 9600 baud, no parity and 8 data bits, with the SerialPort default of
                    // one stop bit.
                    sp = new System.IO.Ports.SerialPort(CommBusiness.displayCashboxParam.DrawerPort, 9600, System.IO.Ports.Parity.None, 8);
                }

                if (!sp.IsOpen)
                {
                    sp.Open();
                }

                if (sp.IsOpen)
                {
                    // DrawerCommand is a comma-separated list of decimal character codes. For
                    // example, "65,66" parses to 65 and 66 and is written as the two-character
                    // string "AB".
                    var strhex = CommBusiness.displayCashboxParam.DrawerCommand.Split(',');
                    if (strhex.Length > 1)
                    {
                        string charCmd = string.Empty;
                        foreach (var item in strhex)
                        {
                            charCmd += (char)int.Parse(item);
                        }
                        sp.Write(charCmd);
                        SeviceLayer.Log4NetService.NotesToFile2("COMX打印钱箱指令：" + charCmd);
                    }
                    else if (strhex.Length == 1)
                    {
                        try
                        {
                            // With no comma, Split returns the whole text as a single element.
                            // That text is started as a process instead of being written to the
                            // port.
                            System.Diagnostics.Process.Start(strhex[0]);
                        }
                        catch (Exception exc)
                        {
                            SeviceLayer.Log4NetService.NotesToFile("串口钱箱指令出错:" + exc.Message);
                        }
                    }
                    // The port is closed after every send and opened again by the next call.
                    if (sp != null)
                    {
                        sp.Close();
                    }
                }
            }
            catch (Exception exc)
            {
                SeviceLayer.Log4NetService.NotesToFile("串口钱箱异常:" + exc.Message);
                if (sp != null && sp.IsOpen)
                {
                    sp.Close();
                }
            }
            }
        }
        #endregion



    }
}
