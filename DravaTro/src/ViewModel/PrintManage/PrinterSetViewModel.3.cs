/*
 * View model behind a printer settings dialog. It holds one printer record, loads that printer's
 * print-sign entries from the web print API and turns each entry's copy counts into two display
 * lines. It also opens child dialogs to edit the printer or its signs, switches the printer's stop
 * flag, sends a short test ticket and deletes the printer. CurrPrinter is the state every command
 * reads and writes, so the constructor always leaves it non-null before any command runs. The
 * stop, start and delete commands write to the server, then close the dialog whatever the outcome;
 * the test command leaves it open.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models;
using Models.DtoModels;
using Models.PrintModels;
using Models.ProtoModels;
using StyleCommon.CommControls.CMessageBox;
using Ver3Print.ViewPrinter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DravaTro.View.PrintManage;

namespace DravaTro.ViewModel.PrintManage
{
    /// <summary>
    /// RaisePropertyChanged, OwnerWindow, BaseClose and BaseOKClose are used here but not declared
    /// in this class, so they are inherited from BaseViewModel.
    /// </summary>
    public class PrinterSetViewModel : BaseViewModel
    {
        /// <summary>
        /// 当前打印机参数
        /// </summary>
        private Printer_SignDto _currPrinter;
        /// <summary>
        /// 当前打印机参数
        /// </summary>
        public Printer_SignDto CurrPrinter
        {
            get { return _currPrinter; }
            set
            {
                // There is no equality check, so every assignment raises PropertyChanged for
                // CurrPrinter, even one that assigns the same reference again.
                _currPrinter = value;
                RaisePropertyChanged(() => CurrPrinter);
            }
        }


        /// <summary>
        /// 打印标签列表
        /// </summary>
        private ObservableCollection<Print_SignDto> _printsignlist;
        /// <summary>
        /// 打印标签列表
        /// </summary>
        public ObservableCollection<Print_SignDto> PrintSignList
        {
            get { return _printsignlist; }
            set
            {
                // GetBindPrintSignList replaces this collection on every call: first with an empty
                // one, then with the API result if there is one.
                _printsignlist = value;
                RaisePropertyChanged(() => PrintSignList);
            }
        }

        /// <summary>
        /// 绑定打印标签列表
        /// </summary>
        private ObservableCollection<Print_SignDto> _bindprintsignlist;
        /// <summary>
        /// 绑定打印标签列表
        /// </summary>
        public ObservableCollection<Print_SignDto> BindPrintSignList
        {
            get { return _bindprintsignlist; }
            set
            {
                // The constructor assigns this once; after that GetBindPrintSignList only clears
                // and refills it, so the bound view keeps the same collection instance.
                _bindprintsignlist = value;
                RaisePropertyChanged(() => BindPrintSignList);
            }
        }



        /// <summary>
        /// 修改档口按钮是否可见
        /// </summary>
        private Visibility _modivisibility = Visibility.Collapsed;
        /// <summary>
        /// 修改档口按钮是否可见
        /// </summary>
        public Visibility ModiVisibility
        {
            get { return _modivisibility; }
            set
            {
                // Starts Collapsed; only the constructor changes it, to Visible, when it is opened
                // for MODIFY.
                _modivisibility = value;
                RaisePropertyChanged(() => ModiVisibility);
            }
        }

        /// <summary>
        /// 启用停用按钮的文字
        /// </summary>
        private string _startandstoptext = "停用打印机";
        /// <summary>
        /// 启用停用按钮的文字
        /// </summary>
        public string StartAndStopText
        {
            get { return _startandstoptext; }
            set
            {
                // Switches between "停用打印机" and "启用打印机"; it should match CurrPrinter.stopflag,
                // where "1" means enabled.
                _startandstoptext = value;
                RaisePropertyChanged(() => StartAndStopText);
            }
        }

        /// <summary>
        /// 档口接口
        /// </summary>
        IProductBusiness productbusiness = new ProductBusiness();
        /// <summary>
        /// APIWeb打印
        /// </summary>
        IApiPrintBusiness apiprintbusiness = new ApiPrintBusiness();

        /// <summary>
        /// 打印接口
        /// </summary>
        private IPrnModelBusiness _ipprnmodelbusiness = new PrnModelBusiness();


        /// <summary>
        /// operstatu chooses between add and modify behaviour; tmpPrinter may be null, for example
        /// when adding.
        /// </summary>
        public PrinterSetViewModel(EnumOperateStatus operstatu, Printer_SignDto tmpPrinter)
        {
            if (tmpPrinter != null)
            {
                CurrPrinter = tmpPrinter;
            }
            // _currPrinter starts null, so without a tmpPrinter this creates an empty DTO; the
            // commands depend on CurrPrinter being non-null, since EditPrinterCommand reads
            // CurrPrinter.code directly.
            if (CurrPrinter == null)
            {
                CurrPrinter = new Printer_SignDto();
            }
            // A blank dishids leaves kitchenids as it is. Because CurrPrinter is the caller's
            // object, the caller sees this copy too.
            if(!string.IsNullOrWhiteSpace(CurrPrinter.dishids))
            {
                CurrPrinter.kitchenids = CurrPrinter.dishids;
            }


            // This must exist before GetBindPrintSignList runs, because that method calls Clear on
            // it instead of replacing it.
            BindPrintSignList = new ObservableCollection<Print_SignDto>();
            if (operstatu == EnumOperateStatus.MODIFY)
            {
                ModiVisibility = Visibility.Visible;
                // Passes the caller's object, which is the same reference as CurrPrinter whenever
                // tmpPrinter is non-null.
                GetBindPrintSignList(tmpPrinter);
            }
            // Only the exact value "1" counts as enabled and shows the stop caption; "0", null,
            // empty or any other value shows the enable caption.
            if (CurrPrinter.stopflag == "1")
            {
                StartAndStopText = "停用打印机";
            }
            else
            {
                StartAndStopText = "启用打印机";
            }
        }

        /// <summary>
        /// 获取打印标签列表
        /// </summary>
        private void GetBindPrintSignList(Printer_SignDto tmpParam)
        {
            // Loads the printer's sign entries through the print API, then rebuilds
            // BindPrintSignList with two summary lines filled in on each entry.
            kitchengetListDto tmpgetparam = new kitchengetListDto();
            //打印标签列表
            PrintSignList = new ObservableCollection<Print_SignDto>();

            BusinessResult tmpresult = apiprintbusiness.PrintGetDetail(tmpParam, false);
            if (tmpresult.Success == true)
            {
                if (tmpresult.Data != null)
                {
                    // A successful result is expected to carry an
                    // ObservableCollection<Print_SignDto>; any other type makes this cast throw
                    // InvalidCastException. If the call fails or Data is null, PrintSignList stays
                    // empty, so BindPrintSignList ends up empty.
                    PrintSignList = (ObservableCollection<Print_SignDto>)tmpresult.Data;
                }
            }

            // The list is cleared before refilling so that repeated calls, such as after
            // EditPrintSignCommand, do not duplicate entries.
            BindPrintSignList.Clear();
            if (PrintSignList != null && PrintSignList.Count() > 0)
            {
                // Every entry is added. Entries whose opertype is not "1", "2" or "3" keep
                // whatever lineinfo values they arrived with.
                foreach (var tmpsign in PrintSignList)
                {
                    //打印单及底单
                    if (tmpsign.opertype == "1")
                    {
                        // tmppintinfo2 ends up in lineinfo1 and tmppintinfo1 in lineinfo2. Each
                        // count is added only when it is non-blank and parses to more than zero;
                        // text that is not numeric makes Convert.ToInt32 throw FormatException out
                        // of this method.
                        string tmppintinfo1 = "";
                        string tmppintinfo2 = "";
                        if (!string.IsNullOrWhiteSpace(tmpsign.yjorder) && Convert.ToInt32(tmpsign.yjorder) > 0)
                        {
                            // Example: yjorder "2", jzorder "0" and kdorder "1" give lineinfo1
                            // "点菜单：2联  快单：1联  ", because the zero count is skipped and each added
                            // part ends with two spaces.
                            tmppintinfo2 = tmppintinfo2 + "点菜单：" + Convert.ToInt32(tmpsign.yjorder).ToString() + "联  ";
                        }
                        if (!string.IsNullOrWhiteSpace(tmpsign.jzorder) && Convert.ToInt32(tmpsign.jzorder) > 0)
                        {
                            tmppintinfo2 = tmppintinfo2 + "加账：" + Convert.ToInt32(tmpsign.jzorder).ToString() + "联  ";
                        }
                        if (!string.IsNullOrWhiteSpace(tmpsign.kdorder) && Convert.ToInt32(tmpsign.kdorder) > 0)
                        {
                            tmppintinfo2 = tmppintinfo2 + "快单：" + Convert.ToInt32(tmpsign.kdorder).ToString() + "联  ";
                        }
                        if (!string.IsNullOrWhiteSpace(tmpsign.ydaorder) && Convert.ToInt32(tmpsign.ydaorder) > 0)
                        {
                            // The 预打单 and 冲账单 parts have no trailing spaces, so if both are set
                            // the text runs together as "预打单：1联冲账单：1联".
                            tmppintinfo2 = tmppintinfo2 + "预打单：" + Convert.ToInt32(tmpsign.ydaorder).ToString() + "联";
                        }
                        if (!string.IsNullOrWhiteSpace(tmpsign.czorder) && Convert.ToInt32(tmpsign.czorder) > 0)
                        {
                            tmppintinfo2 = tmppintinfo2 + "冲账单：" + Convert.ToInt32(tmpsign.czorder).ToString() + "联";
                        }
                        // The order-taking tickets go on the first line; the checkout, monthly,
                        // shift and deposit tickets are collected next and go on the second line.
                        tmpsign.lineinfo1 =  tmppintinfo2;

                        if (!string.IsNullOrWhiteSpace(tmpsign.jborder) && Convert.ToInt32(tmpsign.jborder) > 0)
                        {
                            tmppintinfo1 = tmppintinfo1 + "结账单：" + Convert.ToInt32(tmpsign.jborder).ToString() + "联  ";
                        }
                        if (!string.IsNullOrWhiteSpace(tmpsign.ydorder) && Convert.ToInt32(tmpsign.ydorder) > 0)
                        {
                            tmppintinfo1 = tmppintinfo1 + "月结单：" + Convert.ToInt32(tmpsign.ydorder).ToString() + "联  ";
                        }
                        if (!string.IsNullOrWhiteSpace(tmpsign.jcorder) && Convert.ToInt32(tmpsign.jcorder) > 0)
                        {
                            tmppintinfo1 = tmppintinfo1 + "交班单：" + Convert.ToInt32(tmpsign.jcorder).ToString() + "联  ";
                        }
                        if (!string.IsNullOrWhiteSpace(tmpsign.yajorder) && Convert.ToInt32(tmpsign.yajorder) > 0)
                        {
                            tmppintinfo1 = tmppintinfo1 + "押金单：" + Convert.ToInt32(tmpsign.yajorder).ToString() + "联";
                        }
                        tmpsign.lineinfo2 = tmppintinfo1;
                        
                    }


                    //厨打
                    if (tmpsign.opertype == "2")
                    {
                        // For kitchen entries, lineinfo1 is the area name prefixed with "【"; if
                        // areaname is null the result is just "【".
                        string tmppintinfo1 = "【" + tmpsign.areaname;
                        tmpsign.lineinfo1 =  tmppintinfo1; 

                        string tmppintinfo2 = "";
                        // Example: cporder "1" and ccorder "2" give lineinfo2 "餐牌：1联  传菜：2联  ".
                        if (!string.IsNullOrWhiteSpace(tmpsign.cporder) && Convert.ToInt32(tmpsign.cporder) > 0)
                        {
                            tmppintinfo2 = tmppintinfo2 + "餐牌：" + System.Convert.ToInt32(tmpsign.cporder).ToString() + "联  ";
                        }
                        if (!string.IsNullOrWhiteSpace(tmpsign.tcorder) && Convert.ToInt32(tmpsign.tcorder) > 0)
                        {
                            tmppintinfo2 = tmppintinfo2 + "底菜：" + System.Convert.ToInt32(tmpsign.tcorder).ToString() + "联  ";
                        }
                        if (!string.IsNullOrWhiteSpace(tmpsign.ccorder) && Convert.ToInt32(tmpsign.ccorder) > 0)
                        {
                            tmppintinfo2 = tmppintinfo2 + "传菜：" + System.Convert.ToInt32(tmpsign.ccorder).ToString() + "联  ";
                        }
                        if (!string.IsNullOrWhiteSpace(tmpsign.qcorder) && Convert.ToInt32(tmpsign.qcorder) > 0)
                        {
                            tmppintinfo2 = tmppintinfo2 + "起菜：" + System.Convert.ToInt32(tmpsign.qcorder).ToString() + "联  ";
                        }
                        if (!string.IsNullOrWhiteSpace(tmpsign.gqorder) && Convert.ToInt32(tmpsign.gqorder) > 0)
                        {
                            tmppintinfo2 = tmppintinfo2 + "划单：" + System.Convert.ToInt32(tmpsign.gqorder).ToString() + "联";
                        }

                        tmpsign.lineinfo2 =  tmppintinfo2;
                    }

                    //标签
                    if (tmpsign.opertype == "3")
                    {
                        // Label entries only set lineinfo2, using btorder alone; lineinfo1 is left
                        // untouched.
                        string tmppintinfo1 = "";

                        if (!string.IsNullOrWhiteSpace(tmpsign.btorder) && Convert.ToInt32(tmpsign.btorder) > 0)
                        {
                            tmppintinfo1 = tmppintinfo1 + "出单：" + System.Convert.ToInt32(tmpsign.btorder).ToString() + "联";
                        }
                        tmpsign.lineinfo2 =  tmppintinfo1; 

                    }

                    BindPrintSignList.Add(tmpsign);
                }
            }


        }

        /// <summary>
        /// 赋打印参数
        /// </summary>
        private void SetPrinterLineInfo(Printer_SignDto tmpParam)
        {
            //打印2个参数行

            //公共参数
            string tmpinfoone = "";

            // lineinfo1 becomes the name plus a paper size looked up from the width code. For
            // example, name "Bar" with width "2" gives "Bar(76mm)"; any other width code gives the
            // bare name.
            tmpinfoone = tmpParam.name;

            string tmpWord = tmpParam.width;
            switch (tmpWord)
            {

                case "1":
                    tmpinfoone = tmpinfoone + "(58mm)";
                    break;
                case "2":
                    tmpinfoone = tmpinfoone + "(76mm)";
                    break;
                case "3":
                    tmpinfoone = tmpinfoone + "(80mm)";
                    break;
                default:
                    break;
            }

            tmpParam.lineinfo1 = tmpinfoone;

            
            // chkno is appended as it stands, with no mapping; a null chkno leaves just "启用状态：".
            tmpParam.lineinfo2 = "启用状态：" + tmpParam.chkno;
        }

        /// <summary>
        /// ICommand
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // Each read of the property builds a new RelayCommand, and none of these commands
                // supplies a CanExecute.
                return new RelayCommand(() =>
                {
                    BaseClose();
                });
            }
        }

        /// <summary>
        /// ICommand
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // BaseOKClose is the only close path here that differs from BaseClose; every
                    // other command uses BaseClose.
                    BaseOKClose();
                });
            }
        }


        /// <summary>
        /// 新增修改打印机
        /// </summary>
        public ICommand EditPrinterCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // A blank code is treated as a printer not yet saved, so the editor opens in
                    // ADD mode with no record; otherwise it edits the current record.
                    if (string.IsNullOrWhiteSpace(CurrPrinter.code))
                    {
                        //新增
                        PrinterEditView tmpview = new PrinterEditView(EnumOperateStatus.ADD, null);
                        // Only an explicit false return aborts; any other result goes on to read
                        // the editor's view model.
                        if (tmpview.ShowDialog(OwnerWindow) == false)
                        {
                            return;
                        }
                        // The view's DataContext is expected to be a PrinterEditViewModel.
                        // CurrPrinter is replaced by whatever instance that editor holds, and its
                        // display lines are then rebuilt.
                        PrinterEditViewModel tmpvm = (PrinterEditViewModel)tmpview.DataContext;
                        CurrPrinter = tmpvm.CurrPrinter;
                        SetPrinterLineInfo(CurrPrinter);
                    }
                    else
                    {
                        if (CurrPrinter != null)
                        {
                            //修改
                            PrinterEditView tmpview = new PrinterEditView(EnumOperateStatus.MODIFY, CurrPrinter);
                            if (tmpview.ShowDialog(OwnerWindow) == false)
                            {
                                return;
                            }
                            PrinterEditViewModel tmpvm = (PrinterEditViewModel)tmpview.DataContext;
                            CurrPrinter = tmpvm.CurrPrinter;
                            SetPrinterLineInfo(CurrPrinter);
                        }
                        else
                        {
                            CMessageBox.Show("请选择打印机!");
                        }
                    }
                });
            }
        }


        /// <summary>
        /// 新增修改打印标签
        /// </summary>
        public ICommand EditPrintSignCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Both branches pass the current printer into the sign editor; only the mode
                    // differs, chosen by whether the printer has a code.
                    if (string.IsNullOrWhiteSpace(CurrPrinter.code))
                    {
                        //新增
                        PrintSignView tmpview = new PrintSignView(EnumOperateStatus.ADD, CurrPrinter);
                        if (tmpview.ShowDialog(OwnerWindow) == false)
                        {
                            return;
                        }
                        PrintSignViewModel tmpvm = (PrintSignViewModel)tmpview.DataContext;
                        
                        // The sign list is reloaded from the printer object the editor returns,
                        // not from CurrPrinter, so the editor decides which printer's signs are
                        // shown.
                        GetBindPrintSignList(tmpvm.CurrPrinter);
                    }
                    else
                    {

                        //修改
                        PrintSignView tmpview = new PrintSignView(EnumOperateStatus.MODIFY, CurrPrinter);
                        if (tmpview.ShowDialog(OwnerWindow) == false)
                        {
                            return;
                        }
                        PrintSignViewModel tmpvm = (PrintSignViewModel)tmpview.DataContext;
                        
                        GetBindPrintSignList(tmpvm.CurrPrinter);


                    }
                });
            }
        }

        /// <summary>
        /// 停用打印机
        /// </summary>
        public ICommand StopPrinterCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    if (CurrPrinter != null)
                    {
                        // The old flag is kept so that a failed server update can restore the
                        // in-memory record to what the server still holds.
                        string oldflag = CurrPrinter.stopflag;
                        // "0" is the stopped state, the same value StartPrinterCommand writes when
                        // it stops a printer.
                        CurrPrinter.stopflag = "0";
                        BusinessResult tmpresult = apiprintbusiness.ModiprintSet(CurrPrinter, true, false);
                        if(tmpresult.Success == true)
                        {
                            CMessageBox.ShowOK("修改成功!");
                        }
                        else
                        {
                            CMessageBox.Show("修改失败!"+tmpresult.Message);
                            CurrPrinter.stopflag = oldflag;
                        }

                    }
                    else
                    {
                        CMessageBox.Show("请选择打印机!");
                    }
                    // The dialog closes whether the update succeeded, failed or had no printer to
                    // work on.
                    BaseClose();
                });
            }
        }

        /// <summary>
        /// 启用打印机
        /// </summary>
        public ICommand StartPrinterCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    if (CurrPrinter != null)
                    {
                        string oldflag = CurrPrinter.stopflag;
                        // Toggles the flag: "0", null or empty becomes "1" (enable); any other
                        // value, such as "1", becomes "0" (stop). Example: stopflag "1" takes the
                        // else branch, sends "0", and on success the caption becomes "启用打印机".
                        if (CurrPrinter.stopflag == "0" || string.IsNullOrEmpty(CurrPrinter.stopflag))
                        {
                            CurrPrinter.stopflag = "1";
                            BusinessResult tmpresult = apiprintbusiness.ModiprintSet(CurrPrinter, true, false);
                            if (tmpresult.Success == true)
                            {
                                CMessageBox.ShowOK("启用成功!");
                                StartAndStopText = "停用打印机";
                            }
                            else
                            {
                                CMessageBox.Show("启用失败!" + tmpresult.Message);
                                // On failure both the flag and the caption are put back, so the
                                // view still shows the state before the click.
                                CurrPrinter.stopflag = oldflag;
                                StartAndStopText = "启用打印机";
                            }
                        }
                        else
                        {
                            CurrPrinter.stopflag = "0";
                            BusinessResult tmpresult = apiprintbusiness.ModiprintSet(CurrPrinter, true, false);
                            if (tmpresult.Success == true)
                            {
                                CMessageBox.ShowOK("停止成功!");
                                StartAndStopText = "启用打印机";
                            }
                            else
                            {
                                CMessageBox.Show("停止失败!" + tmpresult.Message);
                                CurrPrinter.stopflag = oldflag;
                                StartAndStopText = "停用打印机";
                            }
                        }

                    }
                    else
                    {
                        CMessageBox.Show("请选择打印机!");
                    }
                    // Closes the dialog in every case, as StopPrinterCommand does, so the caption
                    // set above is seen only until the dialog closes.
                    BaseClose();
                });
            }
        }

        /// <summary>
        /// 打印机测试
        /// </summary>
        public ICommand PrinterTestCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Any exception from the conversions below or from the print call is caught
                    // and shown as "打印失败!" plus the message, and the dialog stays open.
                    try
                    {
                        if (CurrPrinter != null)
                        {
                            //打印机参数
                            PrinterParam tmpParam = new PrinterParam();

                            //设置打印机参数
                            #region 设置打印机参数

                            //打印端口类型
                            switch (Convert.ToInt32(CurrPrinter.printflag))
                            {
                                case 1:
                                    tmpParam.PrnPortType = "1";   //USB端口
                                    tmpParam.PrnDrvByUSB = "1";
                                    break;
                                case 2:
                                    tmpParam.PrnPortType = "2";   //并口
                                    tmpParam.PrnDrvByUSB = "0";
                                    break;
                                case 3:
                                    tmpParam.PrnPortType = "3";   //串口
                                    tmpParam.PrnPort = CurrPrinter.comno;
                                    break;
                                case 6:
                                    tmpParam.PrnPortType = "6";   //网口
                                    tmpParam.PrnPort = "7";
                                    break;
                                case 7:
                                    tmpParam.PrnPortType = "7";   //打印到网络端口
                                    tmpParam.PrnIPAddress = CurrPrinter.ip;
                                    tmpParam.PrnPort = "1";
                                    break;
                                default:

                                    break;
                            }

                            //打印机名称
                            tmpParam.PrnName = CurrPrinter.divername;

                            //打印机宽度
                            switch (CurrPrinter.width)
                            {
                                case "1":
                                    tmpParam.PrnWordWidth = "30";
                                    break;
                                case "2":
                                    tmpParam.PrnWordWidth = "42";
                                    break;
                                case "3":
                                    tmpParam.PrnWordWidth = "48";
                                    break;
                                default:
                                    tmpParam.PrnWordWidth = "40";
                                    break;
                            }

                            //打印机波特率
                            tmpParam.PrnBaud = CurrPrinter.baudname;
                            #endregion


                            //打印联数
                            PrnSendModel tmpsendmodel = new PrnSendModel();
                            // The test ticket is printed once.
                            tmpsendmodel.PrnTicketNums = 1;

                            //发送参数
                            List<PrnTicketInfo> tmpPrnTicketList = new List<PrnTicketInfo>();
                            PrnTicketInfo tmp_printTicketInfo;

                            tmp_printTicketInfo = new PrnTicketInfo();
                            // Each PrnTicketInfo is one printed line; its font number and style
                            // flags go unchanged to the print module.
                            tmp_printTicketInfo.sPrnLineStr = "************测试打印机************";
                            tmp_printTicketInfo.iUnderLine = 0;
                            tmp_printTicketInfo.iPrnFontNo = 0x10;
                            tmp_printTicketInfo.iSolid = 1;
                            tmp_printTicketInfo.iHeigtTimes = 0;
                            tmpPrnTicketList.Add(tmp_printTicketInfo);

                            tmp_printTicketInfo = new PrnTicketInfo();
                            // The extension call is given the per-line character count chosen
                            // above, parsed back from PrnWordWidth, so this line follows the
                            // printer's width code.
                            tmp_printTicketInfo.sPrnLineStr = "SubStringByCharLeft".SubStringByCharLeft(Convert.ToInt32(tmpParam.PrnWordWidth), "");
                            tmp_printTicketInfo.iUnderLine = 0;
                            tmp_printTicketInfo.iPrnFontNo = 0x08;
                            tmp_printTicketInfo.iSolid = 0;
                            tmp_printTicketInfo.iHeigtTimes = 0;
                            tmpPrnTicketList.Add(tmp_printTicketInfo);

                            tmp_printTicketInfo = new PrnTicketInfo();
                            tmp_printTicketInfo.sPrnLineStr = "打印机名称：" + CurrPrinter.name;
                            tmp_printTicketInfo.iUnderLine = 0;
                            tmp_printTicketInfo.iPrnFontNo = 0x0A;
                            tmp_printTicketInfo.iSolid = 1;
                            tmp_printTicketInfo.iHeigtTimes = 0;
                            tmpPrnTicketList.Add(tmp_printTicketInfo);

                            tmp_printTicketInfo = new PrnTicketInfo();
                            tmp_printTicketInfo.sPrnLineStr = "打印时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                            tmp_printTicketInfo.iUnderLine = 0;
                            tmp_printTicketInfo.iPrnFontNo = 0x0A;
                            tmp_printTicketInfo.iSolid = 1;
                            tmp_printTicketInfo.iHeigtTimes = 0;
                            tmpPrnTicketList.Add(tmp_printTicketInfo);

                            // The IP line is added only when ip is non-empty and not "0", so USB,
                            // parallel and serial printers with no address get a four-line ticket.
                            if (!string.IsNullOrEmpty(CurrPrinter.ip) && CurrPrinter.ip != "0")
                            {
                                tmp_printTicketInfo = new PrnTicketInfo();
                                tmp_printTicketInfo.sPrnLineStr = "打印机IP：" + CurrPrinter.ip;
                                tmp_printTicketInfo.iUnderLine = 0;
                                tmp_printTicketInfo.iPrnFontNo = 0x0A;
                                tmp_printTicketInfo.iSolid = 1;
                                tmp_printTicketInfo.iHeigtTimes = 0;
                                tmpPrnTicketList.Add(tmp_printTicketInfo);
                            }

                            if (tmpPrnTicketList != null)
                            {
                                // The test lines, the port and width settings and the copy count
                                // go together to the print module, which does the actual output.
                                _ipprnmodelbusiness.AllPrnContent(tmpPrnTicketList, tmpParam, tmpsendmodel);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        CMessageBox.Show("打印失败!" + ex.Message);
                    }
                });
            }
        }

        /// <summary>
        /// 删除打印机
        /// </summary>
        public ICommand DelPrinterCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    if (CurrPrinter != null)
                    {
                        // The delete request is sent straight away, with no confirmation prompt.
                        BusinessResult tmpresult = apiprintbusiness.DelprintSet(CurrPrinter, false);
                        if (tmpresult.Success == true)
                        {
                            CMessageBox.ShowOK("删除成功!");
                        }
                        else
                        {
                            CMessageBox.Show("删除失败!" + tmpresult.Message);
                        }
                    }
                    else
                    {
                        CMessageBox.Show("请选择打印机!");
                    }
                    // Closes the dialog after any outcome, as the stop and start commands do.
                    BaseClose();
                });
            }
        }



    }
}
