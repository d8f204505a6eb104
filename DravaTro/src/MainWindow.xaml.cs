/*
 * Hosts the main WPF window, binds it to a new MainViewModel kept in Program.MainViewModel, and,
 * when a system parameter enables it, runs a file-and-message bridge with an external
 * meal-ordering program. After load, a one-shot timer installs a window-procedure hook and passes
 * this window's handle to CommBusiness.StartOrEndMealOrderExe; the first WMA_InterPro message then
 * supplies the peer's handle. Each later message carries a request number in lParam: the hook
 * reads the numbered input file and hands its lines to MealOrderInfoProcess, which picks a command
 * from the first line's four-character ID and calls mealOrderBusiness. The hook then writes the
 * reply lines to the matching output file and signals the peer with the same number; request
 * numbers 10 and 11 skip the files.
 */
using Models.DtoModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using SeviceLayer;
using System.Collections.ObjectModel;
using StyleCommon.BaseControls;
using StyleCommon.CommControls;
using DravaTro.ViewModel;

namespace DravaTro
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : BaseWindow
    {
        /// <summary>
        /// Sequential ANSI layout matching the Win32 COPYDATASTRUCT that goes with WM_COPYDATA: an
        /// integer tag, a byte count and a pointer to the data.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            /// <summary>
            /// Byte length of the block that lpData points to, as WM_COPYDATA requires.
            /// </summary>
            public int cbData;
            /// <summary>
            /// Marshalled as a pointer to a null-terminated ANSI copy of the string, so CharSet and
            /// this attribute must match what the receiving process reads.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }

        // P/Invoke declarations
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(
            IntPtr hWnd,      // handle to destination window 
            int Msg,          // message 
            IntPtr wParam,    // first message parameter 
            IntPtr lParam     // second message parameter 
            );
        /// <summary>
        /// Standard Win32 message ID for passing a COPYDATASTRUCT between processes.
        /// </summary>
        public const int WM_COPYDATA = 0x004A;
        /// <summary>
        /// Private message ID (WM_USER + 0x100) used in both directions with the meal-order peer;
        /// the hook ignores every other message and replies with this same ID, so both programs
        /// must agree on it.
        /// </summary>
        public const int WMA_InterPro = 0x0500;

        /// <summary>
        /// Same field layout as COPYDATASTRUCT, declared as a separate type.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct Win32Message
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }
        /// <summary>
        /// Window handle of the meal-order peer; zero means not yet known. The hook stores the
        /// lParam of the first WMA_InterPro message here, and every later request is answered by
        /// sending to this handle.
        /// </summary>
        public IntPtr mealorderHandle { get; set; } = (IntPtr)0;
        /// <summary>
        /// This window's own HWND, set when the hook is installed and passed as a decimal string to
        /// the peer program so it can address its messages here.
        /// </summary>
        public IntPtr winHandle { get; set; } = (IntPtr)0;
        /// <summary>
        /// One business object shared by every request handled in MealOrderInfoProcess; all its
        /// calls come from the UI thread through the window hook.
        /// </summary>
        IMealOrderBusiness mealOrderBusiness = new MealOrderBusiness();


        /// <summary>
        /// 获取本机商品
        /// </summary>
        List<t_bi_productDto> procountdto;
        /// <summary>
        /// 窗口定时器
        /// </summary>
        DispatcherTimer dataMealOrdertimer = new DispatcherTimer();

        public MainWindow()
        {
            InitializeComponent();
            // The view model is created and stored before DataContext is set and before Loaded can
            // fire, so bindings and the later InitSecondaryScreen and Init calls all use the same
            // instance.
            Program.MainViewModel = new MainViewModel();
            this.DataContext = Program.MainViewModel;
            this.Loaded += new RoutedEventHandler(LoginWindow_Loaded);
        }

        /// <summary>
        /// 页面加载完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LoginWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Position and size are captured once at load; ActualWidth and ActualHeight only hold
            // real values after layout, which is why this is done in Loaded rather than in the
            // constructor.
            SELDERAAppInfo.AppWinTop = this.Top;
            SELDERAAppInfo.AppWinLeft = this.Left;
            SELDERAAppInfo.AppWinWidth = this.ActualWidth;
            SELDERAAppInfo.AppWinHeight = this.ActualHeight;
            

            Program.MainViewModel.InitSecondaryScreen();

            // The OEM logo replaces the image only when an OEM ID is set and the configured path
            // names an existing file; otherwise the image from XAML stays.
            if (OEMService.OEMID > 0)
            {
                if (!string.IsNullOrWhiteSpace(OEMService.LogoPic) && System.IO.File.Exists(OEMService.LogoPic))
                {
                    imgLoginPic.Source = new BitmapImage(new Uri(OEMService.LogoPic, UriKind.RelativeOrAbsolute));
                }
            }

            #region 定时刷新

            // The null-conditional makes a missing system parameter object disable the bridge, the
            // same as any value other than Yes.
            if (CommBusiness.mSystemParam?.StartBoLiMealOrder == (int)SELDERA7Enum.YesOrNoEnum.Yes)
            {
                //启动PB 点餐程序
                dataMealOrdertimer.Tick += new EventHandler(startMealOrdertimer_Elapsed);
                // The tick handler stops the timer first, so the hook is installed once, about 0.1
                // s after load, on the dispatcher thread.
                dataMealOrdertimer.Interval = TimeSpan.FromSeconds(0.1);
                dataMealOrdertimer.Start();//启动定时
            }

            // On screens 1024 pixels wide or less the store text block is narrowed to 120 and the
            // version panel is given width 0.
            if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width <= 1024)
            {
                storntexblock.Width = 120;
                versionPanel.Width = 0;
            }

            #endregion 定时刷新
        }
        /// <summary>
        /// 波立点餐程序处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void startMealOrdertimer_Elapsed(object sender, EventArgs e)
        {
            try
            {
                // Stopping first makes this a one-shot; a failure below is only logged and is not
                // retried.
                dataMealOrdertimer.Stop();
                // Clearing the peer handle makes the next WMA_InterPro message count as the peer's
                // handshake, whose lParam is taken as its window handle.
                mealorderHandle = (IntPtr)(0);
                //获得当前窗口handle: 
                this.winHandle = new WindowInteropHelper(this).Handle;

                // The hook goes on this window's HwndSource so messages that another process sends
                // to winHandle reach WpfHandleWinowMsg; it is added before the peer is given the
                // handle, so no early message arrives unhooked.
                HwndSource source = HwndSource.FromHwnd(winHandle);
                source.AddHook(new HwndSourceHook(WpfHandleWinowMsg));
                // The peer learns this window's handle only from this decimal string.
                CommBusiness.StartOrEndMealOrderExe(true, this.winHandle.ToString());
            }
            catch (Exception ex)
            {
                // Failures are only written to the log, and the bridge then stays without a hook.
                Log4NetService.NotesToFile("开启点餐数据监听有问题" + ex.Message);
            }
        }


        /// <summary>
        /// 重写窗口监听 
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <param name="handled"></param>
        /// <returns></returns>
        public IntPtr WpfHandleWinowMsg(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Window-procedure hook for the bridge; it never sets handled and always returns zero.
            // A WMA_InterPro message carries a request number in lParam: for request 7, for
            // example, it reads SELDERA7POS_MealOrderin_7.txt, writes the reply to
            // SELDERA7POS_MealOrderout_7.txt and then calls SendMessage(mealorderHandle,
            // WMA_InterPro, 0, 7) so the peer knows which output file to read.
            string strmealorder = "";
            string strmealdo = "";
            string strmealret = "";
            int strmealnum = 0;
            List<string> sTmpList = new List<string>();

            List<string> listmealret = new List<string>();

            if (msg == WMA_InterPro)
            {
                string strwParam = wParam.ToString();
                strmealorder = lParam.ToString();

                // The parsed wParam value is discarded; only lParam selects the request.
                int.Parse(strwParam);
                strmealnum = int.Parse(strmealorder);

                // The first message after the hook is installed is the handshake: its lParam is
                // the peer's window handle, not a request number, and it gets no reply.
                if (mealorderHandle == (IntPtr)0)
                {
                    mealorderHandle = lParam;
                }
                else if (strmealnum == 10 || strmealnum == 11)
                {
                    // Request numbers 10 and 11 use no input or output file: the fixed text "01"
                    // is written to Mealinfo.txt and the same number is sent back.
                    CommBusiness.MealOrderSaveFile("Mealinfo.txt", "01");
                    // SendMessage is synchronous, so this call blocks the UI thread until the
                    // peer's window procedure has handled the reply.
                    SendMessage(mealorderHandle, WMA_InterPro, new IntPtr(0), lParam);
                }
                else
                {
                    //读取文件处理数据
                    sTmpList = CommBusiness.MealOrderReadFile("SELDERA7POS_MealOrderin_" + strmealorder + ".txt");

                    // For a login request only the header line is logged, because its second line
                    // holds the login code and password (see the login case of
                    // MealOrderInfoProcess); other requests are logged in full. The length check
                    // keeps Substring from throwing on a header shorter than four characters.
                    if (sTmpList != null && sTmpList.Count > 0)
                    {
                        bool bloginmsg = sTmpList[0].Length >= 4 && sTmpList[0].Substring(0, 4).Trim() == BaseNetTCPCommID.BoLiMealOrderLogin;
                        foreach (string sinfo in bloginmsg ? sTmpList.Take(1) : sTmpList)
                        {
                            strmealret = strmealret + sinfo + $"\r\n";
                        }
                    }
                    Log4NetService.NotesToFile("MealOrderinfo:" + strmealret);

                    // A null or empty list yields an empty result, so an empty output file is
                    // still written and the peer still gets its reply message.
                    listmealret = MealOrderInfoProcess(sTmpList);
                    // Each result line gets CRLF appended; reply lines that already end in CRLF
                    // (order, refund, print, settle and exit) therefore leave an empty line after
                    // them in the file.
                    foreach (string temv in listmealret)
                    {
                        strmealdo = strmealdo + temv + $"\r\n";
                    }

                    // The output file is written before the reply message so it is in place when
                    // the peer receives SendMessage.
                    CommBusiness.MealOrderSaveFile("SELDERA7POS_MealOrderout_" + strmealorder + ".txt", strmealdo);
                    SendMessage(mealorderHandle, WMA_InterPro, new IntPtr(0), lParam);
                }
                Log4NetService.NotesToFile("MealOrderMsg:" + strmealorder);
            }
            return IntPtr.Zero;
        }


        /// <summary>
        /// 订单信息
        /// </summary>
        public List<string> MealOrderInfoProcess(List<string> sTmpList)
        {
            List<string> sResultList = new List<string>();
            try
            {
                string strinfo = "";
                string strcode = "";
                string strtablecode = "";
                string stropercode = "";
                string strpwd = "";
                string strbrush = "";
                string ustproname = "";
                string strbatchno = "";
                string strqty = "";
                string strnotes = "";
                string strorderitem = "";


                string strOrderinfo = "";
                int imealnum = 0;


                // Null or empty input returns an empty list without reaching the catch.
                if (sTmpList != null && sTmpList.Count > 0)
                {
                    // A header shorter than four characters throws here and goes to the catch.
                    strinfo = sTmpList[0].Substring(0, 4).Trim();

                    switch (strinfo)
                    {
                        #region 登录

                        case BaseNetTCPCommID.BoLiMealOrderLogin:
                            //发送登录验证消息
                            if (sTmpList.Count > 1)
                            {
                                // Header columns 5-7 hold strbrush, which is only logged in this
                                // case.
                                strbrush = sTmpList[0].Substring(5, 3).Trim();
                                string strlogincode = "";
                                sys_userDto sys_UserDto = new sys_userDto();

                                sResultList.Add(sTmpList[0]);

                                string[] strarray = sTmpList[1].Split(' ');
                                if (strarray.Length > 2)
                                {
                                    strlogincode = strarray[1].Trim();
                                    strpwd = strarray[2].Trim();

                                    // The login code is stored in the shared
                                    // CommBusiness.MealOrderLoginCode before the credentials are
                                    // checked; the log line carries code and brush but not the
                                    // password.
                                    CommBusiness.MealOrderLoginCode = strlogincode;
                                    Log4NetService.NotesToFile("strlogincode" + strlogincode + " strbrush: " + strbrush + $"\r\n");

                                }

                                if (sys_UserDto == null)
                                {
                                    sResultList.Add(BaseLogicString.Mealorderusernotexists + StringExtensions.SubStringByCharLeft("none", 8, " "));
                                }
                                else
                                {
                                    // Reply line: the success string plus the user's name when
                                    // both code and password equal the DTO's fields, otherwise the
                                    // password-error string plus "user"; each name goes through
                                    // SubStringByCharLeft with 8 and a space.
                                    if (strlogincode == sys_UserDto.code && strpwd == sys_UserDto.pwd)
                                    {
                                        sResultList.Add(BaseLogicString.Mealorderusersucc + StringExtensions.SubStringByCharLeft(sys_UserDto.name, 8, " "));
                                    }
                                    else
                                    {
                                        sResultList.Add(BaseLogicString.Mealorderpwderr + StringExtensions.SubStringByCharLeft("user", 8, " "));
                                    }
                                }
                            }
                            break;

                        #endregion 登录



                        #region 点餐 分类 商品


                        case BaseNetTCPCommID.BoLiMealOrderCode:
                            if (sTmpList.Count > 1)
                            {
                                strbrush = sTmpList[0].Substring(5, 3).Trim();
                                Log4NetService.NotesToFile("strbrush: " + strbrush + $"\r\n");
                                string stmp = "";
                                sResultList.Add(sTmpList[0]);
                                stmp = sTmpList[1];
                                strtablecode = stmp.Substring(0, 4).Trim();

                                // Field presence is judged by byte count under Encoding.Default,
                                // which equals the character count only for single-byte text.
                                int ilenth = System.Text.Encoding.Default.GetBytes(stmp).Length;

                                // Example: "T01  02 00004" is 13 bytes, so the operator code is
                                // "02" but the batch stays empty; with one more character (14
                                // bytes) the batch becomes "00004". A blank or missing operator
                                // code defaults to "01".
                                if (ilenth >= 8)
                                {
                                    stropercode = stmp.Substring(5, 2).Trim();
                                    if (string.IsNullOrEmpty(stropercode))
                                    {
                                        stropercode = "01";
                                    }
                                }

                                else
                                {
                                    stropercode = "01";
                                }

                                if (ilenth >= 14)
                                {
                                    strbatchno = stmp.Substring(8, 5).Trim();
                                }
                                else
                                {
                                    strbatchno = "";
                                }

                                foreach (string tmpv in sTmpList)
                                {
                                    if (imealnum >= 1)
                                    {
                                        strOrderinfo = strOrderinfo + tmpv + $"\r\n";
                                    }
                                    imealnum = imealnum + 1;
                                }

                                // The reply line is the result's mealretstr exactly as returned,
                                // with no added CRLF.
                                stmp = mealOrderBusiness.MealFounding(strtablecode, stropercode, strbatchno, strbrush, 0).mealretstr;


                                Log4NetService.NotesToFile("siginfo: " + strOrderinfo + " back:" + stmp);


                                sResultList.Add(stmp);
                            }

                            break;

                        #endregion 点餐 分类 商品



                        #region 换台


                        case BaseNetTCPCommID.BoLiMealOrderChange:
                            //发送换台验证消息
                            if (sTmpList.Count > 1)
                            {
                                string stmp = "";
                                sResultList.Add(sTmpList[0]);
                                stmp = sTmpList[1];
                                strtablecode = stmp.Substring(0, 4).Trim();
                                strnotes = stmp.Substring(8, 4).Trim();

                                foreach (string tmpv in sTmpList)
                                {
                                    if (imealnum >= 1)
                                    {
                                        strOrderinfo = strOrderinfo + tmpv + $"\r\n";
                                    }
                                    imealnum = imealnum + 1;
                                }

                                stmp = mealOrderBusiness.MealTableChange(strtablecode, strnotes).mealretstr;

                                Log4NetService.NotesToFile("siginfo: " + strOrderinfo + " back:" + stmp);
                                sResultList.Add(stmp);
                            }

                            break;

                        #endregion 换台



                        #region 点餐


                        case BaseNetTCPCommID.BoLiMealOrderDo:
                            if (sTmpList.Count > 1)
                            {
                                strbrush = sTmpList[0].Substring(5, 3).Trim(); //完成 上一道的批次
                                Log4NetService.NotesToFile("strbrush: " + strbrush + $"\r\n");
                                List<t_sale_detail_tmpDto> pitemlist = new List<t_sale_detail_tmpDto>();
                                t_sale_detail_tmpDto pitemvm;

                                string stmp = "";
                                sResultList.Add(sTmpList[0]);
                                stmp = sTmpList[1];
                                strtablecode = stmp.Substring(0, 7).Trim();
                                strcode = stmp.Substring(8, 5).Trim();
                                strbatchno = stmp.Substring(14, 4).Trim();
                                strorderitem = "";

                                foreach (string tmpv in sTmpList)
                                {
                                    if (imealnum >= 1)
                                    {
                                        strOrderinfo = strOrderinfo + tmpv + $"\r\n";

                                        int icode = 0;
                                        // Parsing through int drops leading zeros and turns
                                        // non-numeric text into 0, e.g. "00012" becomes "12" and
                                        // "ABCDE" becomes "0"; the product lookup compares against
                                        // this form.
                                        int.TryParse(tmpv.Substring(8, 5).Trim(), out icode);
                                        strcode = icode.ToString();

                                        strbatchno = tmpv.Substring(14, 4).Trim();
                                        ustproname = tmpv.Substring(19, 12);
                                        strqty = tmpv.Substring(35, 1);

                                        Log4NetService.NotesToFile("strcode: " + strcode + " strqty " + strqty);

                                        //商品追加处理
                                        List<string> pstrlistdo = new List<string>();
                                        pstrlistdo.Add(ustproname.Substring(0, 3));
                                        pstrlistdo.Add(ustproname.Substring(3, 3));
                                        pstrlistdo.Add(ustproname.Substring(6, 3));
                                        pstrlistdo.Add(ustproname.Substring(9, 3));


                                        // strorderitem is empty until a line with product code 0
                                        // sets it (see the else branch below); from then on it
                                        // applies to every following item line.
                                        if (!string.IsNullOrWhiteSpace(strorderitem))
                                        {
                                            int idowncode = 0;
                                            string strdowncode = "";
                                            int.TryParse(strorderitem.Substring(0, 3).Trim(), out idowncode);
                                            strdowncode = idowncode.ToString();
                                            // With a nonzero first group and at least 12 bytes,
                                            // stropercode is reset and rebuilt with one name and
                                            // semicolon per non-blank group; the last value built
                                            // is what MealOrder receives.
                                            if (!string.IsNullOrWhiteSpace(strorderitem) &&
                                                System.Text.Encoding.Default.GetBytes(strorderitem).Length >= 12
                                                && strdowncode != "0")
                                            {
                                                List<string> pstrlistdo1 = new List<string>();
                                                pstrlistdo1.Add(strorderitem.Substring(0, 3));
                                                pstrlistdo1.Add(strorderitem.Substring(3, 3));
                                                pstrlistdo1.Add(strorderitem.Substring(6, 3));
                                                pstrlistdo1.Add(strorderitem.Substring(9, 3));
                                                stropercode = "";
                                                foreach (string tmpv1 in pstrlistdo1)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(tmpv1.Trim()))
                                                    {
                                                        var data_cookDto = new t_cook_infoDto();
                                                        var sale_CookDto = new t_sale_cook_tmpDto();
                                                        if (data_cookDto != null)
                                                        {
                                                            stropercode = stropercode + data_cookDto.name + $";";
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // Code 0 marks a line that carries option groups only,
                                        // handled in the else branch.
                                        if (strcode != "0")
                                        {
                                            // An unknown product does not stop the request: stmp
                                            // gets the code plus the not-found text, which becomes
                                            // the reply only if no item is accepted at all.
                                            var data_proDto = procountdto.FirstOrDefault(c => c.code == strcode);
                                            if (data_proDto == null)
                                            {
                                                stmp = strcode + BaseNetTCPErrInfo.BoLiMealOrderDoProErr;//商品不存在
                                            }
                                            else
                                            {
                                                pitemvm = new t_sale_detail_tmpDto();
                                                // Flag "1" calls MealSuspendDish with its own new
                                                // DTO, separate from the item added to the list.
                                                if (strqty == "1")
                                                {
                                                    mealOrderBusiness.MealSuspendDish(pitemvm);
                                                }

                                                t_sale_detail_tmpDto pitemvm1 = new t_sale_detail_tmpDto();
                                                // The 14-17 column read into strbatchno is the item
                                                // quantity; non-numeric text makes Convert.ToDecimal
                                                // throw, and the whole request gets the catch reply.
                                                pitemvm1.qty = Convert.ToDecimal(strbatchno);
                                                pitemvm1.rramt = pitemvm1.qty * pitemvm1.rrprice;

                                                int icode1 = 0;
                                                Log4NetService.NotesToFile(BaseNetTCPErrInfo.BoLiMealOrderDoPro + strbrush);
                                                string sret = "";
                                                string strtempcode = "";
                                                Log4NetService.NotesToFile("sret: " + sret + " strtempcode: " + strtempcode);
                                                if (!string.IsNullOrWhiteSpace(strtempcode))
                                                {
                                                    icode1 = int.Parse(strtempcode);
                                                }
                                                if (icode1 != 0)
                                                {
                                                    pitemvm1.operid = icode1.ToString();
                                                }
                                                else
                                                {
                                                    pitemvm1.operid = CommBusiness.systemParam.SysUserModel?.operid;
                                                }

                                                int iauxtyid1 = 0;

                                                // When the first option group parses to 999 no
                                                // option surcharge is added; otherwise each
                                                // non-blank group adds quantity times an option
                                                // price to addamt, stored as cookaddamt.
                                                int.TryParse(ustproname.Substring(0, 3).Trim(), out iauxtyid1);
                                                string suxtyid = iauxtyid1.ToString();

                                                decimal addamt = 0;

                                                if (suxtyid == "999")
                                                {
                                                    var data_cookDto = new t_cook_infoDto();
                                                    var sale_CookDto = new t_sale_cook_tmpDto();
                                                    if (data_cookDto != null)
                                                    {
                                                    }
                                                }
                                                else
                                                {
                                                    foreach (string tmpv1 in pstrlistdo)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(tmpv1.Trim()))
                                                        {
                                                            var data_cookDto = new t_cook_infoDto();
                                                            var sale_CookDto = new t_sale_cook_tmpDto();
                                                            if (data_cookDto != null)
                                                            {
                                                                addamt = addamt + pitemvm1.qty * data_cookDto.price;
                                                            }
                                                        }
                                                    }
                                                }
                                                pitemvm1.cookaddamt = addamt;


                                                if (!string.IsNullOrWhiteSpace(strorderitem))
                                                {
                                                    int itempid = 0;

                                                    int.TryParse(strorderitem.Substring(0, 3).Trim(), out itempid);
                                                    string stempid = itempid.ToString();

                                                    if (stempid == "0")
                                                    {
                                                        var sale_CookDto = new t_sale_cook_tmpDto();
                                                    }
                                                }
                                                pitemlist.Add(pitemvm1);
                                            }

                                        }
                                        else
                                        {
                                            // A code-0 line longer than 25 characters stores its
                                            // 19-30 column as the option groups for the lines that
                                            // follow.
                                            if (tmpv.Length > 25)
                                            {
                                                strorderitem = tmpv.Substring(19, 12);
                                            }
                                        }
                                    }
                                    imealnum = imealnum + 1;
                                }
                                if (pitemlist.Count() > 0)
                                {
                                    stmp = mealOrderBusiness.MealOrder(strtablecode, pitemlist, stropercode).mealretstr + $"\r\n";
                                }
                                Log4NetService.NotesToFile("siginfo: " + strOrderinfo + " back:" + stmp);

                                sResultList.Add(stmp);
                            }

                            break;

                        #endregion 点餐



                        #region 退菜


                        case BaseNetTCPCommID.BoLiMealOrderRefund:
                            if (sTmpList.Count > 1)
                            {
                                List<t_sale_detail_tmpDto> pitemlist = new List<t_sale_detail_tmpDto>();
                                t_sale_detail_tmpDto pitemvm;

                                string stmp = "";
                                sResultList.Add(sTmpList[0]);
                                stmp = sTmpList[1];

                                strtablecode = stmp.Substring(0, 7).Trim();

                                foreach (string tmpv in sTmpList)
                                {
                                    if (imealnum >= 1)
                                    {
                                        strOrderinfo = strOrderinfo + tmpv + $"\r\n";

                                        int icode = 0;
                                        // Item line columns: 8-17 product code, parsed through int
                                        // as in the order case, 19-26 batch, 28-31 a short field
                                        // and 33-42 a reason code, so each line needs at least 43
                                        // characters.
                                        int.TryParse(tmpv.Substring(8, 10).Trim(), out icode);
                                        strcode = icode.ToString();

                                        strbatchno = tmpv.Substring(19, 8).Trim();
                                        ustproname = tmpv.Substring(28, 4).Trim();
                                        strqty = tmpv.Substring(33, 10).Trim();
                                        var reson_infoDtos = new ObservableCollection<t_bi_reason_infoDto>();


                                        if (reson_infoDtos.FirstOrDefault(c => c.code == strqty) != null)
                                        {
                                            strbatchno = reson_infoDtos.FirstOrDefault(c => c.code == strqty).value;
                                        }

                                        var data_proDto = procountdto.FirstOrDefault(c => c.code == strcode);
                                        if (data_proDto == null)
                                        {
                                            stmp = strcode + BaseNetTCPErrInfo.BoLiMealOrderDoProErr;//商品不存在
                                        }
                                        else
                                        {
                                            //退菜
                                            pitemvm = new t_sale_detail_tmpDto();
                                            pitemlist.Add(pitemvm);
                                        }
                                    }
                                    imealnum = imealnum + 1;
                                }
                                if (pitemlist.Count() > 0)
                                {
                                    stmp = mealOrderBusiness.MealRefund(strtablecode, pitemlist).mealretstr + $"\r\n";
                                }

                                Log4NetService.NotesToFile("siginfo: " + strOrderinfo + " back:" + stmp);

                                sResultList.Add(stmp);
                            }

                            break;

                        #endregion 退菜



                        #region 打印



                        case BaseNetTCPCommID.BoLiMealOrderPrint:
                            if (sTmpList.Count > 1)
                            {

                                string stmp = "";
                                sResultList.Add(sTmpList[0]);
                                stmp = sTmpList[1];

                                strtablecode = stmp.Trim();

                                foreach (string tmpv in sTmpList)
                                {
                                    if (imealnum >= 1)
                                    {
                                        strOrderinfo = strOrderinfo + tmpv + $"\r\n";

                                    }
                                    imealnum = imealnum + 1;
                                }
                                // MealPrePrint's mealretstr plus CRLF becomes the reply line.
                                stmp = mealOrderBusiness.MealPrePrint(strtablecode).mealretstr + $"\r\n";

                                Log4NetService.NotesToFile("siginfo: " + strOrderinfo + " back:" + stmp);

                                sResultList.Add(stmp);
                            }

                            break;

                        #endregion 打印


                        #region 挂账


                        case BaseNetTCPCommID.BoLiMealOrderSettle:
                            if (sTmpList.Count > 1)
                            {

                                string stmp = "";
                                sResultList.Add(sTmpList[0]);
                                stmp = sTmpList[1];

                                strtablecode = stmp.Trim();

                                foreach (string tmpv in sTmpList)
                                {
                                    if (imealnum >= 1)
                                    {
                                        strOrderinfo = strOrderinfo + tmpv + $"\r\n";
                                    }
                                    imealnum = imealnum + 1;
                                }
                                // Same shape as the print case, but the reply comes from
                                // MealSettle.
                                stmp = mealOrderBusiness.MealSettle(strtablecode).mealretstr + $"\r\n";

                                Log4NetService.NotesToFile("siginfo: " + strOrderinfo + " back:" + stmp);

                                sResultList.Add(stmp);
                            }

                            break;

                        #endregion 挂账

                        #region 退出应用


                        case BaseNetTCPCommID.BoLiMealOrderExit:
                            //发送退出应用
                            if (sTmpList.Count > 1)
                            {

                                string stmp = "";
                                sResultList.Add(sTmpList[0]);
                                stmp = sTmpList[1];

                                strtablecode = stmp.Trim();

                                foreach (string tmpv in sTmpList)
                                {
                                    if (imealnum >= 1)
                                    {
                                        strOrderinfo = strOrderinfo + tmpv + $"\r\n";

                                    }
                                    imealnum = imealnum + 1;
                                }
                                stmp = strtablecode + $"\r\n";
                                Log4NetService.NotesToFile("siginfo: " + strOrderinfo + " back:" + stmp);

                                sResultList.Add(stmp);

                            }

                            break;

                        #endregion 退出应用






                        default:
                            string sendstr = BaseNetTCPErrInfo.OperIDIinfoErr;
                            sResultList.Add(sTmpList[0]);
                            sResultList.Add(sendstr);
                            Log4NetService.NotesToFile(BaseNetTCPErrInfo.siginfoErr + strinfo);
                            break;
                    }

                }

            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("MealOrderInfoProcess: " + ex.Message);
                string sendstr = BaseNetTCPErrInfo.OperIDIinfoErr;
                sResultList.Add(sTmpList[0]);
                sResultList.Add(sendstr);
            }

            return sResultList;
        }



        /// <summary>
        /// Popup的打开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Device_MouseMove(object sender, MouseEventArgs e)
        {
            // Moving over or pressing on the device area opens the popup, and leaving it closes
            // the popup again.
            this.popup.IsOpen = true;
        }

        private void Device_MouseLeave(object sender, MouseEventArgs e)
        {
            this.popup.IsOpen = false;
        }

        private void Device_MouseDown(object sender, MouseButtonEventArgs e)
        {

            this.popup.IsOpen = true;
        }


        /// <summary>
        /// 主页载入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Gives the shared view model the page host element and this window.
            Program.MainViewModel.Init(this.PageContext, this);
        }

        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing always runs the view model's exit command; the event is not cancelled here.
            Program.MainViewModel.ActionExitCommand();
        }
    }
}
