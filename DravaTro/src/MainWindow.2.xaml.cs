/*
 * Runs the main window and, when the system parameter selects O2O table ordering, exchanges window
 * messages with an external meal-ordering program. After the window loads, a one-shot timer hooks
 * this window's message loop and asks CommBusiness to start that program, passing this window's
 * handle as text. Each WMA_InterPro message carries a function number in lParam. The first one
 * sets the peer handle; later ones either acknowledge start or stop, or read a request file,
 * dispatch its lines by a four-character code in MealOrderInfoProcess, write a reply file and send
 * the same message back. The peer handle is state shared between the timer and the hook, and mouse
 * and lifecycle handlers toggle a popup and forward load and closing to the view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Security.Policy;

using SeviceLayer;
using Models;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using StyleCommon.CommControls;
using Models.DtoModels;
using StyleCommon.BaseControls;

namespace DravaTro
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : BaseWindow
    {
        ///员工端上行协议（员工端也可以叫受控端）
        ///需要接受外部消息
        /// <summary>
        /// ///wParam参数意义:mfuncion 功能编号 lParam参数意义：传输字节数
        /// </summary>
        public struct COPYDATASTRUCT
        {
            /// <summary>
            /// Field order and types follow the Win32 COPYDATASTRUCT layout used with WM_COPYDATA,
            /// so the struct can be marshalled field for field.
            /// </summary>
            public IntPtr dwData;//类似可以标识该消息，获取到消息时主要用于区分
            /// <summary>
            /// By the Win32 convention this is the byte count of the data that lpData points to.
            /// </summary>
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)] //UnmanagedType一个枚举类型用来修饰指针指向的信息类型，很重要 
            public string lpData;
           
        }


        /// <summary>
        /// Same field layout as COPYDATASTRUCT: an identifying pointer, a byte count and an ANSI
        /// string.
        /// </summary>
        public struct Win32Message
        {
            public IntPtr dwData;//类似可以标识该消息，获取到消息时主要用于区分
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)] //UnmanagedType一个枚举类型用来修饰指针指向的信息类型，很重要  
            public string lpData;
        }
        /// <summary>
        /// 取得窗体句柄
        /// </summary>
        public IntPtr mealorderHandle { get; set; }

        /// <summary>
        /// This window's own HWND, set when the timer fires. Its decimal text is what the
        /// meal-ordering program is given so it can send messages here.
        /// </summary>
        public IntPtr winHandle { get; set; }
        /// <summary>
        /// 0x0400+256自定义消息
        /// </summary>
        public const int WMA_InterPro = 0x0400 + 256;
        /// <summary>
        /// Standard Win32 message id for WM_COPYDATA.
        /// </summary>
        public const int WM_COPYDATA = 0x4A;
        /// <summary>
        /// Dish catalogue searched by code in the 1300 and 6600 branches to check that each
        /// incoming item exists before an order or refund line is built.
        /// </summary>
        private List<t_bi_productDto> posSysCosDishList;
        /// <summary>
        /// Single business object that every handled request code delegates to (open, table change,
        /// order, refund, pre-print, settle).
        /// </summary>
        private IMealOrderBusiness mealOrderBusiness = new MealOrderBusiness();
        /// <summary>
        /// Used as a one-shot delay: it starts in MainWindow_Loaded and stops itself at the start
        /// of its first tick.
        /// </summary>
        private DispatcherTimer timerDo = new DispatcherTimer();
        
        /// <summary>
        /// SendMessage blocks until the target window has processed the message, so the peer has
        /// handled the reply signal before the call returns.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Creates the shared view model, binds it and defers the rest of the setup to the Loaded
        /// event.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            // The instance is stored in the static Program.MainViewModel before binding, so the
            // DataContext and the later Loaded, closing and Init calls all use the same object.
            Program.MainViewModel = new ViewModel.MainViewModel();
            this.DataContext = Program.MainViewModel;
            this.Loaded += MainWindow_Loaded;
           
        }

        /// <summary>
        /// Records the window's on-screen geometry once layout has run, then starts the message
        /// bridge only in O2O mode.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Top, Left and ActualWidth/ActualHeight are read here rather than in the constructor
            // because the actual size is only known after layout.
            SELDERAAppInfo.AppWinTop = this.Top;
            SELDERAAppInfo.AppWinLeft = this.Left;
            SELDERAAppInfo.AppWinWidth = this.ActualWidth;
            SELDERAAppInfo.AppWinHeight = this.ActualHeight;

            Program.MainViewModel.InitSecondaryScreen();
            // With mSystemParam null, the null-conditional makes the left side null, the
            // comparison is false and the timer never starts. The parameter must equal the enum's
            // numeric value written as a decimal string.
            if (CommBusiness.mSystemParam?.StartBoLiMealOrder == ((int)TableStartOrderModeEnum.O2O).ToString())
            {
                timerDo.Tick += TimerMessage_Tick;
                // A 0.1 second interval moves the hook setup and the program start to a tick after
                // Loaded has returned.
                timerDo.Interval = TimeSpan.FromSeconds(0.1);
                timerDo.Start();
            }
        }

        private void TimerMessage_Tick(object sender, EventArgs e)
        {
            // Any failure in hooking or starting the program is only logged. There is no retry, so
            // in that case the hook may not be installed and no messages are handled.
            try
            {
                // Stopping first makes the tick run once, even if a later step throws.
                timerDo.Stop();
                //取窗体句柄
                mealorderHandle = IntPtr.Zero;
                //pos窗体句柄
                winHandle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                //添加消息处理（绑定到当前window窗体上了之后，可以接受传递进来的消息）
                System.Windows.Interop.HwndSource.FromHwnd(winHandle).AddHook(WpfHandleWinowMsg);
                //激活，让员工端启动订餐程序
                CommBusiness.StartOrEndMealOrderExe(true, winHandle.ToString());
            }
            catch (Exception ex)
            {
                // Only the exception message is logged here, not the stack trace.
                Log4NetService.NotesToFile("启动报错"+ ex.Message);
            }
        }

        /// <summary>
        /// 接受员工端发送过来的数据
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <param name="handled"></param>
        /// <returns></returns>
        public IntPtr WpfHandleWinowMsg(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // sHandle holds lParam's decimal text. It serves both as the logged function number
            // and as the suffix of the request and reply file names.
            string sHandle = "";
            string sResult = "";
            string memMessages = "";
            int nFunNo = 0;
            List<string> messList = new List<string>();
            List<string> messResList = new List<string>();

            // Only the custom message is processed. Every other message falls through, handled
            // stays false and the hook returns zero, so WPF's normal processing continues.
            if (msg == WMA_InterPro)
            {
                #region 添加监听事件
                // Both message parameters are turned into integers through their decimal text.
                // lParam is the function number, and the reply sends it back unchanged.
                string temp = wParam.ToString();
                sHandle = lParam.ToString();
                int len = int.Parse(temp);
                nFunNo = int.Parse(sHandle);

                // The first custom message after the hook is installed is treated as registration:
                // its lParam is kept as the peer's window handle and no reply is sent.
                if (mealorderHandle == IntPtr.Zero)  //订餐端释放的手柄放到 mealorderHandle
                {
                    mealorderHandle = lParam;
                }
                else
                {
                    //10订餐端启动，11订餐端关闭
                    if (nFunNo == 10 || nFunNo == 11)  //启动启动的通知
                    {
                        // Writes the start/stop notification file before signalling, so the file
                        // exists when the peer handles the echoed message.
                        CommBusiness.MealOrderSaveFile("mealrecapi_", "1"); //启动启动的通知文件
                        // The reply uses wParam 0 and the same lParam, which lets the peer match
                        // it to the function number it sent.
                        SendMessage(mealorderHandle, WMA_InterPro, new IntPtr(0), lParam);
                    }
                    else
                    {
                        // For example, lParam 42 reads mealrecapi_42.txt, and the result goes to
                        // mealrecapiRet_42_1.txt.
                        string fileName = $"mealrecapi_{sHandle}.txt";

                        messList = CommBusiness.MealOrderReadFile(fileName);
                        if (messList != null && messList.Count > 0)
                        {
                            foreach (var item in messList)
                            {
                                // memMessages is only used for logging, with lines joined by the
                                // platform newline.
                                memMessages += item + Environment.NewLine;
                            }
                        }

                        string logMessages = memMessages;
                        // For a 1100 login request only the header line is logged, so the second
                        // line, which carries the user code and password, stays out of the log.
                        if (messList != null && messList.Count > 0 && messList[0].StartsWith("1100"))
                        {
                            logMessages = messList[0];
                        }
                        Log4NetService.NotesToFile("HitHotel->IceSoft.Recapi=" + logMessages);
                        // MealOrderInfoProcess receives the request lines, possibly null or empty,
                        // and returns reply lines; a null or empty request gives an empty reply.
                        messResList = MealOrderInfoProcess(messList);
                        foreach (string ss in messResList)
                        {
                            // Every reply line, the last included, is ended with CRLF before it is
                            // written to the file.
                            sResult += ss + "\r\n";
                        }

                        // The reply file is written before SendMessage, so the peer can read it as
                        // soon as it is signalled.
                        CommBusiness.MealOrderSaveFile("mealrecapiRet_" + sHandle + "_1.txt", sResult);
                        SendMessage(mealorderHandle, WMA_InterPro, new IntPtr(0), lParam);  //ath会把消息返回给员工端的线程
                    }
                }

                // Logged for every custom message, the registration message included.
                Log4NetService.NotesToFile($"HitHotel->funno: {sHandle}");
                #endregion
            }

            // Zero is returned for all messages, and handled is never set to true.
            return IntPtr.Zero;
        }

        /// <summary>
        /// o2o订餐
        /// </summary>
        /// <param name="sTmpList"></param>
        /// <returns></returns>
        public List<string> MealOrderInfoProcess(List<string> sTmpList)
        {
            // Reply layout: the first entry echoes the request header line, and the second is the
            // result text. An empty or null request returns an empty list.
            List<string> mealOrderResList = new List<string>();
            // Any exception, such as a Substring beyond the end of a short line, is caught and
            // turned into a header-plus-error reply, so the caller always gets a list.
            try
            {
                #region 容错
                string pLineStr = "";

                string mPosRetStr = "";
                string mPosNo = "";

                //员工端接收到的消息，xxx，1->解析，2->解析，3->解析
                //sTmpList是解析处理后的订餐员工端的收到的服务端消息
                string sTableNo = "";
                string sEmpNo = "";
                string sPassWord = "";
                string storeNo = "";
                string sDishNo = "";
                string sNum = "";
                string sPackageNo = "";
                string sPackageCode = "";
                string sIsPackage = "";
                string MemMessages = "";
                string mRetStr = "";
                int n = 0;


                // With null or no lines nothing is added, and the caller writes an empty reply
                // file.
                if (sTmpList != null && sTmpList.Count > 0)
                {
                    // The first four characters of the header choose the handler. A header shorter
                    // than four characters throws and ends in the catch reply.
                    pLineStr = sTmpList[0].Substring(0, 4).Trim();
                    switch (pLineStr)
                    {
                        case "1100":  //大包、批量开台
                            #region 员工端接收到的开台消息：1100解析，1101解析，1102回复   2100入参，1100报错信息，2100把结果回复到员工端 ->返回结果给员工端
                            if (sTmpList.Count > 1)
                            {
                                // Header columns 5–7 are the POS terminal number; for example,
                                // "1100 003" gives "003".
                                mPosNo = sTmpList[0].Substring(5, 3).Trim();

                                string result = "";
                                sys_userDto mPosUsersModel = new sys_userDto();
                                //需要保存的数据
                                mealOrderResList.Add(sTmpList[0]);//消息的第一条
                                // The second line is split on single spaces, with the code at
                                // index 1 and the password at index 2. For example, "X admin 123"
                                // gives code "admin" and password "123". With fewer than three
                                // parts both stay empty.
                                string[] sArry = sTmpList[1].Split(' '); //消息的第二条
                                if (sArry.Length > 2)
                                {
                                    result = sArry[1].Trim();//code
                                    sPassWord = sArry[2].Trim();//pwd
                                    // The login code is stored in the static
                                    // CommBusiness.MealOrderLoginCode before the comparison below,
                                    // so it is set even when verification fails.
                                    CommBusiness.MealOrderLoginCode = result;
                                    Log4NetService.NotesToFile($"验证操作员 员工端：用户名{result}、pos终端{mPosNo}");
                                }

                                #region 可以再次从服务端校验用户是否已登录。result sPassWord
                                // Each reply is "1102" followed by a message that
                                // SubStringByCharLeft limits with width 8 under gb2312 encoding.
                                if (mPosUsersModel == null)
                                {
                                    mealOrderResList.Add("1102" + StringExtensions.SubStringByCharLeft("请重新登录", 8, "gb2312"));
                                }
                                else
                                {
                                    // The code and password must both match the user model exactly
                                    // (case-sensitive string equality) for the user's name to be
                                    // returned.
                                    if (result == mPosUsersModel.code && sPassWord == mPosUsersModel.pwd)
                                    {
                                        mealOrderResList.Add("1102" + StringExtensions.SubStringByCharLeft(mPosUsersModel.name, 8, "gb2312"));
                                    }
                                    else
                                    {
                                        mealOrderResList.Add("1102" + StringExtensions.SubStringByCharLeft("用户不存在！", 8, "gb2312"));
                                    }
                                }
                                #endregion
                            }
                            #endregion
                            break;

                        case "1010":  //大包、批量绑定手机的发送验验证码的方法
                            #region 员工端接收到的开台消息：1010解析，1011解析，1012回复   2010入参，1010报错信息，2010把结果回复到员工端 ->返回结果给员工端
                            if (sTmpList.Count > 1)
                            {
                                mPosNo = sTmpList[0].Substring(5, 3).Trim();
                                Log4NetService.NotesToFile(
                                    $"->pos服务端消息：pos终端号：{mPosNo}员工端请求到pos终端");
                                string sQryResult = "";
                                //需要保存的数据
                                mealOrderResList.Add(sTmpList[0]);//消息的第一条（第一条是request请求）

                                // The length is measured in bytes of Encoding.Default (the system
                                // ANSI code page), while the Substring calls below count
                                // characters. The 8 and 14 thresholds gate which fixed columns are
                                // read.
                                int subtructLength = Encoding.Default.GetBytes(sTmpList[1]).Length;
                                sQryResult = sTmpList[1];
                                // Columns 0–3 of the second line are the store number; a line
                                // shorter than four characters throws into the catch.
                                storeNo = sQryResult.Substring(0, 4).Trim();
                                // For example, "0001 02 12345" is 13 bytes, so sNum becomes "02"
                                // but sEmpNo stays empty. Adding a trailing space (14 bytes)
                                // yields sEmpNo "12345".
                                if (subtructLength >= 8)
                                {
                                    sNum = sQryResult.Substring(5, 2).Trim();
                                    if (string.IsNullOrEmpty(sNum))
                                    {
                                        // A blank count field defaults to "01", the same as a line
                                        // too short to contain it.
                                        sNum = "01";
                                    }
                                }
                                else
                                {
                                    sNum = "01";
                                }
                                if (subtructLength >= 14)
                                {
                                    sEmpNo = sQryResult.Substring(8, 5).Trim();
                                }
                                else
                                {
                                    sEmpNo = "";
                                }
                                // n is shared by the whole method, but only one switch branch
                                // runs, so it starts at 0 here. Every line after the header is
                                // collected for logging.
                                foreach (string ss in sTmpList)
                                {
                                    if (n >= 1)
                                    {
                                        MemMessages += ss + "\r\n";
                                    }

                                    n++;
                                }
                                // pLineStr is reused to hold MealFounding's result string, which
                                // becomes the reply text.
                                pLineStr = mealOrderBusiness.MealFounding(storeNo, sNum, sEmpNo, mPosNo, 0).mealretstr;//传入发送到pos终端的操作员，即员工端的员工号（桌位号）
                                Log4NetService.NotesToFile("服务端->pos服务端消息：主指令A=" + MemMessages + "主指令resA=" + pLineStr);
                                mealOrderResList.Add(pLineStr);
                            }
                            #endregion
                            break;
                        case "1200":  //请求桌位开台
                            #region 员工端接收到的开台消息：12000解析，1201解析，1202回复   2200入参，1200报错信息，2200把结果回复到员工端 ->返回结果给员工端
                            if (sTmpList.Count > 1)
                            {
                                string sQryResult = "";
                                //需要保存的数据
                                mealOrderResList.Add(sTmpList[0]);//消息的第一条
                                sQryResult = sTmpList[1];
                                // Columns 0–3 are the store and columns 8–11 the table. A second
                                // line shorter than 12 characters throws and produces the error
                                // reply.
                                storeNo = sQryResult.Substring(0, 4).Trim();
                                sTableNo = sQryResult.Substring(8, 4).Trim();
                                foreach (string ss in sTmpList)
                                {
                                    if (n >= 1)
                                    {
                                        MemMessages += ss + "\r\n";
                                    }

                                    n++;
                                }
                                // The business call's mealretstr is passed to the peer unchanged
                                // as the second reply line.
                                mRetStr = mealOrderBusiness.MealTableChange(storeNo, sTableNo).mealretstr;
                                Log4NetService.NotesToFile("服务端->pos服务端消息：主指令B=" + MemMessages + "主指令resB=" + mRetStr);
                                mealOrderResList.Add(mRetStr);
                            }
                            #endregion
                            break;
                        case "1300":  
                            #region 员工端接收到的开台消息：1300解析，1301解析，1302回复   2300入参，1300报错信息，2300把结果回复到员工端 ->返回结果给员工端
                            //员工端接收到的开台消息：13000解析，1301解析，1302回复   2300入参，1300报错信息，2300把结果回复到员工端
                            if (sTmpList.Count > 1)
                            {
                                mPosNo = sTmpList[0].Substring(5, 3).Trim();
                                Log4NetService.NotesToFile("服务端->pos服务端消息：pos终端=" + mPosNo);
                                List<t_sale_detail_tmpDto> modelList = new List<t_sale_detail_tmpDto>();
                                t_sale_detail_tmpDto model;

                                string sQryResult = "";
                                bool bDishMissing = false;
                                //解析
                                mealOrderResList.Add(sTmpList[0]);
                                sQryResult = sTmpList[1];
                                // These header-line values are provisional. The loop below
                                // reparses every line after the header, the second line included,
                                // so the table and dish fields are overwritten.
                                storeNo = sQryResult.Substring(0, 7).Trim();
                                sTableNo = sQryResult.Substring(8, 5).Trim();
                                sDishNo = sQryResult.Substring(14, 4).Trim();
                                sPackageNo = "";

                                // Each line after the header is one item in fixed columns: 8–12
                                // item code, 14–17 quantity, 19–30 four 3-character cooking slots,
                                // 35 package flag ("1" means package). A line shorter than 36
                                // characters throws.
                                foreach (string ss in sTmpList)
                                {
                                    if (n >= 1)
                                    {
                                        MemMessages += ss + "\r\n";
                                        int nItemNo = 0;
                                        // The item code is normalised through int, so "00012"
                                        // becomes "12". A non-numeric code becomes "0" and marks
                                        // the line as a package header.
                                        int.TryParse(ss.Substring(8, 5).Trim(), out nItemNo);
                                        sTableNo = nItemNo.ToString();
                                        sDishNo = ss.Substring(14, 4).Trim();
                                        sNum = ss.Substring(19, 12);
                                        sIsPackage = ss.Substring(35, 1); //是否是套餐   1：是 0：否
                                        Log4NetService.NotesToFile("客如云->pos服务端消息：pos终端编码：" + sTableNo + "& 是否是套餐：" + sIsPackage);
                                        List<string> srsstrList = new List<string>();
                                        // The 12-character cooking field is cut into four fixed
                                        // 3-character slots, for example "001002   004".
                                        srsstrList.Add(sNum.Substring(0, 3));
                                        srsstrList.Add(sNum.Substring(3, 3));
                                        srsstrList.Add(sNum.Substring(6, 3));
                                        srsstrList.Add(sNum.Substring(9, 3));
                                        // sPackageNo is filled only by an earlier line whose code
                                        // parsed to 0, so a package header must come before the
                                        // items that belong to it.
                                        if (!string.IsNullOrWhiteSpace(sPackageNo))
                                        {
                                            int aa = 0;
                                            int.TryParse(sPackageNo.Substring(0, 3).Trim(), out aa);
                                            string st = aa.ToString();
                                            // Package slots are read only when the stored field is
                                            // at least 12 bytes and its first slot parses to a
                                            // nonzero number.
                                            if (!string.IsNullOrWhiteSpace(sPackageNo) && Encoding.Default.GetBytes(sPackageNo).Length >= 12 && aa != 0)
                                            {
                                                List<string> strr = new List<string>();
                                                strr.Add(sPackageNo.Substring(0, 3));
                                                strr.Add(sPackageNo.Substring(3, 3));
                                                strr.Add(sPackageNo.Substring(6, 3));
                                                strr.Add(sPackageNo.Substring(9, 3));
                                                t_cook_infoDto posCook;
                                                // sPackageCode is rebuilt for each item as
                                                // comma-terminated names of the non-blank slots. The
                                                // value left after the loop is what MealOrder
                                                // receives.
                                                sPackageCode = "";
                                                foreach (var item in strr)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(item.Trim()))
                                                    {
                                                        posCook = new t_cook_infoDto();
                                                        if (posCook != null)
                                                        {
                                                            sPackageCode += posCook.name + ",";
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        if (sTableNo != "0")
                                        {
                                            // The normalised code must equal a catalogue code
                                            // exactly. A miss records a message and sets the flag,
                                            // but the loop goes on with the remaining lines.
                                            if (posSysCosDishList.FirstOrDefault(g => g.code == sTableNo) == null)
                                            {
                                                sQryResult = sTableNo + "单的菜品没有对应上";
                                                bDishMissing = true;
                                            }
                                            else
                                            {
                                                model = new t_sale_detail_tmpDto();
                                                if (sIsPackage == "1")
                                                {
                                                    // For package items a fresh model goes to
                                                    // MealSuspendDish first; the order line is then
                                                    // built from a second fresh model.
                                                    mealOrderBusiness.MealSuspendDish(model);
                                                }
                                                model = new t_sale_detail_tmpDto();
                                                // Columns 14–17 become the quantity. Non-numeric
                                                // text throws FormatException, and the whole request
                                                // ends in the error reply.
                                                model.qty = Convert.ToDecimal(sDishNo);
                                                // rramt is quantity × rrprice, for example 2 × 15 =
                                                // 30.
                                                model.rramt = model.qty * model.rrprice;
                                                int iTmpNo = 0;
                                                Log4NetService.NotesToFile("555555555555555555555x" + mPosNo);
                                                string tsys_operid = "";
                                                string id = "";
                                                Log4NetService.NotesToFile("**********111111****tsys_operid=" + tsys_operid + "id=" + id);
                                                if (!string.IsNullOrWhiteSpace(id))
                                                {
                                                    iTmpNo = int.Parse(id);
                                                }
                                                // The operator id falls back to the current system
                                                // user's operid whenever the parsed id is zero.
                                                if (iTmpNo != 0)
                                                {
                                                    model.operid = iTmpNo.ToString();
                                                }
                                                else
                                                {
                                                    model.operid = CommBusiness.systemParam.SysUserModel?.operid;
                                                }
                                                int ccc = 0;
                                                // Cooking surcharges are added only when the first
                                                // slot parses to a nonzero number. Each non-blank
                                                // slot then adds qty × its price; for example, qty 2
                                                // with two slots priced 3 adds 12.
                                                int.TryParse(sNum.Substring(0, 3).Trim(), out ccc);
                                                string t8 = ccc.ToString();
                                                decimal dRetAmt = 0;
                                                if (ccc != 0)
                                                {
                                                    foreach (var item in srsstrList)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(item.Trim()))
                                                        {
                                                            t_cook_infoDto posCook = new t_cook_infoDto();
                                                            if (posCook != null)
                                                            {
                                                                dRetAmt += (model.qty * posCook.price); //加上做法
                                                            }
                                                        }
                                                    }
                                                }
                                                // The surcharge is kept apart from rramt in
                                                // cookaddamt.
                                                model.cookaddamt = dRetAmt;
                                                modelList.Add(model);
                                            }
                                        }
                                        else
                                        {
                                            // A line whose code parsed to 0 and is longer than 25
                                            // characters is taken as a package header. Its columns
                                            // 19–30 are kept for the items that follow.
                                            if (ss.Length > 25) //如果是套餐的话
                                            {
                                                sPackageNo = ss.Substring(19, 12);
                                            }
                                        }
                                    }
                                    n++;
                                }

                                // The order is submitted only if at least one line matched. If any
                                // dish was missing, the reply stays the last "not matched" message
                                // even though the matched lines were ordered.
                                if (modelList.Count() > 0)
                                {
                                    string sOrderRet = mealOrderBusiness.MealOrder(storeNo, modelList, sPackageCode).mealretstr + "\r\n";
                                    if (!bDishMissing)
                                    {
                                        sQryResult = sOrderRet;
                                    }

                                }

                                Log4NetService.NotesToFile("客如云->pos服务端消息：2300->查询数据=" + MemMessages + "主指令resC=" + sQryResult);
                                // With no matched lines the reply is either the raw second line or
                                // the last missing-dish message.
                                mealOrderResList.Add(sQryResult);
                            }
                            #endregion
                            break;

                        case "6600":  //员工端接收 加、退菜转菜协议模式
                            #region 员工端接收到的开台消息：12000解析，1201解析，1202回复   2200入参，1200报错信息，2200把结果回复到员工端 ->返回结果给员工端
                            //员工端接收到的开台消息：显示的是12000解析，1201解析，1202回复   2200入参，1200报错信息，2200把结果回复到员工端
                            if (sTmpList.Count > 1)
                            {
                                #region
                                List<t_sale_detail_tmpDto> modelList = new List<t_sale_detail_tmpDto>();
                                t_sale_detail_tmpDto model;
                                string sQryResult = "";

                                //需要保存的数据
                                mealOrderResList.Add(sTmpList[0]);
                                sQryResult = sTmpList[1];
                                // Only columns 0–6 of the second line are used here; the loop
                                // reparses each item line, the second line included.
                                storeNo = sQryResult.Substring(0, 7).Trim();

                                foreach (string ss in sTmpList)
                                {
                                    if (n >= 1)
                                    {
                                        MemMessages += ss + "\r\n";
                                        int nItemNo = 0;
                                        // Item lines use columns 8–17 for the item code, 19–26 for
                                        // the quantity, 28–31 for a further field and 33–42 for a
                                        // reason code. Any line shorter than 43 characters throws.
                                        int.TryParse(ss.Substring(8, 10).Trim(), out nItemNo);
                                        sTableNo = nItemNo.ToString();
                                        sNum = ss.Substring(19, 8).Trim();
                                        string str = ss.Substring(28, 4).Trim();
                                        sPackageNo = ss.Substring(33, 10).Trim();

                                        #region 校验
                                        //获取原因
                                        ObservableCollection<t_bi_reason_infoDto> mReasonInfoCollection = new ObservableCollection<t_bi_reason_infoDto>();
                                        // The reason lookup compares the code from columns 33–42
                                        // exactly with each entry's code.
                                        if (mReasonInfoCollection.FirstOrDefault(a => a.code == sPackageNo) != null)
                                        {
                                            //退菜原因
                                            string reasonname = mReasonInfoCollection.FirstOrDefault(g => g.code == sPackageNo).value;
                                        }
                                        #endregion

                                        // A missing dish sets the reply text. Unlike 1300, a later
                                        // successful refund call overwrites it.
                                        if ((posSysCosDishList.FirstOrDefault(g => g.code == sTableNo)) == null)
                                        {
                                            sQryResult = sTableNo + "单的菜品没有对应上";
                                        }
                                        else
                                        {
                                            model = new t_sale_detail_tmpDto();
                                            modelList.Add(model);
                                        }
                                    }
                                    n++;
                                }
                                #endregion

                                // Refund is called only when at least one line matched; otherwise
                                // the reply is the raw second line or the last missing-dish
                                // message.
                                if (modelList.Count() > 0)
                                {
                                    sQryResult = mealOrderBusiness.MealRefund(storeNo, modelList).mealretstr + "\r\n";
                                }
                                Log4NetService.NotesToFile("客如云->pos服务端消息：6600->退菜=" + MemMessages + "打印结果resC=" + sQryResult);
                                mealOrderResList.Add(sQryResult);
                            }
                            #endregion
                            break;
                        case "2004":  //请求预结
                            #region 员工端接收到的开台消息：2000解析，1000报错信息，回复   2000入参，2000报错信息，2000把结果回复到员工端，
                            //员工端接收到的预结账消息：解析，回复   入参，2000把结果回复到员工端
                            if (sTmpList.Count > 1)
                            {
                                string sQryResult = "";

                                //需要保存的数据
                                mealOrderResList.Add(sTmpList[0]);
                                sQryResult = sTmpList[1];
                                // The whole trimmed second line is passed to MealPrePrint as the
                                // number.
                                storeNo = sQryResult.Trim();
                                foreach (string ss in sTmpList)
                                {
                                    if (n >= 1)
                                    {
                                        MemMessages += ss + "\r\n";
                                    }

                                    n++;
                                }
                                // A CRLF is appended to the business result, so after the caller's
                                // own joining the reply line ends with two line breaks.
                                mPosRetStr = mealOrderBusiness.MealPrePrint(storeNo).mealretstr + "\r\n";
                                Log4NetService.NotesToFile("客如云->pos服务端消息：主指令C=" + MemMessages + "主指令resC=" + mPosRetStr);
                                mealOrderResList.Add(mPosRetStr);
                            }
                            #endregion
                            break;
                        case "2005": //结账
                            #region 员工端接收到的开台消息：2000解析，1000报错信息，回复   2000入参，2000报错信息，2000把结果回复到员工端，
                            //员工端接收到的开台消息：解析，解析，   ，2500把结果回复到员工端，（结账，不会在员工端打印小票了）
                            if (sTmpList.Count > 1)
                            {
                                string sQryResult = "";

                                //需要保存的数据
                                mealOrderResList.Add(sTmpList[0]);
                                sQryResult = sTmpList[1];
                                // As in 2004, the whole trimmed second line is the argument, here
                                // passed to MealSettle.
                                storeNo = sQryResult.Trim();

                                foreach (string ss in sTmpList)
                                {
                                    if (n >= 1)
                                    {
                                        MemMessages += ss + "\r\n";
                                    }

                                    n++;
                                }
                                mPosRetStr = mealOrderBusiness.MealSettle(storeNo).mealretstr + "\r\n";
                                Log4NetService.NotesToFile("客如云->pos服务端消息：主指令D=" + MemMessages + "主指令resD=" + mPosRetStr);
                                mealOrderResList.Add(mPosRetStr);
                            }
                            #endregion
                            break;
                        case "2006": //请求注销
                            #region 员工端接收到的开台消息：2000解析，1000报错信息，回复   2000入参，2000报错信息，2000把结果回复到员工端，
                            //员工端接收到的开台消息：解析，回复   入参，2000把结果回复到员工端，
                            if (sTmpList.Count > 1)
                            {
                                string sQryResult = "";

                                //需要保存的数据
                                mealOrderResList.Add(sTmpList[0]);
                                sQryResult = sTmpList[1];
                                storeNo = sQryResult.Trim();
                                foreach (string ss in sTmpList)
                                {
                                    if (n >= 1)
                                    {
                                        MemMessages += ss + "\r\n";
                                    }

                                    n++;
                                }
                                // The 2006 reply is built locally from the number and a fixed
                                // text, with no business call.
                                mPosRetStr = storeNo + "|AAA-121#下班账;122#交款//0|" + "\r\n";
                                Log4NetService.NotesToFile("客如云->pos服务端消息：主指令E=" + MemMessages + "主指令resE=" + mPosRetStr);
                                mealOrderResList.Add(mPosRetStr);
                            }
                            #endregion
                            break;
                        // Unknown codes still produce the two-line reply shape: the echoed header
                        // plus an error text.
                        default:
                            string strErrMsg = "没有找到对应的处理方法";
                            mealOrderResList.Add(sTmpList[0]);
                            mealOrderResList.Add(strErrMsg);
                            Log4NetService.NotesToFile("客如云->pos服务端消息：没有找到解析处理方法"+ pLineStr);
                            break;
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("客如云->pos服务端消息：数据处理错误" + ex.ToString());
                string strErrMsg = "数据处理错误";
                // Exceptions can only be raised after the non-empty check has passed, so
                // sTmpList[0] exists here.
                mealOrderResList.Add(sTmpList[0]);
                mealOrderResList.Add(strErrMsg);
            }
           
            return mealOrderResList;
        }
        //显示二维码弹出
        private void Device_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hover or a press opens the popup, and leaving the device area closes it.
            popup.IsOpen = true;
        }
        private void Device_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            popup.IsOpen = false;
        }
        private void Device_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            popup.IsOpen = true;
        }
        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // This is a second Loaded handler besides MainWindow_Loaded. It hands the page context
            // and this window to the shared view model.
            Program.MainViewModel.Init(this.PageContext, this);
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing is forwarded to the view model's exit action. The handler never sets
            // e.Cancel, so it does not stop the close by itself.
            Program.MainViewModel.ActionExitCommand();
        }
    }
}
