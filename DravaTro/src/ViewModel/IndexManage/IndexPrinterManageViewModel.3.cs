/*
 * Loads the printer list through the print business layer and builds a bound list whose entries
 * get a display line with name and paper width, plus a line showing chkno. Init runs from the
 * constructor and again from the reconnect command. The reconnect command reports success or
 * failure from the flag that Init stores.
 */
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.PrintModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace DravaTro.ViewModel.IndexManage
{
    /// <summary>
    /// 前台管理vm业务类
    /// </summary>
    public class IndexPrinterManageViewModel : BaseViewModel
    {
        #region 变量/属性/命令
        /// <summary>
        /// Created once per view model; every Init call, including each reconnect, goes through
        /// this instance.
        /// </summary>
        private IApiPrintBusiness apiPrintBusiness = new ApiPrintBusiness();

        /// <summary>
        /// Holds result.Success from the most recent PrintGetList call; PrinterReConnect reads it
        /// right after Init, so that call must come first.
        /// </summary>
        private bool _initSuccess;

        /// <summary>
        /// 打印机列表
        /// </summary>
        private ObservableCollection<Printer_SignDto> _printerList;
        /// <summary>
        /// Raw list from the API; Init replaces it as a whole, so bindings see a property change
        /// rather than item events.
        /// </summary>
        public ObservableCollection<Printer_SignDto> PrinterList
        {
            get { return _printerList; }
            set
            {
                _printerList = value;
                this.RaisePropertyChanged(() => PrinterList);
            }
        }

        /// <summary>
        /// 绑定打印机列表
        /// </summary>
        private ObservableCollection<Printer_SignDto> _bindPrinterList;
        /// <summary>
        /// Holds the same objects as PrinterList, with lineinfo1 and lineinfo2 filled in by Init.
        /// </summary>
        public ObservableCollection<Printer_SignDto> BindPrinterList
        {
            get { return _bindPrinterList; }
            set
            {
                _bindPrinterList = value;
                this.RaisePropertyChanged(() => BindPrinterList);
            }
        }

        /// <summary>
        /// 当前打印机
        /// </summary>
        private Printer_SignDto _currPrinter;
        public Printer_SignDto CurrPrinter
        {
            get { return _currPrinter; }
            set
            {
                _currPrinter = value;
                this.RaisePropertyChanged(() => CurrPrinter);
            }
        }

        /// <summary>
        /// 打印机重新连接Command
        /// </summary>
        public ICommand PrinterReConnectCommand
        {
            get
            {
                // A new RelayCommand is built on every get; nothing caches it.
                return new RelayCommand<object>(this.PrinterReConnect);
            }
        }

        /// <summary>
        /// 选择打印机IPCommand
        /// </summary>
        public ICommand SelectPrintCommand
        {
            get
            {
                return new RelayCommand<object>(this.SelectPrint);
            }
        }
        #endregion

        public IndexPrinterManageViewModel()
        {
            this.Init();
        }
        
        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // Both collections are reset before the request, so a failed call leaves empty lists
            // instead of the previous printers.
            BindPrinterList = new ObservableCollection<Printer_SignDto>();
            PrinterList = new ObservableCollection<Printer_SignDto>();
            var result = this.apiPrintBusiness.PrintGetList(false);
            _initSuccess = result.Success;
            if (result.Success && result.Data != null)
                PrinterList = (ObservableCollection<Printer_SignDto>)result.Data;

            var number = 1;
            if (PrinterList != null && PrinterList.Count() > 0)
            {
                foreach (Printer_SignDto p in PrinterList)
                {
                    number++;
                    Printer_SignDto printers = new Printer_SignDto();
                    printers.name = p.name;
                    // str1 starts as the printer name. For example, name "Bar" with width "80毫米"
                    // gives "Bar|80mm"; any width other than the three listed adds no suffix.
                    string str1 = "";
                    str1 += printers.name;
                    if (p.width == "58毫米")
                    {
                        str1 += "|58mm";
                    }
                    else if (p.width == "76毫米")
                    {
                        str1 += "|76mm";
                    }
                    else if (p.width == "80毫米")
                    {
                        str1 += "|80mm";
                    }
                    p.lineinfo1 = str1;
                    // Concatenation treats a null chkno as empty, so the line then holds only the
                    // prefix.
                    p.lineinfo2 = "默认：" + p.chkno;
                    // The source object itself is added, so the lineinfo values also show through
                    // PrinterList.
                    BindPrinterList.Add(p);
                }
            }
        }

        /// <summary>
        /// 选择打印机IP
        /// </summary>
        /// <param name="obj"></param>
        private void SelectPrint(object obj)
        {

        }

        /// <summary>
        /// 打印机重新连接
        /// </summary>
        /// <param name="obj"></param>
        private void PrinterReConnect(object obj)
        {
            // Init reloads both lists before the flag is read, so the message reflects this
            // attempt only.
            this.Init();
            if (_initSuccess)
                CMessageBox.ShowOK("操作成功", "", 3);
            else
                CMessageBox.ShowOK("操作失败", "", 3);
        }
    }
}
