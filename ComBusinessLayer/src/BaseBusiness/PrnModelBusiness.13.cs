/*
 * Lays out receipt text and sends it to a printer. The string helpers measure text in bytes of the
 * system default code page (Encoding.Default), so a double-byte character takes two print columns;
 * they use that count to cut, wrap, split and align lines to a column width. AllPrnContent is the
 * dispatch point: from the printer parameters' port type, USB driver setting and port name it
 * chooses Windows driver printing (DrvPrint), raw serial output (SerialPortPrint) or another
 * member of the class. PrnHandOverInfo wraps plain text lines as PrnTicketInfo items and routes
 * them through AllPrnContent. The serialPort field is created once per instance, reopened on each
 * serial print and closed afterwards.
 */
using System.Text;
using System.Collections.Generic;
using SeviceLayer.HelperClasses.LocalDB.sqlitenethelper;
using SeviceLayer.HelperClasses.LocalDB;
using System.Data;
using Models.PrintModels;
using System.IO;
using System.Text.RegularExpressions;
using System;
using System.Management;
using System.Runtime.InteropServices;
using System.Drawing.Printing;
using Models.DtoModels;
using Microsoft.Win32.SafeHandles;
using System.Windows.Forms;
using SeviceLayer.ServiceHelper;
using System.Linq;
using System.IO.Ports;
using SeviceLayer;
using System.Speech.Synthesis;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrnModelBusiness : IBaseBusiness.IPrnModelBusiness
    {
        /// <summary>
        /// Created by SerialPortPrint on its first call, using that call's port name and baud;
        /// later calls reuse it even if the printer parameters have since changed.
        /// </summary>
        private SerialPort serialPort;
        private int portHandle;
        [DllImport("kernel32.dll", EntryPoint = "CreateFile")]
		private static extern int CreateFile(string lpFileName, uint dwDesiredAccess, int dwShareMode, int lpSecurityAttributes, int dwCreationDisposition, int dwFlagsAndAttributes, int hTemplateFile);
		
		[DllImport("kernel32.dll", EntryPoint = "WriteFile")]
		private static extern bool WriteFile(int hFile, byte[] lpBuffer, int nNumberOfBytesToWrite, ref int lpNumberOfBytesWritten, ref rRKxsGiD7xoawdpgD9xJ lpOverlapped);
        
		[DllImport("kernel32.dll", EntryPoint = "CloseHandle")]
		private static extern bool CloseHandle(int hObject);
		[DllImport("pos_ad_dll_tld.dll", EntryPoint = "OpenCashDrawerEx_stdcall", CallingConvention = CallingConvention.StdCall)]
		public static extern int ISmartEvoOpenDrawer();
        [DllImport("kernel32.dll ", EntryPoint = "DefineDosDevice")]
        private static extern bool DefineDosDevice(int dwFlags, string lpDeviceName, string lpTargetPath);

        [DllImport("kernel32.dll ", EntryPoint = "ReadFile")]
        private static extern bool ReadFile(int hFile, byte[] lpBuffer, int nNumberOfBytesToRead, ref int lpNumberOfBytesRead, int lpOverlapped);

        /// <summary>
        /// Win32 call that changes the Windows default printer to the named printer.
        /// </summary>
        [DllImport("winspool.drv", EntryPoint = "SetDefaultPrinter")]
        private static extern bool SetDefaultPrinter(string pszPrinter);

		/// <summary>
		/// Parses sMoney as a float and formats it with one of four patterns picked by
		/// iCurrencyType; any value outside 0 to 3 uses the type-0 pattern.
		/// </summary>
		private string FormatMoney(int iCurrencyType, string sMoney)
		{
			string result;
			string text = "";
			string format = Conv.DecryptAes(Conv.AesKey, "4579073");
			string format2 = Conv.DecryptAes(Conv.AesKey, "4513537");
			string format3 = Conv.DecryptAes(Conv.AesKey, "7866113");
			string format4 = Conv.DecryptAes(Conv.AesKey, "4120865");
			// A blank amount is replaced by a fixed default before parsing, so the formatting step
			// still gets a value.
			bool flag = string.IsNullOrWhiteSpace(sMoney);
			if (flag)
			{
				sMoney = Conv.DecryptAes(Conv.AesKey, "7798837");
			}
			try
			{
				switch (iCurrencyType)
				{
					case 0:
						text = string.Format(format, float.Parse(sMoney));
						break;
					case 1:
						text = string.Format(format2, float.Parse(sMoney));
						break;
					case 2:
						text = string.Format(format3, float.Parse(sMoney));
						break;
					case 3:
						text = string.Format(format4, float.Parse(sMoney));
						break;
					default:
						text = string.Format(format, float.Parse(sMoney));
						break;
				}
				result = text;
				return result;
			}
			catch
			{
			}
			// Reached only when parsing or formatting throws; the amount string is then returned
			// unformatted, which is the fixed default if the input was blank.
			result = sMoney;
			return result;
		}

		/// <summary>
		/// Drops a leading prefix that is `length` display columns wide and returns the rest. In
		/// UTF-16LE each character is a low byte at an even index and a high byte at an odd index;
		/// a character with a nonzero high byte counts two columns. Null, empty or negative input
		/// gives "", and so does length 0.
		/// </summary>
		public string cutRightSubstring(string str, int length)
		{
			bool flag = str == null || str.Length == 0 || length < 0;
			string result;
			if (flag)
			{
				result = "";
			}
			else
			{
				byte[] bytes = Encoding.Unicode.GetBytes(str);
				int num = 0;
				int num2 = 0;
				string text = "";
				// Each even byte adds one column. An odd byte adds a second column only when it is
				// nonzero. Example: "AB" with length 1 stops at byte index 1 after counting one
				// column.
				while (num2 < bytes.GetLength(0) && num < length)
				{
					bool flag2 = num2 % 2 == 0;
					if (flag2)
					{
						num++;
					}
					else
					{
						bool flag3 = bytes[num2] > 0;
						if (flag3)
						{
							num++;
						}
					}
					num2++;
				}
				// Stopping on an odd index means the boundary lies inside a character. Example:
				// "A中B" with length 2 stops at index 3, whose byte is nonzero, so it steps back to
				// 2 and returns "中B", keeping the whole wide character. For "AB" with length 1 the
				// zero high byte moves it forward to 2, giving "B".
				bool flag4 = num2 % 2 == 1;
				if (flag4)
				{
					bool flag5 = bytes[num2] > 0;
					if (flag5)
					{
						num2--;
					}
					else
					{
						num2++;
					}
				}
				bool flag6 = num2 > 0;
				if (flag6)
				{
					text = Encoding.Unicode.GetString(bytes, 0, num2);
					result = str.Substring(text.Length);
				}
				else
				{
					result = "";
				}
			}
			return result;
		}

		/// <summary>
		/// Fits one item to iItemWidth byte columns and returns the text through sActStr and the
		/// line count through iActLine. Text that fits comes back unchanged on one line. Over-long
		/// text is handled by iItemCutType: 0 drops the excess columns from the left via
		/// cutRightSubstring, 1 cuts to the width via SubStringByCharLeft, and 2 keeps the whole
		/// text and reports how many lines it spans.
		/// </summary>
		public void PrnItemWordCutAndLine(string sItemStr, int iItemWidth, int iItemCutType, ref string sActStr, ref int iActLine)
		{
			int num = 0;
			int num2 = 0;
			int num3 = 1;
			string text = "";
			bool flag = string.IsNullOrEmpty(sItemStr) || string.IsNullOrWhiteSpace(sItemStr);
			if (flag)
			{
				num = 0;
			}
			else
			{
				num = Encoding.Default.GetBytes(sItemStr).Length;
			}
			// num2 is the number of bytes over the width. A zero or negative value takes the plain
			// one-line branch.
			num2 = num - iItemWidth;
			bool flag2 = num2 > 0;
			if (flag2)
			{
				bool flag3 = iItemCutType == 0;
				if (flag3)
				{
					num3 = 1;
					text = sItemStr;
					text = this.cutRightSubstring(text, num2);
				}
				else
				{
					bool flag4 = iItemCutType == 1;
					if (flag4)
					{
						num3 = 1;
						text = sItemStr;
						text = text.SubStringByCharLeft(iItemWidth, Conv.DecryptAes(Conv.AesKey, "6882065"));
					}
					else
					{
						bool flag5 = iItemCutType == 2;
						if (flag5)
						{
							text = sItemStr;
							// Ceiling division. For example, 25 bytes at width 10 gives 25 / 10 +
							// 1 = 3 lines, while 20 bytes gives exactly 2.
							bool flag6 = num % iItemWidth == 0;
							if (flag6)
							{
								num3 = num / iItemWidth;
							}
							else
							{
								num3 = num / iItemWidth + 1;
							}
						}
					}
				}
			}
			else
			{
				text = sItemStr;
				num3 = 1;
			}
			// An over-long item with a cut type other than 0, 1 or 2 leaves text empty, so it
			// returns "" on one line.
			sActStr = text;
			iActLine = num3;
		}

		/// <summary>
		/// Splits str into pieces of iLen byte columns, each aligned by iAlign (0, 1, 2 or the
		/// default branch). Text that fits produces a single entry. Longer text produces ceil(bytes
		/// / iLen) entries.
		/// </summary>
		public List<string> SplitStrByLen(string str, int iLen, int iAlign)
		{
			string text = str;
			string text2 = "";
			string value = "";
			int num = Encoding.Default.GetBytes(text).Length;
			// A length below 1 is raised to 1, which keeps the divisions below from dividing by
			// zero.
			bool flag = iLen < 1;
			if (flag)
			{
				iLen = 1;
			}
			int num2 = 1;
			bool flag2 = num % iLen == 0;
			if (flag2)
			{
				num2 = num / iLen;
			}
			else
			{
				num2 = num / iLen + 1;
			}
			List<string> list = new List<string>();
			bool flag3 = num <= iLen;
			List<string> result;
			if (flag3)
			{
					switch (iAlign)
					{
						case 0:
							value = text.SubStringByCharRight(iLen, Conv.DecryptAes(Conv.AesKey, "6082129"));
							bool flag31 = Encoding.Default.GetBytes(value).Length < iLen;
							if (flag31)
							{
								value += Conv.DecryptAes(Conv.AesKey, "7094209");
							}
							list.Add(value);
							break;
						case 1:
							list.Add(text.SubStringByCharLeft(iLen, Conv.DecryptAes(Conv.AesKey, "7094209")));
							break;
						case 2:
							list.Add(text.SubStringByCharCenter(iLen, Conv.DecryptAes(Conv.AesKey, "7094209"), 1));
							break;
						default:
							list.Add(text.SubStringByCharRight(iLen, Conv.DecryptAes(Conv.AesKey, "7094209")));
							break;
					}
				result = list;
			}
			else
			{
				// Each pass takes the leading piece with SubStringByCharRight and trims its
				// trailing whitespace (an empty char array means whitespace). It adds the aligned
				// piece, then deletes the first literal occurrence of that piece from the
				// remaining text. Example: 25 bytes at iLen 10 runs three passes.
				for (int i = 0; i < num2; i++)
				{
					text2 = text.SubStringByCharRight(iLen, Conv.DecryptAes(Conv.AesKey, "7094209"));
					text2 = text2.TrimEnd(new char[0]);
					switch (iAlign)
					{
						case 0:
							list.Add(text2.SubStringByCharRight(iLen, Conv.DecryptAes(Conv.AesKey, "7033345")));
							break;
						case 1:
							list.Add(text2.SubStringByCharLeft(iLen, Conv.DecryptAes(Conv.AesKey, "8230913")));
							break;
						case 2:
							list.Add(text2.SubStringByCharCenter(iLen, Conv.DecryptAes(Conv.AesKey, "7094209"), 1));
							break;
						default:
							list.Add(text2.SubStringByCharRight(iLen, Conv.DecryptAes(Conv.AesKey, "7094209")));
							break;
					}
					bool flag4 = text2.Length > 0;
					if (flag4)
					{
						// Regex.Escape makes the piece match literally, and the count of 1 removes
						// only its first occurrence. An empty piece removes nothing.
						text = new Regex(Regex.Escape(text2)).Replace(text, "", 1);
					}
				}
				result = list;
			}
			return result;
		}

		/// <summary>
		/// startIndex and length are byte offsets in the default code page, not character indexes.
		/// Encoding.GetString throws if they run past the byte array.
		/// </summary>
		public string SubStringNew(string toSub, int startIndex, int length)
		{
			byte[] bytes = Encoding.Default.GetBytes(toSub);
			return Encoding.Default.GetString(bytes, startIndex, length);
		}

        /// <summary>
        /// Decodes up to `length` bytes from startIndex, with the length capped at the string's
        /// total byte count. A trailing character is removed when the cut text ends with one marker
        /// and the source character at that position is not another marker. A fixed suffix is then
        /// appended.
        /// </summary>
        private string CutByteString(string text, int startIndex, int length)
		{
			int num = length;
			int byteCount = Encoding.Default.GetByteCount(text);
			bool flag = num > byteCount;
			if (flag)
			{
				num = byteCount;
			}
			byte[] bytes2 = Encoding.Default.GetBytes(text);
			string text2 = Encoding.Default.GetString(bytes2, startIndex, num);
			bool flag2 = text2.EndsWith(Conv.DecryptAes(Conv.AesKey, "5473281")) && 
				!text.Substring(text2.Length - 1, 1).Equals(Conv.DecryptAes(Conv.AesKey, "7869185"));
			if (flag2)
			{
				text2 = text2.Substring(0, text2.Length - 1);
			}
			return text2 + Conv.DecryptAes(Conv.AesKey, "5433601");
		}

		/// <summary>
		/// Splits on splitor, dropping empty entries, and sorts the entries into three groups.
		/// Entries with the first marker have their amounts from character 3 onward summed into
		/// num6. An entry with the second marker supplies num5, and the last such entry wins. All
		/// other entries are kept in order. If any first-marker entry exists, summary lines are
		/// appended.
		/// </summary>
		public List<string> SplitStrBySpecItem(string str, string splitor)
		{
			string strTemp = str;
			List<string> list = new List<string>();
			list = strTemp.Split(new string[]
			{
				splitor
			}, StringSplitOptions.RemoveEmptyEntries).ToList<string>();
            int num = 1;
            num = list.Count<string>();
			int num2 = -1;
			int num3 = -1;
			decimal num4 = default(decimal);
			decimal num5 = default(decimal);
			decimal num6 = default(decimal);
			List<string> list2 = new List<string>();
			for (int i = 0; i < num; i++)
			{
				// The first-marker test runs first, so an entry containing both markers is counted
				// as a first-marker amount. A failed TryParse writes 0, so that entry adds nothing
				// to the sum.
				bool flag2 = list[i].Contains(Conv.DecryptAes(Conv.AesKey, "6685569"));
				if (flag2)
				{
					num2 = i;
					decimal.TryParse(list[i].Substring(3), out num4);
					num6 += num4;
				}
				else
				{
					bool flag3 = list[i].Contains(Conv.DecryptAes(Conv.AesKey, "5078977"));
					if (flag3)
					{
						num3 = i;
						decimal.TryParse(list[i].Substring(3), out num5);
					}
					else
					{
						list2.Add(list[i]);
					}
				}
			}
			// The summary wording depends on TicketLanguage, with two specific values and a
			// fallback. Each variant shows num6 - num5. Example: first-marker amounts 30 and 20
			// with a second-marker amount of 10 show 40, and the next line shows the total 50
			// followed by the raw second-marker entry. Without a second-marker entry, only the
			// difference is shown.
			bool flag4 = num2 >= 0;
			if (flag4)
			{
				bool flag5 = CommBusiness.sysPrnParam.TicketLanguage == Conv.DecryptAes(Conv.AesKey, "1637569");
				if (flag5)
				{
					list2.Add(Conv.DecryptAes(Conv.AesKey, "5402433")
						+ string.Format(Conv.DecryptAes(Conv.AesKey, "5413761"), num6 - num5));
					bool flag6 = num3 >= 0;
					if (flag6)
					{
						list2.Add(Conv.DecryptAes(Conv.AesKey, "6728705")
							+ string.Format(Conv.DecryptAes(Conv.AesKey, "7205441"), num6)
							+ Conv.DecryptAes(Conv.AesKey, "5402433")
							+ list[num3]);
					}
					else
					{
						list2.Add(Conv.DecryptAes(Conv.AesKey, "2557249")
							+ (num6 - num5).ToString() 
							+ Conv.DecryptAes(Conv.AesKey, "5015553"));
					}
				}
				else
				{
					bool flag7 = CommBusiness.sysPrnParam.TicketLanguage == Conv.DecryptAes(Conv.AesKey, "2299713");
					if (flag7)
					{
						list2.Add(Conv.DecryptAes(Conv.AesKey, "3147649")
							+ string.Format(Conv.DecryptAes(Conv.AesKey, "5343809"), num6 - num5));
						bool flag8 = num3 >= 0;
						if (flag8)
						{
							list2.Add(Conv.DecryptAes(Conv.AesKey, "4222337")
								+ string.Format(Conv.DecryptAes(Conv.AesKey, "4501953"), num6)
								+ Conv.DecryptAes(Conv.AesKey, "4222337")
								+ list[num3]);
						}
						else
						{
							list2.Add(Conv.DecryptAes(Conv.AesKey, "6728705")
								+ (num6 - num5).ToString() 
								+ Conv.DecryptAes(Conv.AesKey, "7197345"));
						}
					}
					else
					{
						list2.Add(Conv.DecryptAes(Conv.AesKey, "6762433")
							+ string.Format(Conv.DecryptAes(Conv.AesKey, "4493761"), num6 - num5));
						bool flag9 = num3 >= 0;
						if (flag9)
						{
							list2.Add(Conv.DecryptAes(Conv.AesKey, "4224641")
								+ string.Format(Conv.DecryptAes(Conv.AesKey, "4563713"), num6)
								+ Conv.DecryptAes(Conv.AesKey, "3147393")
								+ list[num3]);
						}
						else
						{
							list2.Add(Conv.DecryptAes(Conv.AesKey, "2557505")
								+ (num6 - num5).ToString() 
								+ Conv.DecryptAes(Conv.AesKey, "2625089"));
						}
					}
				}
			}
			return list2;
		}

        /// <summary>
        /// Caches the printer name in the shared CommBusiness.sCurrDefaultPrinter. Only the first
        /// call with a blank cache reads PrinterSettings.PrinterName from gAsiKhtxmdE; later calls
        /// return the cached name.
        /// </summary>
        public string DefaultPrinter()
		{
            bool flag3 = string.IsNullOrWhiteSpace(CommBusiness.sCurrDefaultPrinter);
            if (flag3)
            {
                CommBusiness.sCurrDefaultPrinter = this.gAsiKhtxmdE.PrinterSettings.PrinterName;
            }
            return CommBusiness.sCurrDefaultPrinter;
		}

		/// <summary>
		/// Gives the characters per line for a width and font size. Driver printing, and the
		/// configured port type with a USB setting other than the compared value, use width * 8 /
		/// fontSize with integer division; for example, 48 and 12 give 32. Otherwise a font of 15
		/// or less gets the full width and a larger font gets half, so 48 at size 16 gives 24.
		/// </summary>
		private int CalcCharCount(int iWidth, int iFontSize, bool bByDrv)
		{
			int num = 6;
			bool flag = bByDrv;
			if (flag)
			{
				num = decimal.ToInt32(iWidth * 8 / iFontSize);
			}
			else
			{
				bool flag2 = CommBusiness.sysPrnParam.PrnPortType == Conv.DecryptAes(Conv.AesKey, "2756353")
					&& CommBusiness.sysPrnParam.PrnDrvByUSB != Conv.DecryptAes(Conv.AesKey, "3876673");
				if (flag2)
				{
					num = decimal.ToInt32(iWidth * 8 / iFontSize);
				}
				else
				{
					bool flag3 = iFontSize <= 15;
					if (flag3)
					{
						num = decimal.ToInt32(iWidth);
					}
					else
					{
						num = decimal.ToInt32(iWidth / 2);
					}
				}
			}
			return num;
		}

		/// <summary>
		/// Builds one PrnVipInfo per payment row that has a nonblank vipno. A null list gives an
		/// empty result. If an exception occurs, it is logged and the entries built so far are
		/// returned.
		/// </summary>
		private List<PrnVipInfo> GetVipInfoList(List<t_sale_paywayDto> payway)
		{
			List<PrnVipInfo> list = new List<PrnVipInfo>();
			bool flag = payway != null;
			if (flag)
			{
				try
				{
					foreach (var item in payway)
					{
						bool flag2 = !string.IsNullOrWhiteSpace(item.vipno);
                        if (flag2)
                        {
							PrnVipInfo prnVipInfo = new PrnVipInfo();
							prnVipInfo.VipCardNo = item.vipno;
							prnVipInfo.VipSaleMoney = item.payamt;
							prnVipInfo.VipID = item.vipid;
							// For rows whose payname equals one specific name, the remaining
							// balance is vipnowmoney minus payamt; for example, 100 and 30 give
							// 70. Other rows keep 100. PriorVipCardYe is always the balance before
							// the sale.
							bool flag3 = item.payname == Conv.DecryptAes(Conv.AesKey, "5786881");
                            if (flag3)
                            {
								prnVipInfo.VipCardYe = item.vipnowmoney - item.payamt ;
                            }
                            else
                            {
								prnVipInfo.VipCardYe = item.vipnowmoney ;
                            }
							prnVipInfo.PriorVipCardYe = item.vipnowmoney;
							list.Add(prnVipInfo);
                        }
					}
				}
				catch (Exception ex)
				{
					Log4NetService.NotesToFile(Conv.DecryptAes(Conv.AesKey, "6600193")
						+ ex.Message);
				}
			}
			return list;
		}

		/// <summary>
		/// Returns a status rather than throwing. An empty or null list gives PrnRepError, null
		/// parameters give PrnError, and any exception on this path, including those thrown by
		/// DrvPrint, gives PrnSetError. A port type matching neither compared value returns Normal
		/// without printing.
		/// </summary>
		public EnumPrinterStatus AllPrnContent(List<PrnTicketInfo> SendPrnInfo, PrinterParam PrnReceipt, PrnSendModel PrnSendParam)
		{
			EnumPrinterStatus result;
			try
			{
				bool flag = SendPrnInfo != null && SendPrnInfo.Count > 0;
				if (flag)
				{
					bool flag2 = PrnReceipt != null;
					if (flag2)
					{
						bool flag3 = PrnReceipt.PrnPortType == Conv.DecryptAes(Conv.AesKey, "2059521");
						if (flag3)
						{
							bool flag4 = PrnReceipt.PrnDrvByUSB == Conv.DecryptAes(Conv.AesKey, "5393537");
							if (flag4)
							{
								// The driver route copies each ticket through DeepClone into a
								// PrnSendDrvInfo, sets a fixed receipt length, and sets the bold
								// flag from PrnBlodFont before DrvPrint renders it.
								PrnSendDrvInfo prnSendDrvInfo = new PrnSendDrvInfo();
								prnSendDrvInfo.ReceiptLength = Conv.DecryptAes(Conv.AesKey, "1336385");
								foreach (PrnTicketInfo item in SendPrnInfo)
								{
									prnSendDrvInfo.PrnTicketInfoList.Add(item.DeepClone<PrnTicketInfo>());
								}
								bool flag5 = PrnReceipt.PrnBlodFont == Conv.DecryptAes(Conv.AesKey, "5905025");
								if (flag5)
								{
									prnSendDrvInfo.bPrnBlodFont = true;
								}
								else
								{
									prnSendDrvInfo.bPrnBlodFont = false;
								}
								return this.DrvPrint(prnSendDrvInfo, PrnReceipt);
							}
							else
							{
								return this.QWNiKEeXMMJ(SendPrnInfo, PrnReceipt, "", "");
							}
						}
						else
						{
							bool flag6 = PrnReceipt.PrnPortType == Conv.DecryptAes(Conv.AesKey, "5104193");
							if (flag6)
							{
								// One lower-cased port value is rejected as a settings error. A
								// null PrnPort throws here and ends as PrnSetError.
								bool flag7 = Conv.DecryptAes(Conv.AesKey, "6058817").Equals(PrnReceipt.PrnPort.ToLower());
								if (flag7)
								{
									result = EnumPrinterStatus.SetInfoError;
									return result;
								}
								// The port name is tested with Contains in a fixed order, and the
								// first match wins: serial output, then KmwiKOT0Y2g with a new
								// empty t_print_infoDto, then dUEiKQDJUe8. A name matching none of
								// these gives PrnError.
								bool flag8 = PrnReceipt.PrnPort.Contains(Conv.DecryptAes(Conv.AesKey, "2687105"));
								if (flag8)
								{
									return this.SerialPortPrint(SendPrnInfo, PrnReceipt);
								}
								bool flag9 = PrnReceipt.PrnPort.Contains(Conv.DecryptAes(Conv.AesKey, "6107137"));
								if (flag9)
								{
									t_print_infoDto t_print_infoDto = new t_print_infoDto();
									return this.KmwiKOT0Y2g(SendPrnInfo, PrnReceipt, t_print_infoDto);
								}
								bool flag10 = PrnReceipt.PrnPort.Contains(Conv.DecryptAes(Conv.AesKey, "5257985"));
								if (flag10)
								{
									return this.dUEiKQDJUe8(SendPrnInfo, PrnReceipt);
								}
								result = EnumPrinterStatus.PrnError;
								return result;
							}
							else
							{
								result = EnumPrinterStatus.Normal;
								return result;
							}
						}
					}
					else
					{
						result = EnumPrinterStatus.PrnError;
						return result;
					}
				}
				else
				{
					result = EnumPrinterStatus.PrnRepError;
					return result;
				}
			}
			catch (Exception ex)
			{
				result = EnumPrinterStatus.PrnSetError;
				return result;
			}
		}

		/// <summary>
		/// An empty list returns Normal without printing. Each line has a pattern stripped out by
		/// regex and gets fixed formatting: font 8, no underline, no bold and a height factor of 0.
		/// The lines then go through AllPrnContent, and an exception while building them gives
		/// PrnSetError.
		/// </summary>
		public EnumPrinterStatus PrnHandOverInfo(List<string> sWorkListStr, PrinterParam PrnReceipt, PrnSendModel PrnSendParam)
		{
			EnumPrinterStatus result;
			bool flag = sWorkListStr.Count > 0;
			if (flag)
			{
				try
				{
					List<PrnTicketInfo> list = new List<PrnTicketInfo>();
					foreach (string text in sWorkListStr)
					{
						PrnTicketInfo prnTicketInfo = new PrnTicketInfo();
						prnTicketInfo.sPrnLineStr = Regex.Replace(text, Conv.DecryptAes(Conv.AesKey, "3050369"),
							string.Empty, RegexOptions.Compiled);
						prnTicketInfo.iUnderLine = new int?(0);
						prnTicketInfo.iPrnFontNo = new int?(8);
						prnTicketInfo.iSolid = new int?(0);
						prnTicketInfo.iHeigtTimes = new int?(0);
						list.Add(prnTicketInfo);
					}
					result = this.AllPrnContent(list, PrnReceipt, PrnSendParam);
				}
				catch
				{
					result = EnumPrinterStatus.PrnSetError;
				}
			}
			else
			{
				result = EnumPrinterStatus.Normal;
			}
			return result;
		}

		/// <summary>
		/// A blank printer name, or one equal to a rejected value, gives SetInfoError before any
		/// printing. PrnWordWidth is assigned a fixed value before the paper width is computed from
		/// it, and the double result is truncated to int.
		/// </summary>
		private EnumPrinterStatus DrvPrint(PrnSendDrvInfo PrnDrvInfo, PrinterParam PrnP)
		{
			bool flag = string.IsNullOrWhiteSpace(PrnP.PrnName) || PrnP.PrnName == Conv.DecryptAes(Conv.AesKey, "4088129");
			EnumPrinterStatus result;
			if (flag)
			{
				result = EnumPrinterStatus.SetInfoError;
			}
			else
			{
				System.Drawing.Printing.PrintDocument basePrnDoc = new System.Drawing.Printing.PrintDocument();
				PrnP.PrnWordWidth = Conv.DecryptAes(Conv.AesKey, "8324609");
				int width = (int)(double.Parse(PrnP.PrnWordWidth) * 100.0 * 80.0 / 1066.8);
				int num = 12897;
				// PaperSize width and height are in hundredths of an inch. The very tall fixed
				// height lets a receipt of any length fit on one page.
				basePrnDoc.DefaultPageSettings.PaperSize = new System.Drawing.Printing.PaperSize(Conv.DecryptAes(Conv.AesKey, "4738817"),
					width, num);
				basePrnDoc.PrinterSettings.PrinterName = PrnP.PrnName;
				// StandardPrintController prints without a progress dialog. The page content is
				// drawn entirely by PrnDrvInfo.DriverPrintHandle on PrintPage, and Print runs
				// synchronously before Normal is returned.
				basePrnDoc.PrintController = new StandardPrintController();
				basePrnDoc.BeginPrint += delegate (object sender, PrintEventArgs e)
				{
				};
				basePrnDoc.PrintPage += PrnDrvInfo.DriverPrintHandle;
				basePrnDoc.EndPrint += delegate (object sender, PrintEventArgs e)
				{
				};
				basePrnDoc.Print();
				result = EnumPrinterStatus.Normal;
			}
			return result;
		}

		/// <summary>
		/// Writes ESC/POS-style byte commands to a serial port: an optional head logo, then each
		/// line with its height command, feed lines and a partial cut, then an optional end logo.
		/// Failures while creating or opening the port are swallowed, and the IsOpen check
		/// afterwards turns them into PrnError.
		/// </summary>
		private EnumPrinterStatus SerialPortPrint(List<PrnTicketInfo> SendPrnInfo, PrinterParam PrnP)
		{
			try
			{
				bool flag = this.serialPort == null;
				if (flag)
				{
					Log4NetService.NotesToFile2(Conv.DecryptAes(Conv.AesKey, "7738177")
						+ PrnP.PrnPort + Conv.DecryptAes(Conv.AesKey, "1484929")
						+ PrnP.PrnPort + Conv.DecryptAes(Conv.AesKey, "6482049")
						+ PrnP.PrnBaud);
					// The port uses 8 data bits and no parity. A baud that does not parse throws,
					// is swallowed, and leaves the port null.
					this.serialPort = new SerialPort(PrnP.PrnPort, int.Parse(PrnP.PrnBaud), Parity.None, 8);
				}
				bool isOpen = this.serialPort.IsOpen;
				if (!isOpen)
				{
					this.serialPort.Open();
				}
			}
			catch
			{
			}
			bool isOpen2 = this.serialPort != null && this.serialPort.IsOpen;
			EnumPrinterStatus result;
			if (isOpen2)
			{
				List<byte[]> list = new List<byte[]>();
				byte[] src = null;
				try
				{
					// A logo is sent only when its file exists. The bitmap bytes are followed by a
					// fixed terminator, and the image and bitmap are both disposed after writing.
					bool flag2 = File.Exists(PrnP.HeadLogoUrl) && !string.IsNullOrWhiteSpace(PrnP.HeadLogoUrl);
					if (flag2)
					using (System.Drawing.Image image = System.Drawing.Image.FromFile(PrnP.HeadLogoUrl))
					using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(image))
					{
						byte[] array = null;
						byte[] array2 = null;
						array = PrinterCmdUtilsHelper.bmpToByte(bitmap);
						array2 = Encoding.Default.GetBytes(Conv.DecryptAes(Conv.AesKey, "7524097"));
						this.serialPort.Write(array, 0, array.Length);
						this.serialPort.Write(array2, 0, array2.Length);
					}
					string str = "";
					foreach (PrnTicketInfo item in SendPrnInfo)
					{
						str = item.sPrnLineStr;
						// iHeigtTimes.Value throws if the height is null, which lands in the catch
						// below and returns PrnError.
						list.Add(PrinterCmdUtilsHelper.fontSetTimes((int)item.iHeigtTimes.Value));
						list.Add(Encoding.Default.GetBytes(str + Conv.DecryptAes(Conv.AesKey, "4051201")));
					}
					try
					{
						int num = 3;
						// An unparsable FeedingEndLines falls back to 3, and 3 more lines are
						// always added, so the default feed is 6 lines.
						if (!int.TryParse(PrnP.FeedingEndLines, out num)) { num = 3; }
						list.Add(PrinterCmdUtilsHelper.nextLine(num + 3));
					}
					catch
					{
					}
					list.Add(PrinterCmdUtilsHelper.feedPaperCutPartial());
					src = PrinterCmdUtilsHelper.byteMerger(list);
					string text = Encoding.Default.GetString(src);
					// The merged buffer is decoded to a string, split on '\n', and each piece is
					// re-encoded and written. Byte 10 goes between pieces but not after the last;
					// "A\nB" becomes A, 10, B.
					string[] array3 = text.Split(new char[]
					{
						'\n'
					});
					int num2 = 0;
					string[] array4 = array3;
					for (int i = 0; i < array4.Length; i++)
					{
						string text2 = array4[i];
						num2++;
						byte[] array5 = new byte[text2.Length];
						array5 = Encoding.Default.GetBytes(text2);
						this.serialPort.Write(array5, 0, array5.Length);
						bool flag3 = num2 != array3.Length;
						if (flag3)
						{
							byte[] array6 = new byte[1];
							array6[0] = 10;
							this.serialPort.Write(array6, 0, 1);
						}
					}
					bool flag4 = File.Exists(PrnP.EndLogoUrl) && !string.IsNullOrWhiteSpace(PrnP.EndLogoUrl);
					if (flag4)
					using (System.Drawing.Image image2 = System.Drawing.Image.FromFile(PrnP.EndLogoUrl))
					using (System.Drawing.Bitmap bitmap2 = new System.Drawing.Bitmap(image2))
					{
						byte[] array7 = null;
						byte[] array8 = null;
						array7 = PrinterCmdUtilsHelper.bmpToByte(bitmap2);
						array8 = Encoding.Default.GetBytes(Conv.DecryptAes(Conv.AesKey, "4020673"));
						this.serialPort.Write(array7, 0, array7.Length);
						this.serialPort.Write(array8, 0, array8.Length);
					}
				}
				catch (Exception ex)
				{
					Log4NetService.NotesToFile(Conv.DecryptAes(Conv.AesKey, "4456321") + ex.Message);
					result = EnumPrinterStatus.PrnError;
					return result;
				}
				finally
				{
					// The port is closed after every attempt, including failures, so the next call
					// reopens it.
					bool flag5 = this.serialPort != null;
					if (flag5)
					{
						this.serialPort.Close();
					}
				}
				result = EnumPrinterStatus.Normal;
			}
			else
			{
				result = EnumPrinterStatus.PrnError;
			}
			return result;
		}
    }
}
