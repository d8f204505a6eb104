/*
 * Loads two printer lists from the web API business layer, gives each entry two localized display
 * lines, and merges both lists into BindPrinterList for the view. The constructor runs this load
 * once, and the reconnect command runs it again. Each load builds fresh collections and raises
 * change notifications, so bound controls get whole new lists. The print-set command checks menu
 * permission, sets a shared business flag, shows the print management page and closes this view.
 */
using DravaTro.ViewModelHelper;
using DravaTro.ViewModelHelper.Service;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.PrintBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.ComModel;
using Models.DtoModels;
using Models.PrintModels;
using Models.ResultModels;
using Models.ResultModels.More;
using StyleCommon.CommControls.CMessageBox;
using StyleCommon.Interface;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace DravaTro.ViewModel.IndexManage
{
    public class IndexPrinterManageViewModel:BaseViewModel
    {
        private ObservableCollection<Printer_SignDto> printerList;
        private ObservableCollection<Printer_SignDto> labelPrinterList;
        /// <summary>
        /// Backs BindPrinterList, which holds the same item objects as PrinterList and
        /// LabelPrinterList once their lineinfo fields are filled, not copies of them.
        /// </summary>
        private ObservableCollection<Printer_SignDto> bindprinterList;
        private Printer_SignDto currPrinter;

        /// <summary>
        /// Business object used for both list requests; each view model creates its own.
        /// </summary>
        ComBusinessLayer.IWebApiBusiness.IApiPrintBusiness printBusiness = new ComBusinessLayer.WebApiBusiness.ApiPrintBusiness();
        public ObservableCollection<Printer_SignDto> PrinterList
        {
            get { return printerList; }
            set { printerList = value; RaisePropertyChanged(() => PrinterList); }
        }

        
        public ObservableCollection<Printer_SignDto> LabelPrinterList
        {
            get { return labelPrinterList; }
            set { labelPrinterList = value; RaisePropertyChanged(() => LabelPrinterList); }
        }

        public ObservableCollection<Printer_SignDto> BindPrinterList
        {
            get { return bindprinterList; }
            set { bindprinterList = value; RaisePropertyChanged(() => BindPrinterList); }
        }

       public Printer_SignDto CurrPrinter
        {
            get => currPrinter;
            set
            {
                currPrinter = value;
                RaisePropertyChanged(() => CurrPrinter);
            }
        }
       

       
        /// <summary>
        /// Each read of these properties builds a new RelayCommand that wraps one of the instance
        /// methods below.
        /// </summary>
        public ICommand PrinterReConnectCommand => new RelayCommand<object>(PrinterReConnect);
        public ICommand SelectPrintCommand => new RelayCommand<object>(SelectPrintInfo);
        public ICommand PrintSetCommand => new RelayCommand<object>(PrintSetCommandFuc);


        public IndexPrinterManageViewModel()
        {
            InitPrinterList();
           
        }

        /// <summary>
        /// Resets all three collections first, so a reload starts from empty. A failed or empty
        /// response then leaves an empty list rather than the previous results.
        /// </summary>
        private void InitPrinterList()
        {
            BindPrinterList = new ObservableCollection<Printer_SignDto>();
            this.PrinterList = new ObservableCollection<Printer_SignDto>();
            this.LabelPrinterList = new ObservableCollection<Printer_SignDto>();
           

            // If the call fails or returns null Data, PrinterList keeps the empty collection set
            // above and the loop below adds nothing from it.
            BusinessResult result = printBusiness.PrintGetList(false);//调用Webapi请求数据
            if (result.Success)
            {
                if (result.Data !=null)
                {
                    // The cast needs Data to be an ObservableCollection<Printer_SignDto>; any
                    // other type throws InvalidCastException out of the constructor or the
                    // reconnect command.
                    PrinterList = (ObservableCollection<Printer_SignDto>)result.Data;
                }
                
            }
           
            BusinessResult lresult = printBusiness.PrintLabelGetList(false);//调用Webapi请求数据
            if (lresult.Success)
            {
                if (lresult.Data != null)
                {
                    LabelPrinterList = (ObservableCollection<Printer_SignDto>)lresult.Data;
                }
               
            }

          

            // For each entry, lineinfo1 is a localized label plus one device field chosen by
            // printflag, and lineinfo2 is a size line. Example: labeltype 1, printflag "8",
            // divername "P1", width 80 gives lineinfo1 = text 590 + "P1" and lineinfo2 = text 657
            // + "80".
            if (PrinterList != null && PrinterList.Count() > 0)
            {
                foreach (var item in PrinterList)
                {
                    // When labeltype is 1, lineinfo2 shows only the width; any other labeltype
                    // takes the else branch, which adds the height.
                    if (item.labeltype == 1)//标签打印机未标签打印机
                    {
                        string str1 = "";
                        string str2 = item.width + "";
                        // Flags "8" and "9" both show divername, and "10" and "11" both show
                        // comno, each with a different label. A printflag outside "6" to "11"
                        // leaves str1 empty, so lineinfo1 is "".
                        if (item.printflag == "8") //打印机名称
                        {
                            str1 = SelectLangConvertNetData.GetLangText(590) + item.divername;
                        }
                        else if (item.printflag == "6")//IP地址
                        {
                            str1 = SelectLangConvertNetData.GetLangText(589) + item.ip;
                        }
                        else if (item.printflag == "7")//打印终端
                        {
                            str1 = SelectLangConvertNetData.GetLangText(655) + item.pono;
                        }
                        else if (item.printflag == "9")//发票打印机设备名
                        {
                            str1 = SelectLangConvertNetData.GetLangText(661) + item.divername;
                        }
                        else if (item.printflag == "10")//发票打印机设备ID
                        {
                            str1 = SelectLangConvertNetData.GetLangText(662) + item.comno;
                        }
                        else if (item.printflag == "11")//小票打印机设备ID
                        {
                            str1 = SelectLangConvertNetData.GetLangText(663) + item.comno;
                        }
                        item.lineinfo1 = str1;
                        item.lineinfo2 = SelectLangConvertNetData.GetLangText(657) + str2;
                    }
                    else
                    {
                        string str1 = "";
                        string str2 = "";
                        // Example: width 60, height 40 gives "60  " + text 658 + "40", and
                        // lineinfo2 becomes text 659 + that string.
                        str2 = item.width + "  " + SelectLangConvertNetData.GetLangText(658) + item.height + "";
                        if (item.printflag == "8") //打印机名称
                        {
                            str1 = SelectLangConvertNetData.GetLangText(590) + item.divername;
                        }
                        else if (item.printflag == "6")//IP地址
                        {
                            str1 = SelectLangConvertNetData.GetLangText(589) + item.ip;
                        }
                        else if (item.printflag == "7")//打印终端
                        {
                            str1 = SelectLangConvertNetData.GetLangText(655) + item.pono;
                        }
                        else if (item.printflag == "9")//发票打印机设备名
                        {
                            str1 = SelectLangConvertNetData.GetLangText(661) + item.divername;
                        }
                        else if (item.printflag == "10")//发票打印机设备ID
                        {
                            str1 = SelectLangConvertNetData.GetLangText(662) + item.comno;
                        }
                        else if (item.printflag == "11")//小票打印机设备ID
                        {
                            str1 = SelectLangConvertNetData.GetLangText(663) + item.comno;
                        }
                        item.lineinfo1 = str1;
                        item.lineinfo2 = SelectLangConvertNetData.GetLangText(659) + str2;
                    }
                    // Receipt printers are added first and label printers after them, so this
                    // order is the display order of the merged list.
                    BindPrinterList.Add(item);
                }
            }


            // The label list gets the same formatting; an object that appears in both lists would
            // be added to BindPrinterList twice.
            if (LabelPrinterList != null && LabelPrinterList.Count()>0)
            {
                foreach (var item in LabelPrinterList)
                {
                    if (item.labeltype == 1)//标签打印机未标签打印机
                    {
                        string str1 = "";
                        string str2 = "";
                        str2 = item.width + "";
                        if (item.printflag == "8") //打印机名称
                        {
                            str1 = SelectLangConvertNetData.GetLangText(590) + item.divername;
                        }
                        else if (item.printflag == "6")//IP地址
                        {
                            str1 = SelectLangConvertNetData.GetLangText(589) + item.ip;
                        }
                        else if (item.printflag == "7")//打印终端
                        {
                            str1 = SelectLangConvertNetData.GetLangText(655) + item.pono;
                        }
                        else if (item.printflag == "9")//发票打印机设备名
                        {
                            str1 = SelectLangConvertNetData.GetLangText(661) + item.divername;
                        }
                        else if (item.printflag == "10")//发票打印机设备ID
                        {
                            str1 = SelectLangConvertNetData.GetLangText(662) + item.comno;
                        }
                        else if (item.printflag == "11")//小票打印机设备ID
                        {
                            str1 = SelectLangConvertNetData.GetLangText(663) + item.comno;
                        }
                        item.lineinfo1 = str1;
                        item.lineinfo2 = SelectLangConvertNetData.GetLangText(657) + str2;
                    }
                    else
                    {
                        string str1 = "";
                        string str2 = "";
                        str2 = item.width + "  " + SelectLangConvertNetData.GetLangText(658) + item.height + "";
                        if (item.printflag == "8") //打印机名称
                        {
                            str1 = SelectLangConvertNetData.GetLangText(590) + item.divername;
                        }
                        else if (item.printflag == "6")//IP地址
                        {
                            str1 = SelectLangConvertNetData.GetLangText(589) + item.ip;
                        }
                        else if (item.printflag == "7")//打印终端
                        {
                            str1 = SelectLangConvertNetData.GetLangText(655) + item.pono;
                        }
                        else if (item.printflag == "9")//发票打印机设备名
                        {
                            str1 = SelectLangConvertNetData.GetLangText(661) + item.divername;
                        }
                        else if (item.printflag == "10")//发票打印机设备ID
                        {
                            str1 = SelectLangConvertNetData.GetLangText(662) + item.comno;
                        }
                        else if (item.printflag == "11")//小票打印机设备ID
                        {
                            str1 = SelectLangConvertNetData.GetLangText(663) + item.comno;
                        }
                        item.lineinfo1 = str1;
                        item.lineinfo2 = SelectLangConvertNetData.GetLangText(659) + str2;
                    }
                    BindPrinterList.Add(item);
                }
            }

                


        }


        /// <summary>
        /// Returns without doing anything when the "PrintSet" menu permission check fails. On
        /// success the flag is set before PrintManageView is created, and this view closes only
        /// after the new page is shown.
        /// </summary>
        private void PrintSetCommandFuc(object obj)
        {
            if (!UserAuthManageHelper.CheckMenuAuth("PrintSet", Program.MainViewModel.OwnerWindow)) return;
            CommBusiness.bautolocalprint = true;
            View.PrintManage.PrintManageView printManageView = new View.PrintManage.PrintManageView();
            Program.MainViewModel.ShowPage(printManageView);
            this.BaseClose();
        }


        private void SelectPrintInfo(object obj)
        {
            
        }

       
        /// <summary>
        /// Reloads everything through InitPrinterList and then shows localized text 229 in a
        /// message box. The box is shown even when both requests failed and the lists came back
        /// empty.
        /// </summary>
        private void PrinterReConnect(object obj)
        {
            this.InitPrinterList();
            CMessageBox.ShowOK(SelectLangConvertNetData.GetLangText(229), "", 3);
        }
    }
}
