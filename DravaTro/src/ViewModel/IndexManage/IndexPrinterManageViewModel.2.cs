/*
 * Backs three WPF screens with MVVM Light view models: a printer overview, a countdown shown
 * before locking, and the lock screen itself. IndexPrinterManageViewModel fetches regular and
 * label printers from the print API, fills two display lines on each printer, and merges them into
 * one bound list, which it rebuilds after a printer is edited or on request.
 * LockScreenKeepTimeViewModel counts a seconds value down on a one-second DispatcherTimer and
 * closes through the base class's close action at zero, or through its OK close action when
 * confirmed. LockScreenViewModel loads the current user and a side image chosen by screen width,
 * builds a password from keypad buttons, and closes only when it equals the user's stored
 * password.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using Models.DtoModels;
using Models.PrintModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using static StyleCommon.CommControls.CMessageBox.CMessageBox;

namespace DravaTro.ViewModel.IndexManage
{
    /// <summary>
    /// Printer overview: keeps the two API lists separately and exposes their union, with display
    /// text filled in, through BindPrinterList.
    /// </summary>
    public class IndexPrinterManageViewModel : BaseViewModel
    {
        /// <summary>
        /// Each view model creates its own API business instance; every reload calls it twice, once
        /// for each printer list.
        /// </summary>
        private ComBusinessLayer.IWebApiBusiness.IApiPrintBusiness apiPrintBusiness = new ComBusinessLayer.WebApiBusiness.ApiPrintBusiness();

        private ObservableCollection<Printer_SignDto> _PrinterList;

        private ObservableCollection<Printer_SignDto> _LabelPrinterList;

        /// <summary>
        /// Regular printers followed by label printers, holding the same instances as the two
        /// source lists, so the display text written on them appears in all three.
        /// </summary>
        private ObservableCollection<Printer_SignDto> _BindPrinterList;

        private Printer_SignDto _CurrPrinter;

        /// <summary>
        /// True only when both list calls in the latest load reported success, even if either
        /// returned no data; PrinterReConnect reports on this flag.
        /// </summary>
        private bool _printerListLoaded;

        public ObservableCollection<Printer_SignDto> PrinterList
        {
            get { return _PrinterList; }
            set
            {
                _PrinterList = value;
                RaisePropertyChanged(() => PrinterList);
            }
        }

        public ObservableCollection<Printer_SignDto> LabelPrinterList
        {
            get { return _LabelPrinterList; }
            set
            {
                _LabelPrinterList = value;
                RaisePropertyChanged(() => LabelPrinterList);
            }
        }

        public ObservableCollection<Printer_SignDto> BindPrinterList
        {
            get { return _BindPrinterList; }
            set
            {
                _BindPrinterList = value;
                RaisePropertyChanged(() => BindPrinterList);
            }
        }

        public Printer_SignDto CurrPrinter { get { return _CurrPrinter; } set { _CurrPrinter = value; RaisePropertyChanged(() => CurrPrinter); } }

        /// <summary>
        /// Each read of these command properties builds a new RelayCommand bound to a private
        /// handler.
        /// </summary>
        public ICommand PrinterReConnectCommand { get { return new RelayCommand<object>(PrinterReConnect); } }

        public ICommand SelectPrintCommand { get { return new RelayCommand<object>(SelectPrint); } }

        public ICommand PrintSetCommand { get { return new RelayCommand<object>(PrintSet); } }

        public IndexPrinterManageViewModel()
        {
            // The lists load synchronously here, so constructing the view model waits on both API
            // calls.
            LoadPrinterList();
        }

        /// <summary>
        /// Rebuilds all three collections from the API and formats each printer's lineinfo1 and
        /// lineinfo2 for display; called at construction, after a successful edit dialog and on
        /// reconnect.
        /// </summary>
        private void LoadPrinterList()
        {
            // Fresh empty collections first, so a failed call leaves an empty list rather than the
            // previous load's items, and BindPrinterList never accumulates duplicates across
            // reloads.
            BindPrinterList = new ObservableCollection<Printer_SignDto>();
            PrinterList = new ObservableCollection<Printer_SignDto>();
            LabelPrinterList = new ObservableCollection<Printer_SignDto>();
            BusinessResult printerResult = apiPrintBusiness.PrintGetList(false);
            if (printerResult.Success && printerResult.Data != null)
            {
                // Data is cast directly, so on success it must be an
                // ObservableCollection<Printer_SignDto>; the returned collection replaces the
                // empty one.
                PrinterList = (ObservableCollection<Printer_SignDto>)printerResult.Data;
            }
            BusinessResult labelPrinterResult = apiPrintBusiness.PrintLabelGetList(false);
            if (labelPrinterResult.Success && labelPrinterResult.Data != null)
            {
                LabelPrinterList = (ObservableCollection<Printer_SignDto>)labelPrinterResult.Data;
            }
            // Success is judged per call, independent of whether Data was null.
            _printerListLoaded = printerResult.Success && labelPrinterResult.Success;
            int num = 1;
            if (PrinterList != null && PrinterList.Count() > 0)
            {
                int labelType;
                foreach (Printer_SignDto item in PrinterList)
                {
                    num++;
                    new Printer_SignDto().name = item.name;
                    // Only labeltype 1 takes the width-only size format; every other value,
                    // including 2, takes the width*height format.
                    if (item.labeltype == 1)
                    {
                        labelType = 1;
                    }
                    else
                    {
                        labelType = 0;
                    }
                    if (labelType == 0)
                    {
                        string typeText = "";
                        // For example width 58 and height 40 give "58*40mm", so lineinfo2 becomes
                        // the size prefix followed by "58*40mm".
                        string sizeText = item.width + "*" + item.height + "mm";
                        string printflag = item.printflag;
                        // printflag values "1" to "6" choose a prefix and which field follows it
                        // (divername, ip, pono or comno); flag "2" uses a colon form with no
                        // brackets, and any other value leaves lineinfo1 empty.
                        if (printflag == "1")
                        {
                            typeText = "[收银]" + item.divername;
                        }
                        else if (printflag == "2")
                        {
                            typeText = "收银:" + item.ip;
                        }
                        else if (printflag == "3")
                        {
                            typeText = "[餐厅]" + item.pono;
                        }
                        else if (printflag == "4")
                        {
                            typeText = "[吧台]" + item.divername;
                        }
                        else if (printflag == "5")
                        {
                            typeText = "[前台]" + item.comno;
                        }
                        else if (printflag == "6")
                        {
                            typeText = "[保密]" + item.comno;
                        }

                        // The text is written onto the API object itself, not onto a copy.
                        item.lineinfo1 = typeText;
                        item.lineinfo2 = "[规格]" + sizeText;
                    }
                    else
                    {
                        // Width-only size: a width of 80 gives "80mm", and the height is ignored.
                        string typeText = "";
                        string sizeText = "";
                        sizeText = item.width + "mm";
                        string printflag = item.printflag;
                        if (printflag == "1")
                        {
                            typeText = "[收银]" + item.divername;
                        }
                        else if (printflag == "2")
                        {
                            typeText = "收银:" + item.ip;
                        }
                        else if (printflag == "3")
                        {
                            typeText = "[餐厅]" + item.pono;
                        }
                        else if (printflag == "4")
                        {
                            typeText = "[吧台]" + item.divername;
                        }
                        else if (printflag == "5")
                        {
                            typeText = "[前台]" + item.comno;
                        }
                        else if (printflag == "6")
                        {
                            typeText = "[保密]" + item.comno;
                        }

                        item.lineinfo1 = typeText;
                        item.lineinfo2 = "[规格]" + sizeText;
                    }
                    // Regular printers are appended before any label printer, which fixes the
                    // combined list's order.
                    BindPrinterList.Add(item);
                }
            }
            // Label printers get the same formatting rules and are appended after all regular
            // printers.
            if (LabelPrinterList != null && LabelPrinterList.Count() > 0)
            {
                int labelType;
                foreach (Printer_SignDto item2 in LabelPrinterList)
                {
                    num++;
                    new Printer_SignDto().name = item2.name;
                    if (item2.labeltype == 1)
                    {
                        labelType = 1;
                    }
                    else
                    {
                        labelType = 0;
                    }
                    if (labelType == 0)
                    {
                        string typeText = "";
                        string sizeText = item2.width + "*" + item2.height + "mm";
                        string printflag = item2.printflag;
                        if (printflag == "1")
                        {
                            typeText = "[收银]" + item2.divername;
                        }
                        else if (printflag == "2")
                        {
                            typeText = "收银:" + item2.ip;
                        }
                        else if (printflag == "3")
                        {
                            typeText = "[餐厅]" + item2.pono;
                        }
                        else if (printflag == "4")
                        {
                            typeText = "[吧台]" + item2.divername;
                        }
                        else if (printflag == "5")
                        {
                            typeText = "[前台]" + item2.comno;
                        }
                        else if (printflag == "6")
                        {
                            typeText = "[保密]" + item2.comno;
                        }

                        item2.lineinfo1 = typeText;
                        item2.lineinfo2 = "[规格]" + sizeText;
                    }
                    else
                    {
                        string typeText = "";
                        string sizeText = "";
                        sizeText = item2.width + "mm";
                        string printflag = item2.printflag;
                        if (printflag == "1")
                        {
                            typeText = "[收银]" + item2.divername;
                        }
                        else if (printflag == "2")
                        {
                            typeText = "收银:" + item2.ip;
                        }
                        else if (printflag == "3")
                        {
                            typeText = "[餐厅]" + item2.pono;
                        }
                        else if (printflag == "4")
                        {
                            typeText = "[吧台]" + item2.divername;
                        }
                        else if (printflag == "5")
                        {
                            typeText = "[前台]" + item2.comno;
                        }
                        else if (printflag == "6")
                        {
                            typeText = "[保密]" + item2.comno;
                        }
                        item2.lineinfo1 = typeText;
                        item2.lineinfo2 = "[规格]" + sizeText;
                    }
                    BindPrinterList.Add(item2);
                }
            }
        }

        /// <summary>
        /// Opens the print management page after the menu permission check, then closes this
        /// screen; nothing happens if the check fails.
        /// </summary>
        private void PrintSet(object a)
        {
            if (!UserAuthManageHelper.CheckMenuAuth("打印管理", Program.MainViewModel.OwnerWindow))
            {
                return;
            }
            // The shared flag is set before the page is created, so the page sees it already true.
            CommBusiness.bautolocalprint = true;
            View.PrintManage.PrintManageView printManageView = new View.PrintManage.PrintManageView();
            Program.MainViewModel.ShowPage(printManageView);
            BaseClose();
        }

        /// <summary>
        /// Opens the printer edit dialog in modify mode for the clicked row's printer and reloads
        /// the lists when the dialog is not cancelled.
        /// </summary>
        private void SelectPrint(object a)
        {
            // The chosen printer opens in the printer dialog, as the print screen's printer row does.
            Printer_SignDto printer = a as Printer_SignDto;
            // Non-printer parameters and failed permission checks return without changing
            // CurrPrinter.
            if (printer == null || !UserAuthManageHelper.CheckMenuAuth("打印管理", Program.MainViewModel.OwnerWindow))
            {
                return;
            }
            CurrPrinter = printer;
            // labeltype 2 passes 2 to the dialog and every other labeltype passes 1; ShowDialog
            // returns bool?, so both true and null count as confirmed here.
            if (new View.PrintManage.PrinterSetNewView(EnumOperateStatus.Modi, CurrPrinter, printer.labeltype == 2 ? 2 : 1).ShowDialog(OwnerWindow) != false)
            {
                // Reloading replaces every collection, so bindings pick up the edited printer's
                // new values and display text.
                LoadPrinterList();
            }
        }

        /// <summary>
        /// Reloads both lists and reports through a message box whether both API calls succeeded.
        /// </summary>
        private void PrinterReConnect(object a)
        {
            LoadPrinterList();
            if (!_printerListLoaded)
            {
                CMessageBox.ShowOK("打印机刷新失败！", "", 3);
                return;
            }
            CMessageBox.ShowOK("打印机刷新成功！", "", 3);
        }
    }
    /// <summary>
    /// Countdown before locking: Locktime shows the seconds left and is decremented once per second
    /// until it closes.
    /// </summary>
    public class LockScreenKeepTimeViewModel : BaseViewModel
    {
        private int _Locktime;

        /// <summary>
        /// Started in the constructor and stopped before either close action runs, so no later tick
        /// can close the window a second time.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer dt;

        public int Locktime { get { return _Locktime; } set { _Locktime = value; RaisePropertyChanged("Locktime"); } }

        public ICommand OkCommand { get { return new RelayCommand(Ok); } }

        /// <summary>
        /// For example locktime 3 ticks to 2, 1, then 0 and closes about three seconds after
        /// construction.
        /// </summary>
        public LockScreenKeepTimeViewModel(int locktime)
        {
            dt = new System.Windows.Threading.DispatcherTimer();
            dt.Tick += new EventHandler(Timer_Tick);
            dt.Interval = new TimeSpan(0, 0, 1);
            dt.Start();
            Locktime = locktime;
        }

        /// <summary>
        /// A starting value of 0 or below closes on the first tick, one second in, because the
        /// check is &lt;= 0 after decrementing.
        /// </summary>
        private void Timer_Tick(object a, EventArgs c)
        {
            Locktime--;
            if (Locktime <= 0)
            {
                dt.Stop();
                _closeAction();
            }
        }

        /// <summary>
        /// Confirmation stops the countdown first, then closes through the OK action instead of the
        /// timeout action.
        /// </summary>
        private void Ok()
        {
            dt.Stop();
            _OkcloseAction();
        }
    }
    /// <summary>
    /// Lock screen: unlocks by comparing typed input with the current user's stored password, or
    /// restarts the program to switch users.
    /// </summary>
    public class LockScreenViewModel : BaseViewModel
    {
              #region 变量
        private Models.DBModels.sys_user _UserInfo;
        private string _Password;

        private System.Windows.Media.Imaging.BitmapImage _LoginLeftImgUrl;
        /// <summary>
        /// Replaced by the 1024-width value in the constructor only when the primary screen is
        /// exactly 1024 pixels wide.
        /// </summary>
        private string _LeftImgWeight = "LEFT_IMG_WEIGHT_DEFAULT";
        private int _LoginWindowWeight;
        #endregion
        /// <summary>
        /// 用户信息
        /// </summary>
        public Models.DBModels.sys_user UserInfo { get => _UserInfo; set => _UserInfo = value; }

        /// <summary>
        /// 用户登录密码
        /// </summary>
        public string Password
        {
            get => _Password;
            set
            {
                _Password = value;
                RaisePropertyChanged(() => Password);
            }
        }

        /// <summary>
        /// 图片信息
        /// </summary>
        public System.Windows.Media.Imaging.BitmapImage LoginLeftImgUrl { get => _LoginLeftImgUrl; set { _LoginLeftImgUrl = value; RaisePropertyChanged("LoginLeftImgUrl"); } }

        public string LeftImgWeight { get => _LeftImgWeight; set { _LeftImgWeight = value; RaisePropertyChanged("LeftImgWeight"); } }
        public int LoginWindowWeight { get => _LoginWindowWeight; set { _LoginWindowWeight = value; RaisePropertyChanged("LoginWindowWeight"); } }

        /// <summary>
        /// 登录  密码
        /// </summary>
        public ICommand LoginCommand { get { return new RelayCommand(Login); } }

        /// <summary>
        /// 数字键盘按钮点击事件
        /// </summary>
        public ICommand ButtonBaseClickCommand { get { return new RelayCommand<object>(ButtonBaseClick); } }

        public ICommand SwitchUserCommand { get { return new RelayCommand(SwitchUser); } }
        /// <summary>
        /// Delegate assigned from outside and invoked without a null check after keypad edits, so
        /// it must be set before keypad buttons are used.
        /// </summary>
        public LoginViewModel.TxtFocus pwdFocus;

        public LockScreenViewModel()
        {

            // The user comes from the shared system parameters captured at login, so the unlock
            // check uses that user's pwd.
            UserInfo = ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.SysUserModel;

            #region 获取登录窗口的的图片
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string leftImagePath = string.Empty;
            // Only an exact width of 1024 selects the alternate folder, file and weight; every
            // other width uses the defaults.
            if (Screen.PrimaryScreen.Bounds.Width == 1024)
            {
                LeftImgWeight = "LEFT_IMG_WEIGHT_1024";
                // The folder name is appended to the base directory by plain concatenation, which
                // relies on BaseDirectory ending in a separator.
                leftImagePath = System.IO.Path.Combine(baseDirectory + "IMAGE_FOLDER_1024", "LOGIN_LEFT_IMAGE_1024");
            }
            else
            {
                leftImagePath = System.IO.Path.Combine(baseDirectory + "IMAGE_FOLDER", "LOGIN_LEFT_IMAGE");
            }
            // A missing image file leaves LoginLeftImgUrl null rather than throwing.
            if (File.Exists(leftImagePath))
            {
                LoginLeftImgUrl = new System.Windows.Media.Imaging.BitmapImage(new Uri(leftImagePath, UriKind.Absolute));
            }
            #endregion
            // Set to the primary screen's pixel width for every screen size.
            LoginWindowWeight = Screen.PrimaryScreen.Bounds.Width;
        }

        /// <summary>
        /// Plain string equality against the stored pwd; a match closes through the OK action,
        /// otherwise a message box shows and the screen stays open.
        /// </summary>
        private void Login()
        {
            if (UserInfo.pwd == Password)
            {
                _OkcloseAction();
            }
            else
            {
                CMessageBox.Show("PASSWORD_ERROR_MESSAGE", 3, "");
            }
        }

        /// <summary>
        /// Keypad handler: the button's Name selects backspace or clear, and any other button
        /// appends its Content text to Password.
        /// </summary>
        private void ButtonBaseClick(object a)
        {
            System.Windows.Controls.Button button = a as System.Windows.Controls.Button;
            if (button != null)
            {
                if (button.Name == "BUTTON_BACKSPACE_NAME")
                {
                    // Backspace drops the last character, so "123" becomes "12"; a one-character,
                    // empty or null password becomes empty.
                    if (Password != null && Password.Length > 1)
                    {
                        Password = Password.Substring(0, Password.Length - 1);
                    }
                    else
                    {
                        Password = string.Empty;
                    }
                    pwdFocus();
                }
                else if (button.Name == "BUTTON_CLEAR_NAME")
                {
                    Password = string.Empty;
                    pwdFocus();
                }
                else
                {
                    // A null Password concatenates as empty, so the first key yields just that
                    // key's text.
                    Password += button.Content.ToString();
                    // Focus is restored after every key except one whose text contains a dot.
                    if (!button.Content.ToString().Contains('.'))
                    {
                        pwdFocus();
                    }
                }
            }
        }

        /// <summary>
        /// Switching users restarts the program rather than unlocking this session.
        /// </summary>
        private void SwitchUser()
        {
            Program.ReStart();
        }
    }
}
