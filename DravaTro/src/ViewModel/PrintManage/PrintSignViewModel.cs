/*
 * Backs a dialog that assigns print templates to one printer. The constructor does all the
 * loading: it fetches the bill, kitchen-order and label templates through the print business
 * object and builds a text summary of each template's copy counts. It then reads the templates
 * already stored for the printer and marks matching entries in the three bound lists. The bound
 * IsSelected flags are the only state that passes from loading to saving. OkCommand gathers every
 * selected template id into one comma-separated string, writes it onto CurrPrinter and sends the
 * printer back through ModiprintSet.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Models.DtoModels;
using Models.PrintModels;
using Models.ReportModels;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.PrintManage
{
    /// <summary>
    /// View model for the dialog; every public property raises PropertyChanged through
    /// BaseViewModel so the view refreshes when a whole collection is replaced.
    /// </summary>
    public class PrintSignViewModel : BaseViewModel
    {
        private string _signname ;

        /// <summary>
        /// Heading text for the dialog, taken from the passed-in printer's name, or an empty string
        /// when no printer is given.
        /// </summary>
        public string SignName
        {
            get
            {
                return _signname;
            }

            set
            {
                _signname = value;
                RaisePropertyChanged(() => SignName);
            }
        }


        private ObservableCollection<Print_SignDto> _printSignList;
        /// <summary>
        /// Scratch holder for each fetch in the constructor; it is replaced before every request,
        /// so afterwards it holds only the last (label) result.
        /// </summary>
        public ObservableCollection<Print_SignDto> PrintSignList
        {
            get
            {
                return _printSignList;
            }
            set
            {
                _printSignList = value;
                RaisePropertyChanged(() => PrintSignList);
            }
        }


        private ObservableCollection<Print_SignDto> _BindprintSignList;
        /// <summary>
        /// Kitchen-order templates; this list is filled only when HostCommBusiness.MainMachFlag()
        /// returns true, otherwise it stays empty and adds no ids on save.
        /// </summary>
        public ObservableCollection<Print_SignDto> BindPrintSignList
        {
            get
            {
                return _BindprintSignList;
            }
            set
            {
                _BindprintSignList = value;
                RaisePropertyChanged(() => BindPrintSignList);
            }
        }

        private ObservableCollection<Print_SignDto> _BindpayprintSignList;
        /// <summary>
        /// Bill templates (opertype "1"); its selected entries come first in the saved id string.
        /// </summary>
        public ObservableCollection<Print_SignDto> BindPayPrintSignList
        {
            get
            {
                return _BindpayprintSignList;
            }
            set
            {
                _BindpayprintSignList = value;
                RaisePropertyChanged(() => BindPayPrintSignList);
            }
        }

        private ObservableCollection<Print_SignDto> _BindLabelprintSignList;
        /// <summary>
        /// Label templates (opertype "5"); its selected entries come last in the saved id string.
        /// </summary>
        public ObservableCollection<Print_SignDto> BindLabelPrintSignList
        {
            get
            {
                return _BindLabelprintSignList;
            }
            set
            {
                _BindLabelprintSignList = value;
                RaisePropertyChanged(() => BindLabelPrintSignList);
            }
        }


        private ObservableCollection<Print_SignDto> _currprintSignList;
        /// <summary>
        /// Templates already stored for the printer, as returned by PrintGetDetail; used only to
        /// preselect entries by dishid.
        /// </summary>
        public ObservableCollection<Print_SignDto> CurrPrintSignList
        {
            get
            {
                return _currprintSignList;
            }
            set
            {
                _currprintSignList = value;
                RaisePropertyChanged(() => CurrPrintSignList);
            }
        }

        private Print_SignDto _currpaysign;
        public Print_SignDto CurrPayPrintSign
        {
            get
            {
                return _currpaysign;
            }

            set
            {
                _currpaysign = value;
                RaisePropertyChanged(() => CurrPayPrintSign);
            }
        }

        private Print_SignDto _currlabelsign;
        public Print_SignDto CurrLabelPrintSign
        {
            get
            {
                return _currlabelsign;
            }

            set
            {
                _currlabelsign = value;
                RaisePropertyChanged(() => CurrLabelPrintSign);
            }
        }

        private Printer_SignDto _currprinter;
        /// <summary>
        /// Printer record that CommonSave changes and sends to ModiprintSet; in edit mode it is the
        /// same object the caller passed in, so changes to it are visible to the caller.
        /// </summary>
        public Printer_SignDto CurrPrinter
        {
            get
            {
                return _currprinter;
            }

            set
            {
                _currprinter = value;
                RaisePropertyChanged(() => CurrPrinter);
            }
        }

        /// <summary>
        /// The business objects are created here rather than injected, so every dialog instance
        /// talks to its own ApiPrintBusiness.
        /// </summary>
        private IProductBusiness _ProductBusiness = new ProductBusiness();
        private IApiPrintBusiness _PrintBusiness = new ApiPrintBusiness();
        int _printertype = 1;
        /// <summary>
        /// All loading happens here, synchronously, in this order: bill, kitchen, label, then the
        /// printer's current assignments. Preselection needs all three lists built first.
        /// </summary>
        public PrintSignViewModel(EnumOperateStatus operstatu, Printer_SignDto tmpPrinter, int printertype)
        {
            _printertype = printertype;
            if (tmpPrinter != null)
            {
                SignName = tmpPrinter.name;
            }
            else
            {
                SignName = "";
            }

            // In add mode a fresh printer with an empty name is used even if tmpPrinter was
            // passed; in any other mode tmpPrinter is used only when it is not null.
            if (operstatu == EnumOperateStatus.Add)
            {
                CurrPrinter = new Printer_SignDto();
                CurrPrinter.name = "";
            }
            else
            {
                if (tmpPrinter !=null)
                {
                    CurrPrinter = tmpPrinter;
                }
            }

            // One request object is reused by setting opertype; opertype picks the template group:
            // "1" bill, "2" kitchen, "5" label.
            kitchengetListDto para = new kitchengetListDto();
            PrintSignList = new ObservableCollection<Print_SignDto>();

            CurrPrintSignList = new ObservableCollection<Print_SignDto>();
            //菜名标识
            BindPrintSignList = new ObservableCollection<Print_SignDto>();
            //账单标识
            BindPayPrintSignList = new ObservableCollection<Print_SignDto>();
            //标签标识
            BindLabelPrintSignList = new ObservableCollection<Print_SignDto>();

            para.opertype = "1";
            BusinessResult br = _PrintBusiness.kitchengetList(para);
            if (br.Success && br.Data != null)
            {
                // br.Data is cast directly, so the service must return an
                // ObservableCollection<Print_SignDto> for these calls.
                PrintSignList = (ObservableCollection<Print_SignDto>)br.Data;
            }

            // For each bill template, two summary lines are built from its copy-count fields. A
            // field is included only when it is non-blank and greater than zero, each with its own
            // fixed padding.
            if (PrintSignList != null && PrintSignList.Count() > 0)
            {
                foreach (Print_SignDto c in PrintSignList)
                {
                    string lineinfo1 = "";
                    string lineinfo2 = "";

                    // Worked example: yjorder "2", jzorder "0", ydaorder "3" gives "   2   " then
                    // nothing for jzorder then "   3     ", so lineinfo1 is "   2      3     ". A
                    // template whose counts are all zero or blank gets an empty line.
                    if (!string.IsNullOrWhiteSpace(c.yjorder) && Convert.ToInt32(c.yjorder) > 0)
                    {
                        lineinfo1 = lineinfo1 + "   " + Convert.ToInt32(c.yjorder).ToString() + "   ";
                    }
                    if (!string.IsNullOrWhiteSpace(c.jzorder) && Convert.ToInt32(c.jzorder) > 0)
                    {
                        lineinfo1 = lineinfo1 + "   " + Convert.ToInt32(c.jzorder).ToString() + "      ";
                    }
                    if (!string.IsNullOrWhiteSpace(c.ydaorder) && Convert.ToInt32(c.ydaorder) > 0)
                    {
                        lineinfo1 = lineinfo1 + "   " + Convert.ToInt32(c.ydaorder).ToString() + "     ";
                    }
                    if (!string.IsNullOrWhiteSpace(c.kdorder) && Convert.ToInt32(c.kdorder) > 0)
                    {
                        lineinfo1 = lineinfo1 + "     " + Convert.ToInt32(c.kdorder).ToString() + "   ";
                    }
                    if (!string.IsNullOrWhiteSpace(c.czorder) && Convert.ToInt32(c.czorder) > 0)
                    {
                        lineinfo1 = lineinfo1 + "   " + Convert.ToInt32(c.czorder).ToString() + "     ";
                    }

                    c.lineinfo1 = lineinfo1;


                    // Second summary line for the bill template, built the same way from five more
                    // copy-count fields.
                    if (!string.IsNullOrWhiteSpace(c.jborder) && Convert.ToInt32(c.jborder) > 0)
                    {
                        lineinfo2 = lineinfo2 + "   " + Convert.ToInt32(c.jborder).ToString() + "    ";
                    }
                    if (!string.IsNullOrWhiteSpace(c.ydorder) && Convert.ToInt32(c.ydorder) > 0)
                    {
                        lineinfo2 = lineinfo2 + "    " + Convert.ToInt32(c.ydorder).ToString() + "   ";
                    }
                    if (!string.IsNullOrWhiteSpace(c.jcorder) && Convert.ToInt32(c.jcorder) > 0)
                    {
                        lineinfo2 = lineinfo2 + "    " + Convert.ToInt32(c.jcorder).ToString() + "   ";
                    }
                    if (!string.IsNullOrWhiteSpace(c.yajorder) && Convert.ToInt32(c.yajorder) > 0)
                    {
                        lineinfo2 = lineinfo2 + "   " + Convert.ToInt32(c.yajorder).ToString() + "     ";
                    }
                    if (!string.IsNullOrWhiteSpace(c.ztorder) && Convert.ToInt32(c.ztorder) > 0)
                    {
                        lineinfo2 = lineinfo2 + "   " + Convert.ToInt32(c.ztorder).ToString() + "     ";
                    }

                    c.lineinfo2 = lineinfo2;
                    // Each summarised template object is added to the bound list as is, so the
                    // IsSelected flag set later lands on the same instance the view shows.
                    BindPayPrintSignList.Add(c);

                }

            }



            // Kitchen-order templates are requested only when this flag is true; the bill and
            // label lists are loaded either way.
            if (HostCommBusiness.MainMachFlag())
            {
                para = new kitchengetListDto();
                PrintSignList = new ObservableCollection<Print_SignDto>();
                para.opertype = "2";
                br = _PrintBusiness.kitchengetList(para);
                if (br.Success && br.Data != null)
                {
                    PrintSignList = (ObservableCollection<Print_SignDto>)br.Data;
                }
                if (PrintSignList != null && PrintSignList.Count() > 0)
                {
                    foreach (Print_SignDto c in PrintSignList)
                    {
                        // The first kitchen line always shows the area name after two spaces, even
                        // when every copy count is zero.
                        string lineinfo1 = "  " + c.areaname;

                        c.lineinfo1 = lineinfo1;

                        string lineinfo2 = "";

                        // Second kitchen line: six copy-count fields, each appended only when
                        // greater than zero, using the same padding scheme as the bill summary.
                        if (!string.IsNullOrWhiteSpace(c.cporder) && Convert.ToInt32(c.cporder) > 0)
                        {
                            lineinfo2 = lineinfo2 + "    " + Convert.ToInt32(c.cporder).ToString() + "     ";
                        }

                        if (!string.IsNullOrWhiteSpace(c.tcorder) && Convert.ToInt32(c.tcorder) > 0)
                        {
                            lineinfo2 = lineinfo2 + "    " + Convert.ToInt32(c.tcorder).ToString() + "       ";
                        }


                        if (!string.IsNullOrWhiteSpace(c.ccorder) && Convert.ToInt32(c.ccorder) > 0)
                        {
                            lineinfo2 = lineinfo2 + "    " + Convert.ToInt32(c.ccorder).ToString() + "       ";
                        }
                        if (!string.IsNullOrWhiteSpace(c.qcorder) && Convert.ToInt32(c.qcorder) > 0)
                        {
                            lineinfo2 = lineinfo2 + "     " + Convert.ToInt32(c.qcorder).ToString() + "   ";
                        }
                        if (!string.IsNullOrWhiteSpace(c.gqorder) && Convert.ToInt32(c.gqorder) > 0)
                        {
                            lineinfo2 = lineinfo2 + "     " + Convert.ToInt32(c.gqorder).ToString() + "      ";
                        }

                        if (!string.IsNullOrWhiteSpace(c.ztorder) && Convert.ToInt32(c.ztorder) > 0)
                        {
                            lineinfo2 = lineinfo2 + "    " + Convert.ToInt32(c.ztorder).ToString() + "     ";
                        }
                        c.lineinfo2 = lineinfo2;
                        BindPrintSignList.Add(c);

                    }
                }
            }

            // Label templates carry a single copy count, so their first summary line is left unset
            // and only lineinfo2 is filled.
            para = new kitchengetListDto();
            PrintSignList = new ObservableCollection<Print_SignDto>();
            para.opertype = "5";
            br = _PrintBusiness.kitchengetList(para);
            if (br.Success && br.Data != null)
            {
                PrintSignList = (ObservableCollection<Print_SignDto>)br.Data;
            }
            if (PrintSignList != null && PrintSignList.Count() > 0)
            {
                foreach (Print_SignDto c in PrintSignList)
                {
                    string lineinfo2 = "";

                    if (!string.IsNullOrWhiteSpace(c.btorder) && Convert.ToInt32(c.btorder) > 0)
                    {
                        lineinfo2 = lineinfo2 + "   " + Convert.ToInt32(c.btorder).ToString() + "      ";
                    }

                    c.lineinfo2 = lineinfo2;
                    BindLabelPrintSignList.Add(c);

                }
            }

            //绑定对应票据值

            br = _PrintBusiness.PrintGetDetail(tmpPrinter);
            // Loads the templates already assigned to this printer; a failed call or null data
            // leaves CurrPrintSignList as the empty collection created above, so nothing is
            // preselected.
            if (br.Success && br.Data != null)
            {
                CurrPrintSignList = (ObservableCollection<Print_SignDto>)br.Data;
            }

            // Preselection matches on dishid across all three lists. Any entry whose dishid
            // appears in the stored assignments is set to IsSelected = true; entries are never set
            // to false here.
            if (CurrPrintSignList != null && CurrPrintSignList.Count() > 0)
            {


                if (BindPayPrintSignList != null && BindPayPrintSignList.Count() > 0)
                {
                    foreach (Print_SignDto c in BindPayPrintSignList)
                    {
                        if (CurrPrintSignList.Where(s => s.dishid == c.dishid).Count() > 0)
                        {
                            c.IsSelected = true;
                        }
                    }
                }

                if (BindPrintSignList != null && BindPrintSignList.Count() > 0)
                {
                    foreach (Print_SignDto c in BindPrintSignList)
                    {
                        if (CurrPrintSignList.Where(s => s.dishid == c.dishid).Count() > 0)
                        {
                            c.IsSelected = true;
                        }
                    }
                }


                if (BindLabelPrintSignList != null && BindLabelPrintSignList.Count() > 0)
                {
                    foreach (Print_SignDto c in BindLabelPrintSignList)
                    {
                        if (CurrPrintSignList.Where(s => s.dishid == c.dishid).Count() > 0)
                        {
                            c.IsSelected = true;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Each read of these properties creates a new RelayCommand with no CanExecute condition,
        /// so both buttons are always enabled.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(CommonCancel);
            }
        }


        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(CommonSave);
            }
        }

        /// <summary>
        /// Closes without saving; selections changed in the dialog are discarded with the view
        /// model.
        /// </summary>
        private void CommonCancel()
        {
            BaseClose();
        }

        /// <summary>
        /// Builds one id string from the selected entries of the bill, kitchen and label lists, in
        /// that order, and saves it onto the printer.
        /// </summary>
        private void CommonSave()
        {
            BusinessResult br;
            if (CurrPrinter != null)
            {
                string dishids = "";

                //支付


                if (BindPayPrintSignList != null)
                {
                    // Only entries the user left checked contribute. Each id is followed by a
                    // comma, so the string ends with one extra comma that is trimmed below.
                    if (BindPayPrintSignList.Where(c => c.IsSelected).Count() > 0)
                    {
                        foreach (Print_SignDto c in BindPayPrintSignList.Where(c => c.IsSelected))
                        {
                            dishids = dishids + c.dishid + ",";
                        }
                    }
                }

                //点单
                if (BindPrintSignList != null)
                {
                    // Kitchen selections follow the bill ids in the same string; the lists are not
                    // kept apart, so the saved value does not record which group an id came from.
                    if (BindPrintSignList.Where(c => c.IsSelected).Count() > 0)
                    {
                        foreach (Print_SignDto c in BindPrintSignList.Where(c => c.IsSelected))
                        {
                            dishids = dishids + c.dishid + ",";
                        }
                    }
                }

                if (BindLabelPrintSignList != null)
                {
                    if (BindLabelPrintSignList.Where(c => c.IsSelected).Count() > 0)
                    {
                        foreach (Print_SignDto c in BindLabelPrintSignList.Where(c => c.IsSelected))
                        {
                            dishids = dishids + c.dishid + ",";
                        }
                    }
                }
                // Kitchen templates are not listed on this machine, so stored ids missing from every
                // bound list are kept as they were.
                if (!HostCommBusiness.MainMachFlag() && CurrPrintSignList != null)
                {
                    foreach (Print_SignDto c in CurrPrintSignList.Where(s =>
                        (BindPayPrintSignList == null || !BindPayPrintSignList.Any(p => p.dishid == s.dishid)) &&
                        (BindPrintSignList == null || !BindPrintSignList.Any(p => p.dishid == s.dishid)) &&
                        (BindLabelPrintSignList == null || !BindLabelPrintSignList.Any(p => p.dishid == s.dishid))))
                    {
                        dishids = dishids + c.dishid + ",";
                    }
                }
                //去掉最后一个逗号
                if (dishids.Length > 0)
                {
                    // Worked example: bill ids 3 and 7 and label id 12 selected give "3,7,12," and
                    // then "3,7,12". With nothing selected the string stays empty, and the printer
                    // is saved with no templates assigned.
                    dishids = dishids.Substring(0, dishids.Length - 1);
                }
                // The same joined string is written to both kitchenids and dishids.
                CurrPrinter.kitchenids = dishids;
                CurrPrinter.dishids = dishids;
            }

            // ModiprintSet sends the whole printer record; its Success flag chooses the message
            // box, and br.Message is appended only on failure.
            br = _PrintBusiness.ModiprintSet(CurrPrinter);
            if (br.Success)
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.ShowOK("操作成功！");
            }
            else
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.ShowOK("打印签字失败！"+br.Message);
                return;
            }
            // The dialog closes through BaseOKClose after the message box is dismissed, only when
            // the save succeeded.
            BaseOKClose();
        }


    }
}
