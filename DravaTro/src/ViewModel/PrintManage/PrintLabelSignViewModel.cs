/*
 * Builds three bound lists of print jobs for one printer, ticks the jobs the printer already has,
 * and saves the ticked jobs back to it. The constructor does all the loading synchronously, so the
 * lists are full before the view binds. It runs one job query per list, each for its own job group
 * (checkout, kitchen, label), and writes each list's own copy-count text into the returned rows.
 * PrintSignList only holds each query's rows for a moment, while the three Bind lists and
 * CurrPrintSignList keep their contents. OkCommand joins the ticked dishids from all three lists
 * into one comma-separated string, writes it to the printer, saves through the print service,
 * reports the result and closes on success.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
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
using System.Windows.Forms;
using System.Windows.Input;

namespace DravaTro.ViewModel.PrintManage
{
    /// <summary>
    /// Dialog view model for one printer. Its state lives only in its collections, so each new
    /// instance starts from fresh service calls.
    /// </summary>
    public class PrintLabelSignViewModel : BaseViewModel
    {
        private IProductBusiness _productBusiness = new ProductBusiness();
        /// <summary>
        /// Print service used for every query and for the save. Each call returns its result
        /// directly, so the constructor and OkCmdExecute wait for it.
        /// </summary>
        private IApiPrintBusiness _printBusiness = new ApiPrintBusiness();
        int Type = 1;
        /// <summary>
        /// Order matters here: pick the printer, fill the three lists, then tick. The ticking step
        /// must come last because it walks the lists built above; moving it earlier would leave
        /// every row unticked.
        /// </summary>
        public PrintLabelSignViewModel(EnumOperateStatus operstatu, Printer_SignDto tmpPrinter, int printertype)
        {
            Type = printertype;
            // SignName is the printer name shown in the dialog; a null printer shows an empty
            // name.
            if (tmpPrinter != null)
            {
                SignName = tmpPrinter.name;
            }
            else
            {
                SignName = "";
            }
            // A NEW operation always gets a fresh printer with an empty name, even when tmpPrinter
            // is passed. Otherwise the passed object itself becomes CurrPrinter, so the save
            // writes its ids onto the caller's instance. With a non-NEW status and a null
            // tmpPrinter, CurrPrinter stays null.
            if (operstatu == EnumOperateStatus.Add)
            {
                CurrPrinter = new Printer_SignDto();
                CurrPrinter.name = "";
            }
            else
            {
                if (tmpPrinter != null)
                {
                    CurrPrinter = tmpPrinter;
                }
            }
            kitchengetListDto kj = new kitchengetListDto();
            // All five collections start empty, so later Add calls never meet null and a failed
            // query leaves a list empty.
            PrintSignList = new ObservableCollection<Print_SignDto>();
            CurrPrintSignList = new ObservableCollection<Print_SignDto>();
            BindPrintSignList = new ObservableCollection<Print_SignDto>();
            BindPayPrintSignList = new ObservableCollection<Print_SignDto>();
            BindLabelPrintSignList = new ObservableCollection<Print_SignDto>();

            // Each query in this constructor asks for its own job group through opertype: checkout
            // here, then kitchen, then label.
            kj.opertype = ((int)PrintEnumOpertype.PAY).ToString();

            // The result's Data is cast directly, so Data of any other type throws
            // InvalidCastException and construction stops.
            var bs = _printBusiness.kitchengetList(kj, false);
            if (bs.Success && bs.Data != null)
            {
                PrintSignList = (ObservableCollection<Print_SignDto>)bs.Data;
            }
            if (PrintSignList != null && PrintSignList.Count() > 0)
            {
                foreach (var currprintsign in PrintSignList)
                {
                    //属性1合成
                    string yjorderinfo = "";
                    // Checkout text: for each count field that is set and positive, lineinfo1 and
                    // lineinfo2 get a fixed label, the count and a slash, and the last slash is
                    // kept. Example: yjorder "2", jzorder "0", kdorder "1" gives two pieces, and
                    // the zero is skipped. A non-numeric count makes Convert.ToInt32 throw
                    // FormatException, which ends construction.
                    if (!string.IsNullOrWhiteSpace(currprintsign.yjorder) && Convert.ToInt32(currprintsign.yjorder) > 0)
                    {
                        yjorderinfo += "预结单" + Convert.ToInt32(currprintsign.yjorder).ToString() + "份/";
                    }
                    if (!string.IsNullOrWhiteSpace(currprintsign.jzorder) && Convert.ToInt32(currprintsign.jzorder) > 0)
                    {
                        yjorderinfo += "交账" + Convert.ToInt32(currprintsign.jzorder).ToString() + "份/";
                    }
                    if (!string.IsNullOrWhiteSpace(currprintsign.ydaorder) && Convert.ToInt32(currprintsign.ydaorder) > 0)
                    {
                        yjorderinfo += "预打包" + Convert.ToInt32(currprintsign.ydaorder).ToString() + "份/";
                    }
                    if (!string.IsNullOrWhiteSpace(currprintsign.kdorder) && Convert.ToInt32(currprintsign.kdorder) > 0)
                    {
                        yjorderinfo += "开单" + Convert.ToInt32(currprintsign.kdorder).ToString() + "份/";
                    }
                    if (!string.IsNullOrWhiteSpace(currprintsign.czorder) && Convert.ToInt32(currprintsign.czorder) > 0)
                    {
                        yjorderinfo += "存菜" + Convert.ToInt32(currprintsign.czorder).ToString() + "份/";
                    }
                    currprintsign.lineinfo1 = yjorderinfo;

                    //属性2合成
                    string orderinfo = "";
                    if (!string.IsNullOrWhiteSpace(currprintsign.jborder) && Convert.ToInt32(currprintsign.jborder) > 0)
                    {
                        orderinfo += "接单" + Convert.ToInt32(currprintsign.jborder).ToString() + "份/";
                    }
                    if (!string.IsNullOrWhiteSpace(currprintsign.ydorder) && Convert.ToInt32(currprintsign.ydorder) > 0)
                    {
                        orderinfo += "预打单" + Convert.ToInt32(currprintsign.ydorder).ToString() + "份/";
                    }
                    if (!string.IsNullOrWhiteSpace(currprintsign.jcorder) && Convert.ToInt32(currprintsign.jcorder) > 0)
                    {
                        orderinfo += "激出" + Convert.ToInt32(currprintsign.jcorder).ToString() + "份/";
                    }
                    if (!string.IsNullOrWhiteSpace(currprintsign.yajorder) && Convert.ToInt32(currprintsign.yajorder) > 0)
                    {
                        orderinfo += "预案结" + Convert.ToInt32(currprintsign.yajorder).ToString() + "份/";
                    }
                    if (!string.IsNullOrWhiteSpace(currprintsign.ztorder) && Convert.ToInt32(currprintsign.ztorder) > 0)
                    {
                        orderinfo += "转台" + Convert.ToInt32(currprintsign.ztorder).ToString() + "份/";
                    }
                    currprintsign.lineinfo2 = orderinfo;
                    // Every row is added, even when both lines are empty, so jobs with no copies
                    // still appear and can be ticked.
                    BindPayPrintSignList.Add(currprintsign);
                }
            }
            //如果是主机
            if (ComBusinessLayer.HostBusiness.HostCommBusiness.MainMachFlag())
            {
                // Runs only when MainMachFlag is true. On other terminals BindPrintSignList stays
                // empty, so none of its rows can be ticked or saved. A new request object and a
                // new holder list are used for this query.
                kj = new kitchengetListDto();
                PrintSignList = new ObservableCollection<Print_SignDto>();
                kj.opertype = ((int)PrintEnumOpertype.KITCHEN).ToString();

                bs = _printBusiness.kitchengetList(kj, false);
                if (bs.Success && bs.Data != null)
                {
                    PrintSignList = (ObservableCollection<Print_SignDto>)bs.Data;
                }
                if (PrintSignList != null && PrintSignList.Count() > 0)
                {
                    foreach (var currprintsign in PrintSignList)
                    {
                        //区域合成
                        string lineinfo = "区域:" + currprintsign.areaname;
                        // lineinfo1 here is a fixed area label followed by areaname, replacing the
                        // count text format used for checkout rows.
                        currprintsign.lineinfo1 = lineinfo;
                        //属性2合成
                        string orderinfo1 = "";
                        // Same rule as the checkout counts: only set, positive values add a piece
                        // with a trailing slash, and a non-numeric value throws.
                        if (!string.IsNullOrWhiteSpace(currprintsign.cporder) && Convert.ToInt32(currprintsign.cporder) > 0)
                        {
                            orderinfo1 += "厨分" + Convert.ToInt32(currprintsign.cporder).ToString() + "份/";
                        }
                        if (!string.IsNullOrWhiteSpace(currprintsign.tcorder) && Convert.ToInt32(currprintsign.tcorder) > 0)
                        {
                            orderinfo1 += "推厨" + Convert.ToInt32(currprintsign.tcorder).ToString() + "份/";
                        }
                        if (!string.IsNullOrWhiteSpace(currprintsign.ccorder) && Convert.ToInt32(currprintsign.ccorder) > 0)
                        {
                            orderinfo1 += "抽传" + Convert.ToInt32(currprintsign.ccorder).ToString() + "份/";
                        }
                        if (!string.IsNullOrWhiteSpace(currprintsign.qcorder) && Convert.ToInt32(currprintsign.qcorder) > 0)
                        {
                            orderinfo1 += "起传" + Convert.ToInt32(currprintsign.qcorder).ToString() + "份/";
                        }
                        if (!string.IsNullOrWhiteSpace(currprintsign.gqorder) && Convert.ToInt32(currprintsign.gqorder) > 0)
                        {
                            orderinfo1 += "前传" + Convert.ToInt32(currprintsign.gqorder).ToString() + "份/";
                        }
                        if (!string.IsNullOrWhiteSpace(currprintsign.ztorder) && Convert.ToInt32(currprintsign.ztorder) > 0)
                        {
                            orderinfo1 += "转台" + Convert.ToInt32(currprintsign.ztorder).ToString() + "份/";
                        }
                        currprintsign.lineinfo2 = orderinfo1;
                        BindPrintSignList.Add(currprintsign);
                    }
                }
            }
            // The label list is built on every terminal. Only lineinfo2 is set, to the count
            // followed by a fixed suffix with no slash; for example, btorder "3" gives 3 plus the
            // suffix. lineinfo1 keeps whatever the service returned.
            kj = new kitchengetListDto();
            PrintSignList = new ObservableCollection<Print_SignDto>();
            kj.opertype = ((int)PrintEnumOpertype.PRINTER).ToString();

            bs = _printBusiness.kitchengetList(kj, false);
            if (bs.Success && bs.Data != null)
            {
                PrintSignList = (ObservableCollection<Print_SignDto>)bs.Data;
            }
            if (PrintSignList != null && PrintSignList.Count() > 0)
            {
                foreach (var currprintsign in PrintSignList)
                {
                    //小标签份数
                    string lineinfo1 = "";
                    if (!string.IsNullOrWhiteSpace(currprintsign.btorder) && Convert.ToInt32(currprintsign.btorder) > 0)
                    {
                        lineinfo1 += "" + Convert.ToInt32(currprintsign.btorder).ToString() + "份";
                    }
                    currprintsign.lineinfo2 = lineinfo1;

                    BindLabelPrintSignList.Add(currprintsign);
                }
            }
            //取打印机对应的菜名
            bs = _printBusiness.PrintGetDetail(tmpPrinter, false);
            if (bs.Success && bs.Data != null)
            {
                CurrPrintSignList = (ObservableCollection<Print_SignDto>)bs.Data;
            }

            //构造选中记录
            if (CurrPrintSignList != null && CurrPrintSignList.Count() > 0)
            {
                //打印机对应菜品
                if (BindPayPrintSignList != null && BindPayPrintSignList.Count() > 0)
                {
                    foreach (var pInfo in BindPayPrintSignList)
                    {
                        if (CurrPrintSignList.Where(c => c.dishid == pInfo.dishid).Count() > 0)
                        {
                            pInfo.IsSelected = true;
                        }
                    }
                }

                if (BindPrintSignList != null && BindPrintSignList.Count() > 0)
                {
                    foreach (var pInfo in BindPrintSignList)
                    {
                        if (CurrPrintSignList.Where(c => c.dishid == pInfo.dishid).Count() > 0)
                        {
                            pInfo.IsSelected = true;
                        }
                    }
                }

                if (BindLabelPrintSignList != null && BindLabelPrintSignList.Count() > 0)
                {
                    foreach (var pInfo in BindLabelPrintSignList)
                    {
                        if (CurrPrintSignList.Where(c => c.dishid == pInfo.dishid).Count() > 0)
                        {
                            pInfo.IsSelected = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 打印机名称
        /// </summary>
        private string _signname;
        public string SignName
        {
            get { return _signname; }
            set
            {
                _signname = value;
                RaisePropertyChanged(() => SignName);
            }
        }

        /// <summary>
        /// 查询返回的打印列表
        /// </summary>
        private ObservableCollection<Print_SignDto> _printsignlist;
        /// <summary>
        /// Holds each query's rows only until they are copied into a Bind list. It is reassigned
        /// for every query and ends up holding the rows of the last query, the label one.
        /// </summary>
        public ObservableCollection<Print_SignDto> PrintSignList
        {
            get { return _printsignlist; }
            set
            {
                _printsignlist = value;
                RaisePropertyChanged(() => PrintSignList);
            }
        }

        /// <summary>
        /// 厨打单绑定的列表
        /// </summary>
        private ObservableCollection<Print_SignDto> _bindprintsignlist;
        /// <summary>
        /// Kitchen slips with area and copy text; it stays empty off the main terminal.
        /// </summary>
        public ObservableCollection<Print_SignDto> BindPrintSignList
        {
            get { return _bindprintsignlist; }
            set
            {
                _bindprintsignlist = value;
                RaisePropertyChanged(() => BindPrintSignList);
            }
        }

        /// <summary>
        /// 结账单绑定的列表
        /// </summary>
        private ObservableCollection<Print_SignDto> _bindpayprintsignlist;
        /// <summary>
        /// Checkout slips; its rows carry the two count lines built in the constructor.
        /// </summary>
        public ObservableCollection<Print_SignDto> BindPayPrintSignList
        {
            get { return _bindpayprintsignlist; }
            set
            {
                _bindpayprintsignlist = value;
                RaisePropertyChanged(() => BindPayPrintSignList);
            }
        }

        /// <summary>
        /// 标签单绑定的列表
        /// </summary>
        private ObservableCollection<Print_SignDto> _bindlabelprintsignlist;
        /// <summary>
        /// Labels; only lineinfo2 carries the copy count.
        /// </summary>
        public ObservableCollection<Print_SignDto> BindLabelPrintSignList
        {
            get { return _bindlabelprintsignlist; }
            set
            {
                _bindlabelprintsignlist = value;
                RaisePropertyChanged(() => BindLabelPrintSignList);
            }
        }
        /// <summary>
        /// 当前打印机绑定的列表
        /// </summary>
        private ObservableCollection<Print_SignDto> _currprintsignlist;
        /// <summary>
        /// Jobs already assigned to the printer, used only to pre-tick rows in the three lists.
        /// </summary>
        public ObservableCollection<Print_SignDto> CurrPrintSignList
        {
            get { return _currprintsignlist; }
            set
            {
                _currprintsignlist = value;
                RaisePropertyChanged(() => CurrPrintSignList);
            }
        }

        /// <summary>
        /// 当前选中的结账单
        /// </summary>
        private Print_SignDto _currpaysign;
        public Print_SignDto CurrPayPrintSign
        {
            get { return _currpaysign; }
            set
            {
                _currpaysign = value;
                RaisePropertyChanged(() => CurrPayPrintSign);
            }
        }

        /// <summary>
        /// 当前选中的标签单
        /// </summary>
        private Print_SignDto _currlabelsign;
        public Print_SignDto CurrLabelPrintSign
        {
            get { return _currlabelsign; }
            set
            {
                _currlabelsign = value;
                RaisePropertyChanged(() => CurrLabelPrintSign);
            }
        }

        /// <summary>
        /// 当前打印机
        /// </summary>
        private Printer_SignDto _currprinter;
        /// <summary>
        /// The printer being edited and later saved. It is null only for a non-NEW operation with
        /// no printer passed in.
        /// </summary>
        public Printer_SignDto CurrPrinter
        {
            get { return _currprinter; }
            set
            {
                _currprinter = value;
                RaisePropertyChanged(() => CurrPrinter);
            }
        }

        public ICommand CancelCommand
        {
            // A new RelayCommand is created on every get. With no CanExecute it is always enabled.
            get { return new RelayCommand(CancelCmdExecute); }
        }

        /// <summary>
        /// 取消操作按钮点击事件
        /// </summary>
        private void CancelCmdExecute()
        {
            // Closes without calling the service, so no ids are written to the printer.
            this.BaseClose();
        }

        public ICommand OkCommand
        {
            get { return new RelayCommand(OkCmdExecute); }
        }

        /// <summary>
        /// 保存按钮点击事件
        /// </summary>
        private void OkCmdExecute()
        {
            BusinessResult bs;

            // The id string is built only when a printer exists.
            if (CurrPrinter != null)
            {
                string resultiddish = "";
                // Ticked dishids are appended in list order, checkout, kitchen, then label, each
                // followed by a comma, and duplicates across lists are kept. Example: ticking 3
                // and 7 in checkout and 12 in labels gives "3,7,12,", which the trim below turns
                // into "3,7,12".
                if (BindPayPrintSignList != null)
                {
                    if (BindPayPrintSignList.Where(c => c.IsSelected).Count() > 0)
                    {
                        foreach (Print_SignDto currprintsigns in BindPayPrintSignList.Where(c => c.IsSelected))
                        {
                            resultiddish = resultiddish + (currprintsigns.dishid) + ",";
                        }
                    }
                }
                if (BindPrintSignList != null)
                {

                    if (BindPrintSignList.Where(c => c.IsSelected).Count() > 0)
                    {
                        foreach (Print_SignDto currprintsigns in BindPrintSignList.Where(c => c.IsSelected))
                        {
                            resultiddish = resultiddish + (currprintsigns.dishid) + ",";
                        }
                    }
                }
                if (BindLabelPrintSignList != null)
                {

                    if (BindLabelPrintSignList.Where(c => c.IsSelected).Count() > 0)
                    {
                        foreach (Print_SignDto currprintsigns in BindLabelPrintSignList.Where(c => c.IsSelected))
                        {
                            resultiddish = resultiddish + (currprintsigns.dishid) + ",";
                        }
                    }
                }
                //去掉最后一个字符
                if (resultiddish.Length > 0)
                {
                    resultiddish = resultiddish.Substring(0, (resultiddish.Length - 1));
                }
                // The same id string goes into both kitchenids and dishids.
                CurrPrinter.kitchenids = resultiddish;
                CurrPrinter.dishids = resultiddish;
            }
            // The save is called after the id step whether or not that step ran. On failure, the
            // service's message is added after the fixed failure text.
            bs = _printBusiness.ModiprintSet(CurrPrinter, false, false);
            if (bs.Success)
            {
                CMessageBox.ShowOK("保存成功", "", 3);
            }
            else
            {
                CMessageBox.ShowOK("保存失败" + bs.Message, "", 3);
                return;
            }
            // The dialog closes through the OK path only after a successful save; a failed save
            // is reported and the dialog stays open.
            this.BaseOKClose();
        }
    }
}
