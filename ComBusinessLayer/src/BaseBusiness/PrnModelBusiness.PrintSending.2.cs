/*
 * Turns a list of ticket lines into one printer command stream and sends it by one of four routes:
 * a shared SerialPort, a raw port handle held in YJuUhMQv8Dc, a TCP socket on port 9100, or
 * RawPrinterHelper with a printer name. Each print method works in the same order: optional head
 * logo bitmap, then for every line a font-size command chosen by the page type followed by the
 * text in Encoding.Default plus a newline, then an optional end logo, feed, cut and an optional beep.
 * The parts are merged with byteMerger before sending. Failures are logged and returned as
 * PrnError rather than thrown, and the cash drawer is driven on its own background thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Threading;
using ComBusinessLayer.IBaseBusiness;
using Models.PrintModels;
using SeviceLayer;
using SeviceLayer.ServiceHelper;
using System.Net.Sockets;
using System.Text;
using System.Net;

namespace ComBusinessLayer.BaseBusiness
{
	public partial class PrnModelBusiness : IPrnModelBusiness
	{
		private EnumPrinterStatus PrintBySerialPort(List<PrnTicketInfo> prnLines, PrinterParam prnPara)
		{
			try
			{
				// The SerialPort in V1pUhZ9ues6 is created once and reused, so the port name and
				// baud read on the first call stay in force for later calls; it is closed after
				// each print but kept for reopening.
				if (V1pUhZ9ues6 == null)
				{
					SeviceLayer.Log4NetService.NotesToFile2("初始化串口" + prnPara.PrnPort + "--->" + prnPara.PrnPort + "--->" + prnPara.PrnBaud);
					V1pUhZ9ues6 = new SerialPort(prnPara.PrnPort, int.Parse(prnPara.PrnBaud), Parity.None, 8);
				}
				if (!V1pUhZ9ues6.IsOpen)
				{
					V1pUhZ9ues6.Open();
				}
			}
			catch
			{
			}
			if (V1pUhZ9ues6 != null && V1pUhZ9ues6.IsOpen)
			{
				List<byte[]> list = new List<byte[]>();
				byte[] array = null;
				try
				{
					// The head logo is written to the port at once, ahead of the text, rather than
					// being merged into the command list.
					if (File.Exists(prnPara.HeadLogoUrl) && !string.IsNullOrWhiteSpace(prnPara.HeadLogoUrl))
					{
						Image headImage = Image.FromFile(prnPara.HeadLogoUrl);
						Bitmap printImage = new Bitmap(headImage);
						headImage.Dispose();
						byte[] buffer = null;
						byte[] array2 = null;
						buffer = PrinterCmdUtilsHelper.bmpToByte(printImage);
						printImage.Dispose();
						array2 = Encoding.Default.GetBytes("\n");
						this.V1pUhZ9ues6.Write(buffer, 0, buffer.Length);
						this.V1pUhZ9ues6.Write(array2, 0, array2.Length);
					}
					string text = "";
					foreach (PrnTicketInfo PrnLine in prnLines)
					{
						text = PrnLine.sPrnLineStr;
						list.Add(PrinterCmdUtilsHelper.fontSetTimes(PrnLine.iHeigtTimes.Value));
						list.Add(Encoding.Default.GetBytes(text + "\n"));
					}
					array = PrinterCmdUtilsHelper.byteMerger(list);
					// The merged bytes are decoded to text, split on '\n' and each piece is
					// re-encoded and written. A 0x0A is written after every piece but the last, so
					// "A\nB\n" splits into "A", "B", "" and is sent as A, LF, B, LF.
					string[] array3 = Encoding.Default.GetString(array).Split('\n');
					int num2 = 0;
					string[] array4 = array3;
					foreach (string text2 in array4)
					{
						num2++;
						byte[] array5 = new byte[text2.Length];
						array5 = Encoding.Default.GetBytes(text2);
						this.V1pUhZ9ues6.Write(array5, 0, array5.Length);
						if (num2 != array3.Length)
						{
							byte[] array6 = new byte[1] { 10 };
							this.V1pUhZ9ues6.Write(array6, 0, 1);
						}
					}
					// The end logo is written after the text and before the feed and the cut.
					if (File.Exists(prnPara.EndLogoUrl) && !string.IsNullOrWhiteSpace(prnPara.EndLogoUrl))
					{
						Image endImage = Image.FromFile(prnPara.EndLogoUrl);
						Bitmap printImage2 = new Bitmap(endImage);
						endImage.Dispose();
						byte[] buffer2 = null;
						byte[] array7 = null;
						buffer2 = PrinterCmdUtilsHelper.bmpToByte(printImage2);
						printImage2.Dispose();
						array7 = Encoding.Default.GetBytes("\n");
						this.V1pUhZ9ues6.Write(buffer2, 0, buffer2.Length);
						this.V1pUhZ9ues6.Write(array7, 0, array7.Length);
					}
					list.Clear();
					try
					{
						// A FeedingEndLines that is not an integer keeps the default 3. For
						// example, "2" gives nextLine(5).
						int num = 3;
						if (!int.TryParse(prnPara.FeedingEndLines, out num)) { num = 3; }
						list.Add(PrinterCmdUtilsHelper.nextLine(num + 3));
					}
					catch
					{
					}
					list.Add(PrinterCmdUtilsHelper.feedPaperCutPartial());
					array = PrinterCmdUtilsHelper.byteMerger(list);
					this.V1pUhZ9ues6.Write(array, 0, array.Length);
				}
				catch (Exception ex)
				{
					SeviceLayer.Log4NetService.NotesToFile("打印异常" + ex.Message);
					return EnumPrinterStatus.PrnError;
				}
				finally
				{
					// The port is closed on every path that got past the open, including after an
					// exception, which still returns PrnError.
					if (V1pUhZ9ues6 != null)
					{
						V1pUhZ9ues6.Close();
					}
				}
				return EnumPrinterStatus.Normal;
			}
			return EnumPrinterStatus.PrnError;
		}

		/// <summary>
		/// Same as SendBytesBySocket but waits 50 ms after sending and before closing the socket.
		/// Errors are logged and never reach the caller.
		/// </summary>
		private void SendBytesBySocketWithDelay(string socketIP, int port, byte[] sendCmdByte)
		{
			try
			{
				IPAddress address = IPAddress.Parse(socketIP);
				Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				try
				{
					socket.Connect(new IPEndPoint(address, port));
					socket.Send(sendCmdByte, sendCmdByte.Length, SocketFlags.None);
					Thread.Sleep(50);
				}
				catch (Exception ex)
				{
					SeviceLayer.Log4NetService.NotesToFile(socketIP + "，端口" + port + "打印异常：" + ex.Message);
				}
				finally
				{
					if (socket != null)
					{
						socket.Close();
					}
				}
			}
			catch (Exception ex2)
			{
				SeviceLayer.Log4NetService.NotesToFile("连接打印机异常：" + ex2.Message);
			}
		}

		private void SendBeepCmd(string SocketIP, int Port, PrinterParam prnPara)
		{
			int fmcount = prnPara.fmcount;
			if (fmcount > 0)
			{
				// fmtime is divided by 100, so 2500 becomes 25 before encoding.
				int num = prnPara.fmtime / 100;
				byte[] array = PrinterCmdUtilsHelper.GetBeepCmd();
				byte[] array2 = new byte[array.Length + 3];
				array.CopyTo(array2, 0);
				// For a value from 0 to 99, adding (value / 10) * 6 yields packed BCD: fmcount 12
				// gives 12 + 6 = 18, which is 0x12, and 25 gives 25 + 12 = 37, which is 0x25.
				array2[array.Length] = (byte)((fmcount & 0xFF) + (fmcount & 0xFF) / 10 * 6);
				array2[array.Length + 1] = (byte)((num & 0xFF) + (num & 0xFF) / 10 * 6);
				array2[array.Length + 2] = 3;
				SendBytesBySocketWithDelay(SocketIP, Port, array2);
			}
		}

		private EnumPrinterStatus PrintByNetwork(List<PrnTicketInfo> prnLines, PrinterParam prnPara, t_print_infoDto t_Print_InfoDto)
		{
			// The address is parsed outside the try, so a malformed PrnIPAddress throws out of
			// this method instead of returning PrnError.
			IPAddress address = IPAddress.Parse(prnPara.PrnIPAddress);
			Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			try
			{
				List<byte[]> list = new List<byte[]>();
				byte[] array = null;
				string text = "";
				// Unlike the other routes, this stream starts with init_printer and feeds a single
				// line before the cut, ignoring FeedingEndLines and logos.
				list.Add(PrinterCmdUtilsHelper.init_printer());
				foreach (PrnTicketInfo PrnLine in prnLines)
				{
					text = PrnLine.sPrnLineStr;
					list.Add(PrinterCmdUtilsHelper.fontSetTimes(PrnLine.iHeigtTimes.Value));
					list.Add(Encoding.Default.GetBytes(text + "\n"));
				}
				list.Add(PrinterCmdUtilsHelper.nextLine(1));
				list.Add(PrinterCmdUtilsHelper.feedPaperCutPartial());
				array = PrinterCmdUtilsHelper.byteMerger(list);
				socket.Connect(new IPEndPoint(address, 9100));
				socket.Send(array, array.Length, SocketFlags.None);
			}
			catch (Exception ex)
			{
				SeviceLayer.Log4NetService.NotesToFile("连接打印机异常：" + ex.Message);
				return EnumPrinterStatus.PrnError;
			}
			finally
			{
				if (socket != null)
				{
					socket.Close();
				}
			}
			// The beep is sent only after the print succeeded, on a second connection, and only
			// when fmflag is 1. A beep failure is only logged, so the result stays Normal.
			if (prnPara.fmcount > 0 && prnPara.fmflag == 1)
			{
				SendBeepCmd(prnPara.PrnIPAddress, 9100, prnPara);
			}
			return EnumPrinterStatus.Normal;
		}

		private EnumPrinterStatus PrintByDriver(List<PrnTicketInfo> prnLines, PrinterParam prnPara, string sFilePath = "", string sQrCode = "")
		{
			try
			{
				List<byte[]> list = new List<byte[]>();
				byte[] array = null;
				string text = "";
				// Logos here come from CommBusiness.sysPrnParam, not prnPara. The head logo is
				// scaled to 600 by 600 and the end logo to 300 by 300.
				if (File.Exists(CommBusiness.sysPrnParam.HeadLogoUrl) && !string.IsNullOrWhiteSpace(CommBusiness.sysPrnParam.HeadLogoUrl))
				{
					Image headImage = Image.FromFile(CommBusiness.sysPrnParam.HeadLogoUrl);
					Bitmap printImage = new Bitmap(headImage, 600, 600);
					headImage.Dispose();
					byte[] value2 = null;
					byte[] value3 = null;
					value2 = PrinterCmdUtilsHelper.bmpToByte(printImage);
					printImage.Dispose();
					value3 = Encoding.Default.GetBytes("\n");
					list.Add(value2);
					list.Add(value3);
				}
				foreach (PrnTicketInfo PrnLine in prnLines)
				{
					// A line whose sPrnLogoPath is longer than 5 characters prints only an image,
					// scaled to imagewidth by imageheigth, and its text is skipped. The path is
					// joined to the application base directory and "//" is replaced by two
					// backslashes.
					if (!string.IsNullOrWhiteSpace(PrnLine.sPrnLogoPath) && PrnLine.sPrnLogoPath.Length > 5)
					{
						Image lineImage = Image.FromFile((AppDomain.CurrentDomain.BaseDirectory + PrnLine.sPrnLogoPath).Replace("//", "\\\\"));
						Bitmap printImage2 = new Bitmap(lineImage, PrnLine.imagewidth, PrnLine.imageheigth);
						lineImage.Dispose();
						byte[] array2 = null;
						byte[] value = null;
						array2 = PrinterCmdUtilsHelper.bmpToByte(printImage2);
						printImage2.Dispose();
						value = Encoding.Default.GetBytes("\n");
						list.Add(array2);
						list.Add(value);
						continue;
					}
					text = PrnLine.sPrnLineStr;
					// The Contains checks are tried in order, so a type containing "针打" (such as
					// one containing "24针打") always takes the two-command branch, and "58mm" wins
					// over "英科推优证" here. PrintByPort tests these two the other way round.
					if (prnPara.PrnPageType.Contains("针打"))
					{
						list.Add(PrinterCmdUtilsHelper.ZhenDaCHNfontSetTimes(PrnLine.iHeigtTimes.Value));
						list.Add(PrinterCmdUtilsHelper.ZhenDaENfontSetTimes(PrnLine.iHeigtTimes.Value));
					}
					else if (prnPara.PrnPageType.Contains("58mm"))
					{
						list.Add(PrinterCmdUtilsHelper.fontSetTimes58(PrnLine.iHeigtTimes.Value));
					}
					else if (prnPara.PrnPageType.Contains("英科推优证"))
					{
						list.Add(PrinterCmdUtilsHelper.YanKefontSetTimes(PrnLine.iHeigtTimes.Value));
					}
					else
					{
						list.Add(PrinterCmdUtilsHelper.fontSetTimes(PrnLine.iHeigtTimes.Value));
					}
					list.Add(Encoding.Default.GetBytes(text + "\n"));
					// "多" adds an empty line after every text line to widen row spacing.
					if (prnPara.PrnRowHeightMore == "多")
					{
						list.Add(Encoding.Default.GetBytes("\n"));
					}
				}
				if (File.Exists(sFilePath) && !string.IsNullOrWhiteSpace(sFilePath))
				{
					Image qrImage = Image.FromFile(sFilePath);
					Bitmap printImage3 = new Bitmap(qrImage);
					qrImage.Dispose();
					byte[] array3 = null;
					byte[] value4 = null;
					// A QR image file is converted with the 58mm variant for 58mm pages; the empty
					// string added after it contributes no bytes.
					if (prnPara.PrnPageType.Contains("58mm"))
					{
						array3 = PrinterCmdUtilsHelper.qrCodeBmpToByte58(printImage3);
						value4 = Encoding.Default.GetBytes("");
					}
					else
					{
						array3 = PrinterCmdUtilsHelper.qrCodeBmpToByte(printImage3);
						value4 = Encoding.Default.GetBytes("");
					}
					printImage3.Dispose();
					list.Add(array3);
					list.Add(value4);
				}
				if (!string.IsNullOrWhiteSpace(sQrCode))
				{
					// The QR text is sent as a command string built from control characters and
					// De3Ma24T0h cast to a byte, followed by the code and a line feed, all encoded
					// with Encoding.Default.
					list.Add(Encoding.Default.GetBytes(((char)29).ToString() + "\u0001" + ((char)(byte)De3Ma24T0h).ToString() + ((char)4).ToString() + ((char)8).ToString() + ((char)0).ToString() + sQrCode + ((char)10).ToString()));
				}
				if (File.Exists(CommBusiness.sysPrnParam.EndLogoUrl) && !string.IsNullOrWhiteSpace(CommBusiness.sysPrnParam.EndLogoUrl))
				{
					Image endImage = Image.FromFile(CommBusiness.sysPrnParam.EndLogoUrl);
					Bitmap printImage4 = new Bitmap(endImage, 300, 300);
					endImage.Dispose();
					byte[] value5 = null;
					byte[] value6 = null;
					value5 = PrinterCmdUtilsHelper.bmpToByte(printImage4);
					printImage4.Dispose();
					value6 = Encoding.Default.GetBytes("\n");
					list.Add(value5);
					list.Add(value6);
				}
				try
				{
					int num = 3;
					if (!int.TryParse(prnPara.FeedingEndLines, out num)) { num = 3; }
					list.Add(PrinterCmdUtilsHelper.nextLine(num + 3));
				}
				catch
				{
				}
				// Any type without "24针打" always gets a partial cut. A 24-pin type is cut only
				// when JudgeCutPage is "1", and "新页打" selects the XinYe cut command.
				if (!prnPara.PrnPageType.Contains("24针打"))
				{
					list.Add(PrinterCmdUtilsHelper.feedPaperCutPartial());
				}
				else if (prnPara.JudgeCutPage == "1")
				{
					if (prnPara.PrnPageType.Contains("新页打"))
					{
						list.Add(PrinterCmdUtilsHelper.XinYefeedPaperCutPartial());
					}
					else
					{
						list.Add(PrinterCmdUtilsHelper.feedPaperCutPartial());
					}
				}
				// The beep bytes are added to the same stream, after the cut, encoded as in
				// SendBeepCmd.
				int fmcount = prnPara.fmcount;
				if (fmcount > 0)
				{
					int num2 = prnPara.fmtime / 100;
					byte[] array4 = PrinterCmdUtilsHelper.GetBeepCmd();
					byte[] array5 = new byte[array4.Length + 3];
					array4.CopyTo(array5, 0);
					array5[array4.Length] = (byte)((fmcount & 0xFF) + (fmcount & 0xFF) / 10 * 6);
					array5[array4.Length + 1] = (byte)((num2 & 0xFF) + (num2 & 0xFF) / 10 * 6);
					array5[array4.Length + 2] = 3;
					list.Add(array5);
				}
				array = PrinterCmdUtilsHelper.byteMerger(list);
				RawPrinterHelper.SendBytesToPrinter(prnPara.PrnName, array);
			}
			catch (Exception ex)
			{
				SeviceLayer.Log4NetService.NotesToFile("打印异常" + ex.Message);
				return EnumPrinterStatus.PrnError;
			}
			return EnumPrinterStatus.Normal;
		}

		private bool OpenPort(string portName)
		{
			// A handle of -1 means the open failed. The handle is kept in YJuUhMQv8Dc for
			// WritePort, ReadPort and ClosePort, so OpenPort must come first.
			YJuUhMQv8Dc = LCVUh8QaIT1(portName, 1073741824u, 0, 0, 3, 0, 0);
			if (YJuUhMQv8Dc != -1)
			{
				return true;
			}
			return false;
		}

		private bool WritePort(byte[] data)
		{
			if (YJuUhMQv8Dc != -1)
			{
				YnieWEA8VPMmvyhP3KyA lpOverlapped = default(YnieWEA8VPMmvyhP3KyA);
				int lpNumberOfBytesWritten = 0;
				// Writes all bytes in one call with a default YnieWEA8VPMmvyhP3KyA value and
				// returns the call's result.
				return MwZUhDQM0KX(YJuUhMQv8Dc, data, data.Length, ref lpNumberOfBytesWritten, ref lpOverlapped);
			}
			return false;
		}

		private string ReadPort()
		{
			// Three bytes are read and each is appended as its decimal text with no separator, so
			// {18, 0, 0} becomes "1800". The result is only logged by PrintByPort.
			byte[] array = new byte[3];
			string text = string.Empty;
			int lpNumberOfBytesRead = 0;
			tFaUhR2lJ1N(YJuUhMQv8Dc, array, 3, ref lpNumberOfBytesRead, 0);
			if (array != null)
			{
				byte[] array2 = array;
				foreach (byte b in array2)
				{
					text += b.ToString();
				}
			}
			return text;
		}

		private bool ClosePort()
		{
			return lEmUhu0WBIc(YJuUhMQv8Dc);
		}

		private EnumPrinterStatus PrintByPort(List<PrnTicketInfo> prnLines, PrinterParam prnPara)
		{
			SeviceLayer.Log4NetService.NotesToFile("端口打印" + prnPara.PrnPort);
			if (!OpenPort(prnPara.PrnPort))
			{
				return EnumPrinterStatus.PrnError;
			}
			string text = "";
			// The status read is skipped for page types containing "ESCPOS标准".
			if (!prnPara.PrnPageType.Contains("ESCPOS标准"))
			{
				text = ReadPort();
			}
			SeviceLayer.Log4NetService.NotesToFile("打印机信息" + text);
			List<byte[]> list = new List<byte[]>();
			byte[] array = null;
			try
			{
				if (File.Exists(prnPara.HeadLogoUrl) && !string.IsNullOrWhiteSpace(prnPara.HeadLogoUrl))
				{
					Image headImage = Image.FromFile(prnPara.HeadLogoUrl);
					Bitmap printImage = new Bitmap(headImage);
					headImage.Dispose();
					byte[] value = null;
					byte[] value2 = null;
					value = PrinterCmdUtilsHelper.bmpToByte(printImage);
					printImage.Dispose();
					value2 = Encoding.Default.GetBytes("\n");
					list.Add(value);
					list.Add(value2);
				}
				string text2 = "";
				foreach (PrnTicketInfo PrnLine in prnLines)
				{
					text2 = PrnLine.sPrnLineStr;
					if (prnPara.PrnPageType.Contains("针打"))
					{
						list.Add(PrinterCmdUtilsHelper.ZhenDaCHNfontSetTimes(PrnLine.iHeigtTimes.Value));
						list.Add(PrinterCmdUtilsHelper.ZhenDaENfontSetTimes(PrnLine.iHeigtTimes.Value));
					}
					else if (prnPara.PrnPageType.Contains("英科推优证"))
					{
						list.Add(PrinterCmdUtilsHelper.YanKefontSetTimes(PrnLine.iHeigtTimes.Value));
					}
					else if (prnPara.PrnPageType.Contains("58mm"))
					{
						// Among 58mm types, a name containing "misu58mm测试" uses KP58fontSetTimes58
						// instead of fontSetTimes58.
						if (prnPara.PrnPageType.Contains("misu58mm测试"))
						{
							list.Add(PrinterCmdUtilsHelper.KP58fontSetTimes58(PrnLine.iHeigtTimes.Value));
						}
						else
						{
							list.Add(PrinterCmdUtilsHelper.fontSetTimes58(PrnLine.iHeigtTimes.Value));
						}
					}
					else
					{
						list.Add(PrinterCmdUtilsHelper.fontSetTimes(PrnLine.iHeigtTimes.Value));
					}
					list.Add(Encoding.Default.GetBytes(text2 + "\n"));
					if (prnPara.PrnRowHeightMore == "多")
					{
						list.Add(Encoding.Default.GetBytes("\n"));
					}
				}
				// Here the end logo comes before the feed and the cut and is followed by ten newlines.
				if (File.Exists(prnPara.EndLogoUrl) && !string.IsNullOrWhiteSpace(prnPara.EndLogoUrl))
				{
					Image endImage = Image.FromFile(prnPara.EndLogoUrl);
					Bitmap printImage2 = new Bitmap(endImage);
					endImage.Dispose();
					byte[] value3 = null;
					byte[] value4 = null;
					value3 = PrinterCmdUtilsHelper.bmpToByte(printImage2);
					printImage2.Dispose();
					value4 = Encoding.Default.GetBytes("\n\n\n\n\n\n\n\n\n\n");
					list.Add(value3);
					list.Add(value4);
				}
				try
				{
					int num = 3;
					if (!int.TryParse(prnPara.FeedingEndLines, out num)) { num = 3; }
					list.Add(PrinterCmdUtilsHelper.nextLine(num + 3));
				}
				catch
				{
				}
				if (!prnPara.PrnPageType.Contains("24针打"))
				{
					list.Add(PrinterCmdUtilsHelper.feedPaperCutPartial());
				}
				else if (prnPara.JudgeCutPage == "1")
				{
					if (prnPara.PrnPageType.Contains("新页打"))
					{
						list.Add(PrinterCmdUtilsHelper.XinYefeedPaperCutPartial());
					}
					else
					{
						list.Add(PrinterCmdUtilsHelper.feedPaperCutPartial());
					}
				}
				array = PrinterCmdUtilsHelper.byteMerger(list);
				if (!WritePort(array))
				{
					SeviceLayer.Log4NetService.NotesToFile("打印异常");
					return EnumPrinterStatus.PrnError;
				}
			}
			catch (Exception ex)
			{
				SeviceLayer.Log4NetService.NotesToFile("打印异常" + ex.Message);
				return EnumPrinterStatus.PrnError;
			}
			finally
			{
				// ClosePort runs even when the write threw.
				ClosePort();
			}
			return EnumPrinterStatus.Normal;
		}

		/// <summary>
		/// Opens a fresh TCP connection per call, sends the bytes and closes it. Errors are logged
		/// and never reach the caller.
		/// </summary>
		private void SendBytesBySocket(string socketIP, int port, byte[] sendCmdByte)
		{
			try
			{
				IPAddress address = IPAddress.Parse(socketIP);
				Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				try
				{
					socket.Connect(new IPEndPoint(address, port));
					socket.Send(sendCmdByte, sendCmdByte.Length, SocketFlags.None);
				}
				catch (Exception ex)
				{
					SeviceLayer.Log4NetService.NotesToFile(socketIP + "，端口" + port.ToString() + "打印异常：" + ex.Message);
				}
				finally
				{
					if (socket != null)
					{
						socket.Close();
					}
				}
			}
			catch (Exception ex2)
			{
				SeviceLayer.Log4NetService.NotesToFile("连接打印机异常：" + ex2.Message);
			}
		}

		public void OpenDrawerCmd(string sDrawerPortType, string sPrintName, string sSendCmd)
		{
			// The arguments are copied into locals that the thread delegate captures.
			string sendCmd = sSendCmd;
			string drawerPortType = sDrawerPortType;
			string printName = sPrintName;
			PrnModelBusiness thisPtr = this;
			// "[不开钱箱]" disables the drawer entirely and no thread is started.
			if (!(drawerPortType == "[不开钱箱]"))
			{
				Thread thread = new Thread(delegate
				{
					byte[] array = new byte[8];
					// Only fetching the drawer command from CommBusiness is serialized under
					// @object; sending happens outside the lock.
					lock (@object)
					{
						CommBusiness commBusiness = new CommBusiness();
						array = commBusiness.OtherGetOpenDrawerCmdBySID(sendCmd);
					}
					if (drawerPortType != null)
					{
						// "USB" sends the command by printer name. "LPT1" sends it over TCP port
						// 9100 to the address from the sFZHoXAlGc9DaFUNueWp lookup. Any other
						// value has "COM" removed and the rest parsed as the port number, so
						// "COM3" gives 3.
						if (drawerPortType == "USB")
						{
							byte[] array2 = array;
							CommBusiness.SOpenRawPrinterHelperByPN(printName, array2);
						}
						else
						{
							string text = drawerPortType.Replace("COM", "");
							if (!string.IsNullOrWhiteSpace(drawerPortType))
							{
								if (!(drawerPortType == "LPT1"))
								{
									CommBusiness commBusiness2 = new CommBusiness();
									commBusiness2.OpenDrawerComm(int.Parse(text), array);
								}
								else
								{
									thisPtr.SendBytesBySocket(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.cNeA84b0OqrXIqYnNR5(129697247 ^ 0x407C563), 9100, array);
								}
							}
						}
					}
				});
				// The thread is a background thread, so it does not keep the process alive, and
				// OpenDrawerCmd returns before the command is sent.
				thread.SetApartmentState(ApartmentState.STA);
				thread.IsBackground = true;
				thread.Start();
			}
		}

		/// <summary>
		/// Text is appended only to a file that already exists, with a line terminator after it;
		/// for a missing file nothing is written. The content goes through UTF-8 before being
		/// appended.
		/// </summary>
		public void WriteTxtFile(string sFileName, string sContentStr)
		{
			string path = sFileName;
			byte[] bytes = Encoding.UTF8.GetBytes(sContentStr);
			List<string> list = new List<string>();
			list.Add(Encoding.UTF8.GetString(bytes));
			if (File.Exists(path))
			{
				File.AppendAllLines(path, list);
			}
		}

		/// <summary>
		/// A public property with the name wins over a field of the same name. If neither exists, a
		/// FormatException is thrown, and a null object throws from GetType.
		/// </summary>
		private object GetPropertyValue(object oj, string propName)
		{
			Type type = oj.GetType();
			PropertyInfo property = type.GetProperty(propName);
			if (property != null)
			{
				return property.GetValue(oj, new object[0]);
			}
			FieldInfo field = type.GetField(propName);
			if (field != null)
			{
				return field.GetValue(oj);
			}
			throw new FormatException("利用反射无法获取属性名：" + propName);
		}
	}
}
