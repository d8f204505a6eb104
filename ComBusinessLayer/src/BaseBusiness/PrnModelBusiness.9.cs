/*
 * Opens the cash drawer by turning a comma-separated list of character codes into a command string
 * and sending it by the route that DG9A84IXpvh selects. The routes are a raw send to printer
 * tt3A8K1MtFm, a serial port write, a handle write through PrnModelBusiness's LCVUh8QaIT1,
 * MwZUhDQM0KX and lEmUhu0WBIc, a helper program in the application folder, or ISmartEvoOpenDrawer.
 * Only the serial route takes its codes from CommBusiness.sysCashBoxScreenParam rather than
 * OwoA8wLM7ti. Every exception ends in the outer catch and is logged, so callers never see a
 * failure.
 */
using ComBusinessLayer.IBaseBusiness;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Text;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrnModelBusiness : IPrnModelBusiness
    {
        private sealed partial class fo
        {
            /// <summary>
            /// 钱箱弹出
            /// </summary>
            internal void OpenCashBox()
            {
                try
                {
                    // Split never returns an empty array for a string, so cmdParts has at least
                    // one element; "27,112" gives two parts, and "x.exe" gives one.
                    string[] cmdParts = OwoA8wLM7ti.Split(new char[] { ',' });
                    string cmd = string.Empty;
                    // When OwoA8wLM7ti equals this configured value, cmd stays empty; a
                    // non-numeric part is logged and leaves cmd empty.
                    if (OwoA8wLM7ti != sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1948111527 ^ -1948147305))
                    {
                        try
                        {
                        foreach (string part in cmdParts)
                        {
                            // Each number becomes one char, so "27,112" yields a two-character
                            // string with codes 27 and 112.
                            cmd += ((char)int.Parse(part)).ToString();
                        }
                        }
                        catch (FormatException ex)
                        {
                            cmd = string.Empty;
                            SeviceLayer.Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(871537072 ^ 871437440) + ex.Message);
                        }
                    }

                    if (DG9A84IXpvh == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-849667580 ^ -849832226))
                    {
                        // Several parts are treated as a code list, while a single part is treated
                        // as a program path to launch.
                        if (cmdParts.Length > 1)
                        {
                            SeviceLayer.ServiceHelper.RawPrinterHelper.SendStringToPrinter(tt3A8K1MtFm, cmd);
                        }
                        else if (cmdParts.Length == 1)
                        {
                            try
                            {
                                // A failed launch on this route is logged.
                                Process.Start(cmdParts[0]);
                            }
                            catch (Exception ex)
                            {
                                SeviceLayer.Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1692260050 ^ 1692319208) + ex.Message);
                            }
                        }
                        else
                        {
                            SeviceLayer.Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1856064154 ^ -1856161394));
                        }
                    }
                    //串口
                    else if (DG9A84IXpvh.Contains(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1266547126 ^ 1266435808)))
                    {
                        // The port object is created once, kept in muDA8lnr7Tm.V1pUhZ9ues6 and
                        // reused on later calls; DG9A84IXpvh is the port name, and a non-numeric
                        // PrnBaud throws.
                        if (muDA8lnr7Tm.V1pUhZ9ues6 == null)
                        {
                            SeviceLayer.Log4NetService.NotesToFile(unchecked(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1626420551 - -1359527282 ^ -1308976725) + DG9A84IXpvh + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(789247299 + 1582116951 ^ -1923507642) + CommBusiness.sysPrnParam.PrnBaud));
                            muDA8lnr7Tm.V1pUhZ9ues6 = new SerialPort(DG9A84IXpvh, int.Parse(CommBusiness.sysPrnParam.PrnBaud), Parity.None, 8);
                        }
                        // Open throws if the port is missing or busy, which lands in the outer
                        // catch.
                        if (!muDA8lnr7Tm.V1pUhZ9ues6.IsOpen)
                        {
                            muDA8lnr7Tm.V1pUhZ9ues6.Open();
                        }
                        if (muDA8lnr7Tm.V1pUhZ9ues6.IsOpen)
                        {
                            try
                            {
                            // This route reads its own code list from OpenCashierBoxCmd, not
                            // OwoA8wLM7ti.
                            string[] boxCmdParts = CommBusiness.sysCashBoxScreenParam.OpenCashierBoxCmd.Split(new char[] { ',' });
                            if (boxCmdParts.Length > 1)
                            {
                                string boxCmd = string.Empty;
                                foreach (string part in boxCmdParts)
                                {
                                    boxCmd += ((char)int.Parse(part)).ToString();
                                }
                                // Write(string) encodes with the port's Encoding, set to Latin-1
                                // so each code up to 255 is sent as one byte.
                                muDA8lnr7Tm.V1pUhZ9ues6.Encoding = Encoding.GetEncoding(28591);
                                muDA8lnr7Tm.V1pUhZ9ues6.Write(boxCmd);
                                SeviceLayer.Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-932806319 ^ -932844935) + boxCmd);
                            }
                            else if (boxCmdParts.Length == 1)
                            {
                                try
                                {
                                    Process.Start(boxCmdParts[0]);
                                }
                                catch (Exception ex)
                                {
                                    SeviceLayer.Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1692260050 ^ 1692319208) + ex.Message);
                                }
                            }
                            }
                            finally
                            {
                            if (muDA8lnr7Tm.V1pUhZ9ues6 != null)
                            {
                                // Closing after each use frees the port, and the next call reopens
                                // the same object.
                                muDA8lnr7Tm.V1pUhZ9ues6.Close();
                            }
                            }
                        }
                    }
                    else if (DG9A84IXpvh.Contains(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(~875850639 ^ -875943152)))
                    {
                        // The returned handle is kept in YJuUhMQv8Dc, and -1 is treated as
                        // failure.
                        muDA8lnr7Tm.YJuUhMQv8Dc = PrnModelBusiness.LCVUh8QaIT1(DG9A84IXpvh, 1073741824u, 0, 0, 3, 0, 0);
                        // This route sends cmd built from OwoA8wLM7ti, keeping only the low 8 bits
                        // of each char.
                        byte[] buffer = new byte[cmd.Length];
                        for (int i = 0; i < cmd.Length; i++)
                        {
                            buffer[i] = (byte)cmd[i];
                        }
                        if (muDA8lnr7Tm.YJuUhMQv8Dc != -1)
                        {
                            PrnModelBusiness.YnieWEA8VPMmvyhP3KyA overlapped = default(PrnModelBusiness.YnieWEA8VPMmvyhP3KyA);
                            int written = 0;
                            // The written count is not read after the call.
                            PrnModelBusiness.MwZUhDQM0KX(muDA8lnr7Tm.YJuUhMQv8Dc, buffer, buffer.Length, ref written, ref overlapped);
                        }
                        // The handle is released after the write attempt.
                        PrnModelBusiness.lEmUhu0WBIc(muDA8lnr7Tm.YJuUhMQv8Dc);
                    }
                    else if (DG9A84IXpvh == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1407081341 ^ -1407047553))
                    {
                        // If the helper program is absent, the method returns quietly with nothing
                        // logged.
                        if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1602672763 ^ 1602573687)))
                        {
                            return;
                        }
                        Process.Start(AppDomain.CurrentDomain.BaseDirectory + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1781418102 ^ -1781384570));
                    }
                    else if (DG9A84IXpvh == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-904316457 ^ -904219401) && CommBusiness.sysElecParam.ElecName == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1948111527 ^ -1948058279))
                    {
                        // This runs only when both the route and ElecName match their configured
                        // values.
                        PrnModelBusiness.ISmartEvoOpenDrawer();
                    }
                }
                catch (Exception e)
                {
                    // Only the message is logged, and the method never rethrows.
                    SeviceLayer.Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(871537072 ^ 871437440) + e.Message);
                }
            }
        }
    }
}
