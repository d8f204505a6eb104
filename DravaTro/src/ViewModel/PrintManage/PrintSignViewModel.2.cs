/*
 * Backs a view where the user chooses which print sign entries a printer handles, and saves that
 * choice. The constructor sets up the printer being edited. It then fetches three lists from the
 * print web API with operation types "1", "2" and "3", builds display lines for each item from its
 * numeric count strings, and puts the items into the pay, kitchen and label bound lists in that
 * order. It then loads the printer's current entries and ticks every bound item whose dishid
 * matches one of them. The OK command joins the dishid of every ticked item in the three lists
 * into one comma-separated string, stores it on the printer and sends the printer through the same
 * API; the cancel command only closes.
 */
using System;
using System.Linq;

using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

using ComBusinessLayer.BaseBusiness;

using Models.DtoModels;
using Models.PrintModels;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.ViewModel.PrintManage
{
    ///<summary>
    /// 功能：数据绑定
    ///</summary>
    public class PrintSignViewModel : BaseViewModel
    {
        #region 变量声明
        private ComBusinessLayer.IBaseBusiness.IProductBusiness ProductBll = new ComBusinessLayer.BaseBusiness.ProductBusiness();
        /// <summary>
        /// Print web API client used for the three list fetches, for the printer's current entries
        /// and for the save in the OK handler.
        /// </summary>
        private ComBusinessLayer.IWebApiBusiness.IApiPrintBusiness ApiPrintBll = new ComBusinessLayer.WebApiBusiness.ApiPrintBusiness();


        private string _SignName;
        /// <summary>
        /// Scratch holder for whichever fetch ran last. The constructor replaces it before each of
        /// the three requests, so when construction ends it holds the type "3" result or an empty
        /// collection.
        /// </summary>
        private ObservableCollection<Print_SignDto> _PrintSignList;
        /// <summary>
        /// Items from the type "2" fetch, each with an area line and a line of kitchen order
        /// counts.
        /// </summary>
        private ObservableCollection<Print_SignDto> _BindPrintSignList;
        /// <summary>
        /// Items from the type "1" fetch, each carrying two lines of order counts.
        /// </summary>
        private ObservableCollection<Print_SignDto> _BindPayPrintSignList;
        /// <summary>
        /// Items from the type "3" fetch; only their lineinfo2 is rebuilt here.
        /// </summary>
        private ObservableCollection<Print_SignDto> _BindLabelPrintSignList;
        /// <summary>
        /// Entries already assigned to the printer, as returned by PrintGetDetail; only their
        /// dishid values are read, to pre-tick matching bound items.
        /// </summary>
        private ObservableCollection<Print_SignDto> _CurrPrintSignList;
        private Print_SignDto _CurrPayPrintSign;
        private Print_SignDto _CurrLabelPrintSign;
        /// <summary>
        /// Printer being added or edited; OkCommand_Click writes the chosen ids onto it and saves
        /// it.
        /// </summary>
        private Printer_SignDto _CurrPrinter;

        #endregion


        #region 页面绑定
        public string SignName
        {
            get { return _SignName; }
            set
            {
                _SignName = value;
                base.RaisePropertyChanged(() => SignName);
            }
        }
        public ObservableCollection<Print_SignDto> PrintSignList
        {
            get { return _PrintSignList; }
            set
            {
                _PrintSignList = value;
                base.RaisePropertyChanged(() => PrintSignList);
            }
        }
        public ObservableCollection<Print_SignDto> BindPrintSignList
        {
            get { return _BindPrintSignList; }
            set
            {
                _BindPrintSignList = value;
                base.RaisePropertyChanged(() => BindPrintSignList);
            }
        }
        public ObservableCollection<Print_SignDto> BindPayPrintSignList
        {
            get { return _BindPayPrintSignList; }
            set
            {
                _BindPayPrintSignList = value;
                base.RaisePropertyChanged(() => BindPayPrintSignList);
            }
        }
        public ObservableCollection<Print_SignDto> BindLabelPrintSignList
        {
            get { return _BindLabelPrintSignList; }
            set
            {
                _BindLabelPrintSignList = value;
                base.RaisePropertyChanged(() => BindLabelPrintSignList);
            }
        }
        public ObservableCollection<Print_SignDto> CurrPrintSignList
        {
            get { return _CurrPrintSignList; }
            set
            {
                _CurrPrintSignList = value;
                base.RaisePropertyChanged(() => CurrPrintSignList);
            }
        }
        public Print_SignDto CurrPayPrintSign
        {
            get { return _CurrPayPrintSign; }
            set
            {
                _CurrPayPrintSign = value;
                base.RaisePropertyChanged(() => CurrPayPrintSign);
            }
        }
        public Print_SignDto CurrLabelPrintSign
        {
            get { return _CurrLabelPrintSign; }
            set
            {
                _CurrLabelPrintSign = value;
                base.RaisePropertyChanged(() => CurrLabelPrintSign);
            }
        }
        public Printer_SignDto CurrPrinter
        {
            get { return _CurrPrinter; }
            set
            {
                _CurrPrinter = value;
                base.RaisePropertyChanged(() => CurrPrinter);
            }
        }
        #endregion
        #region 页面功能

        /// <summary>
        /// A new RelayCommand is built on every read of this property, and no can-execute delegate
        /// is passed to it.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(CloseCommand_Click);
            }
        }

        public ICommand OkCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(OkCommand_Click);
            }
        }


        #endregion
       
        #region 页面初始化
        /// <summary>
        /// Every request here runs synchronously, so the lists and their selection state are
        /// complete when construction returns. With Add, a blank printer with an empty name is
        /// created. Otherwise tmpPrinter itself becomes CurrPrinter, and if tmpPrinter is null,
        /// CurrPrinter stays unset. tmpPrinter is passed to PrintGetDetail in both cases.
        /// </summary>
        public PrintSignViewModel(ComBusinessLayer.BaseBusiness.EnumOperateStatus operstatu, Printer_SignDto tmpPrinter)
        {
            if (tmpPrinter != null)
            {
                this.SignName = tmpPrinter.name;
            }
            else
            {
                this.SignName = "";
            }
          
            if (operstatu == EnumOperateStatus.Add)
            {
                this.CurrPrinter = new Printer_SignDto();
                this.CurrPrinter.name = "";
            }
            else if (tmpPrinter != null)
            {
                this.CurrPrinter = (Printer_SignDto)tmpPrinter;
            }
         

        
            kitchengetListDto mParam = new kitchengetListDto();
            // Each collection is created empty before any request, so the bindings have a
            // collection even when a request fails or returns nothing.
            this.PrintSignList = new ObservableCollection<Print_SignDto>();

            this.CurrPrintSignList = new ObservableCollection<Print_SignDto>();

        

            this.BindPrintSignList = new ObservableCollection<Print_SignDto>();
            this.BindPayPrintSignList = new ObservableCollection<Print_SignDto>();
            this.BindLabelPrintSignList = new ObservableCollection<Print_SignDto>();

            mParam.opertype = "1";
            // If the type "1" request fails or returns null Data, PrintSignList stays the empty
            // collection and the loop below adds nothing. Data must be an
            // ObservableCollection<Print_SignDto>; any other type makes the cast throw.
            BusinessResult mResult = this.ApiPrintBll.kitchengetList(mParam);
            if (mResult.Success && mResult.Data != null)
            {
                this.PrintSignList = (ObservableCollection<Print_SignDto>)mResult.Data;
            }
            if (this.PrintSignList != null && this.PrintSignList.Count() > 0)
            {
                foreach(Print_SignDto mPrintsignItem in this.PrintSignList)
                {
                    // A count is shown only when its string is non-blank and parses above zero.
                    // Convert.ToInt32 throws on text that is not an integer, which ends the
                    // constructor. Example: yjorder "2" and jzorder "0" give "原价2份 " with no 加汁
                    // part.
                    string  lineinfo1 = "";
                    string  lineinfo2 = "";
                    if (!string.IsNullOrWhiteSpace( mPrintsignItem.yjorder) &&  Convert.ToInt32(mPrintsignItem.yjorder ) > 0)
                    {
                        lineinfo2 += "原价" + Convert.ToInt32(mPrintsignItem.yjorder ).ToString() + "份 ";
                    }
                    if (!string.IsNullOrWhiteSpace(mPrintsignItem.jzorder) && Convert.ToInt32(mPrintsignItem.jzorder) > 0)
                    {
                        lineinfo2 += "加汁" + Convert.ToInt32(mPrintsignItem.jzorder).ToString() + "份 ";
                    }
                    if (!string.IsNullOrWhiteSpace(mPrintsignItem.ydaorder) && Convert.ToInt32(mPrintsignItem.ydaorder) > 0)
                    {
                        lineinfo2 += "约单" + Convert.ToInt32(mPrintsignItem.ydaorder).ToString() + "份 ";
                    }
                    if (!string.IsNullOrWhiteSpace(mPrintsignItem.kdorder) && Convert.ToInt32(mPrintsignItem.kdorder) > 0)
                    {
                        lineinfo2 += "口单" + Convert.ToInt32(mPrintsignItem.kdorder).ToString() + "份 ";
                    }
                    if (!string.IsNullOrWhiteSpace(mPrintsignItem.czorder) && Convert.ToInt32(mPrintsignItem.czorder) > 0)
                    {
                        lineinfo2 += "出中" + Convert.ToInt32(mPrintsignItem.czorder).ToString() + "份 ";
                    }
                    // The first five counts are built in the local named lineinfo2 and stored in
                    // the item's lineinfo1 property; the next four go through the local lineinfo1
                    // into the lineinfo2 property.
                    mPrintsignItem.lineinfo1 = lineinfo2;

                    if (!string.IsNullOrWhiteSpace(mPrintsignItem.jborder) && Convert.ToInt32(mPrintsignItem.jborder) > 0)
                    {
                        lineinfo1 += "加备" + Convert.ToInt32(mPrintsignItem.jborder).ToString() + "份 ";
                    }
                    if (!string.IsNullOrWhiteSpace(mPrintsignItem.ydorder) && Convert.ToInt32(mPrintsignItem.ydorder) > 0)
                    {
                        lineinfo1 += "约单" + Convert.ToInt32(mPrintsignItem.ydorder).ToString() + "份 ";
                    }
                    if (!string.IsNullOrWhiteSpace(mPrintsignItem.jcorder) && Convert.ToInt32(mPrintsignItem.jcorder) > 0)
                    {
                        lineinfo1 += "加出" + Convert.ToInt32(mPrintsignItem.jcorder).ToString() + "份 ";
                    }
                    if (!string.IsNullOrWhiteSpace(mPrintsignItem.yajorder) && Convert.ToInt32(mPrintsignItem.yajorder) > 0)
                    {
                        lineinfo1 += "余加" + Convert.ToInt32(mPrintsignItem.yajorder).ToString() + "份 ";
                    }
                    mPrintsignItem.lineinfo2 = lineinfo1;
                    this.BindPayPrintSignList.Add(mPrintsignItem);
                }
            }


             // mParam and PrintSignList are replaced, so the type "2" result does not mix with the
             // type "1" items.
             mParam = new kitchengetListDto();
            this.PrintSignList = new ObservableCollection<Print_SignDto>();


            mParam.opertype = "2";
            mResult = this.ApiPrintBll.kitchengetList(mParam);
            if (mResult.Success && mResult.Data != null)
            {
                this.PrintSignList = (ObservableCollection<Print_SignDto>)mResult.Data;
            }
            if (this.PrintSignList != null && this.PrintSignList.Count() > 0)
            {
                foreach (Print_SignDto mPrintsignItem in this.PrintSignList)
                {
                    // The first line is the area name after a "区域:" prefix; a null areaname leaves
                    // just the prefix.
                    string lineinfo1 = "区域:"+mPrintsignItem.areaname;
                    mPrintsignItem.lineinfo1 = lineinfo1;
                    string lineinfo2 = "";
                    if (!string.IsNullOrWhiteSpace(mPrintsignItem.cporder) && Convert.ToInt32(mPrintsignItem.cporder) > 0)
                    {
                        lineinfo2 += "出品单" + Convert.ToInt32(mPrintsignItem.cporder).ToString() + "份 ";
                    }
                    if (!string.IsNullOrWhiteSpace(mPrintsignItem.tcorder) && Convert.ToInt32(mPrintsignItem.tcorder) > 0)
                    {
                        lineinfo2 += "退厨" + Convert.ToInt32(mPrintsignItem.tcorder).ToString() + "份 ";
                    }
                    if (!string.IsNullOrWhiteSpace(mPrintsignItem.ccorder) && Convert.ToInt32(mPrintsignItem.ccorder) > 0)
                    {
                        lineinfo2 += "退厨财" + Convert.ToInt32(mPrintsignItem.ccorder).ToString() + "份 ";
                    }
                    if (!string.IsNullOrWhiteSpace(mPrintsignItem.qcorder) && Convert.ToInt32(mPrintsignItem.qcorder) > 0)
                    {
                        lineinfo2 += "请厨单" + Convert.ToInt32(mPrintsignItem.qcorder).ToString() + "份 ";
                    }
                    if (!string.IsNullOrWhiteSpace(mPrintsignItem.gqorder) && Convert.ToInt32(mPrintsignItem.gqorder) > 0)
                    {
                        lineinfo2 += "估清单" + Convert.ToInt32(mPrintsignItem.gqorder).ToString() + "份 ";
                    }
                    // Example: cporder "1", tcorder "3" and the rest blank give "出品单1份 退厨3份 ". If
                    // every count is blank or zero, the line is empty.
                    mPrintsignItem.lineinfo2 = lineinfo2;

                    this.BindPrintSignList.Add(mPrintsignItem);
                }
            }



            mParam = new kitchengetListDto();
            this.PrintSignList = new ObservableCollection<Print_SignDto>();


            mParam.opertype = "3";
            mResult = this.ApiPrintBll.kitchengetList(mParam);
            if (mResult.Success && mResult.Data != null)
            {
                this.PrintSignList = (ObservableCollection<Print_SignDto>)mResult.Data;
            }
            if (this.PrintSignList != null && this.PrintSignList.Count() > 0)
            {
                foreach (Print_SignDto mPrintsignItem in this.PrintSignList)
                {
                    // Label items get a single count. Their lineinfo1 property is not touched and
                    // keeps whatever the API returned.
                    string lineinfo1 = "";
                    if (!string.IsNullOrWhiteSpace(mPrintsignItem.btorder) && Convert.ToInt32(mPrintsignItem.btorder) > 0)
                    {
                        lineinfo1 += "即退标签" + Convert.ToInt32(mPrintsignItem.btorder).ToString() + "份 ";
                    }
                   
                    mPrintsignItem.lineinfo2 = lineinfo1;

                    this.BindLabelPrintSignList.Add(mPrintsignItem);
                }
            }



            // Loads the entries already assigned to tmpPrinter. On failure, CurrPrintSignList
            // stays the empty collection made earlier and no item is ticked.
            mResult = this.ApiPrintBll.PrintGetDetail(tmpPrinter);
            if (mResult.Success && mResult.Data != null)
            {
                this.CurrPrintSignList = (ObservableCollection<Print_SignDto>)mResult.Data;
            }
            if (this.CurrPrintSignList != null && this.CurrPrintSignList.Count() > 0)
            {
                if (this.BindPayPrintSignList != null && this.BindPayPrintSignList.Count() > 0)
                {
                    foreach (var item in BindPayPrintSignList)
                    {
                        // An item is ticked when any current entry has the same dishid. For
                        // example, current ids 4 and 7 tick every bound item with dishid 4 or 7,
                        // in all three lists, so one id can tick items in more than one list.
                        // Items with no match keep the IsSelected value they came with.
                        if (CurrPrintSignList.Where(c => c.dishid == item.dishid).Count() > 0)
                        {
                            item.IsSelected = true;
                        }
                    }
                }
                if (this.BindPrintSignList != null && this.BindPrintSignList.Count() > 0)
                {
                    foreach (var item in BindPrintSignList)
                    {
                        if (CurrPrintSignList.Where(c => c.dishid == item.dishid).Count() > 0)
                        {
                            item.IsSelected = true;
                        }
                    }
                }
                if (this.BindLabelPrintSignList != null && this.BindLabelPrintSignList.Count() > 0)
                {
                    foreach (var item in BindLabelPrintSignList)
                    {
                        if (CurrPrintSignList.Where(c => c.dishid == item.dishid).Count() > 0)
                        {
                            item.IsSelected = true;
                        }
                    }
                }
            }




        }
        #endregion

     
    
        #region 页面函数
        /// <summary>
        /// Closes without calling the API.
        /// </summary>
        private void CloseCommand_Click()
        {
            this.BaseClose();
        }
        /// <summary>
        /// Reads IsSelected straight from the bound items, so ticks made in the view since
        /// construction are included alongside the pre-ticked ones.
        /// </summary>
        private void OkCommand_Click()
        {
            if (this.CurrPrinter != null)
            {
                // Ids are appended in list order (pay, kitchen, label), each followed by a comma.
                // An id ticked in more than one list is written once per list.
                string kitchenids = "";
                if (BindPayPrintSignList!=null)
                {
                    if (BindPayPrintSignList.Where(c=>c.IsSelected==true).Count()>0)
                    {
                        foreach (var item in BindPayPrintSignList.Where(c => c.IsSelected == true))
                        {
                            kitchenids += item.dishid + ",";
                        }
                    }
                }
                if (BindPrintSignList != null)
                {
                    if (BindPrintSignList.Where(c => c.IsSelected == true).Count() > 0)
                    {
                        foreach (var item in BindPrintSignList.Where(c => c.IsSelected == true))
                        {
                            kitchenids += item.dishid + ",";
                        }
                    }
                }

                if (BindLabelPrintSignList != null)
                {
                    if (BindLabelPrintSignList.Where(c => c.IsSelected == true).Count() > 0)
                    {
                        foreach (var item in BindLabelPrintSignList.Where(c => c.IsSelected == true))
                        {
                            kitchenids += item.dishid + ",";
                        }
                    }
                }
                //去除末尾符号
                if (kitchenids.Length > 0)
                {
                    // Drops only the final comma. Example: ticked ids 5 and 9 give "5,9," and then
                    // "5,9". With nothing ticked, the string stays empty and no trim happens.
                    kitchenids = kitchenids.Substring(0, kitchenids.Length - 1);
                }

                // The same joined string is stored in both kitchenids and dishids.
                this.CurrPrinter.kitchenids =kitchenids;
                this.CurrPrinter.dishids = kitchenids;


                
            }

            // Sends CurrPrinter with false as the second argument. On failure the API message is
            // appended to the error text, and the method returns before closing, so the view stays
            // open.
            BusinessResult mResult = this.ApiPrintBll.ModiprintSet(this.CurrPrinter, false);
            if(mResult.Success)
            {
                CMessageBox.ShowOK( "保存成功", "", 3);
            }
            else
            {
                CMessageBox.ShowOK("保存失败" + mResult.Message, "", 3);
                return;
            }

            // Reached only after a successful save.
            this.BaseOKClose();
        }
        #endregion
      
    }
}
