/*
 * Edits one Print_SignDto record for a pay print setting, letting the user pick areas and either
 * products or product types through child views. It then saves the record with kitchenadd or
 * deletes it with kitchendel. Every picker and both service calls work on the single CurrPrintSign
 * object, which is never null after construction. Saving first stamps opertype with the literal
 * "3", then requires a non-blank name. Only a successful save or delete closes the dialog with an
 * OK result.
 */
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.Common;
using ComBusinessLayer.WebApiBusiness;
using ComBusinessLayer.IWebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using DravaTro.View.PrintManage;
using ComBusinessLayer.BaseBusiness;
using Models.PrintModels;
using Models;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.ViewModel.PrintManage
{
    public class PayPrintSetViewModel : BaseViewModel
    {

        /// <summary>
        /// Selected tab index bound from the view; like the other four tab index properties, it is
        /// stored and announced but never read by this class.
        /// </summary>
        private int _tabprintertype_selindex;
        public int TabPrinterTypeSelIndex
        {
            get { return this._tabprintertype_selindex; }
            set { this._tabprintertype_selindex = value; RaisePropertyChanged(() => TabPrinterTypeSelIndex); }
        }

        private int _tabcporder_selindex;
        public int TabcporderSelIndex
        {
            get { return this._tabcporder_selindex; }
            set { this._tabcporder_selindex = value; RaisePropertyChanged(() => TabcporderSelIndex); }
        }

        private int _tabtcorder_selindex;
        public int TabtcorderSelIndex
        {
            get { return this._tabtcorder_selindex; }
            set { this._tabtcorder_selindex = value; RaisePropertyChanged(() => TabtcorderSelIndex); }
        }

        private int _tabccorder_selindex;
        public int TabccorderSelIndex
        {
            get { return this._tabccorder_selindex; }
            set { this._tabccorder_selindex = value; RaisePropertyChanged(() => TabccorderSelIndex); }
        }

        private int _tabqcorder_selindex;
        public int TabqcorderSelIndex
        {
            get { return this._tabqcorder_selindex; }
            set { this._tabqcorder_selindex = value; RaisePropertyChanged(() => TabqcorderSelIndex); }
        }


        /// <summary>
        /// Selects the picker opened by SelectProdDish: 1 (initial value) for products, 2 for
        /// product types; other values leave the command without effect.
        /// </summary>
        private int _dishType = 1;
        public int DishType
        {
            get { return this._dishType; }
            set { this._dishType = value; RaisePropertyChanged(() => DishType); }
        }


        private Models.PrintModels.Print_SignDto _currprintsign;
        public Models.PrintModels.Print_SignDto CurrPrintSign
        {
            get { return this._currprintsign; }
            set { this._currprintsign = value; RaisePropertyChanged(() => CurrPrintSign); }
        }

        private IProductBusiness productBusiness = new ProductBusiness();
        /// <summary>
        /// Performs both the save and the delete of CurrPrintSign.
        /// </summary>
        private IApiPrintBusiness printBandRelBusiness = new ApiPrintBusiness();

        /// <summary>
        /// When no record is passed in, an empty Print_SignDto is created so later commands never
        /// dereference null.
        /// </summary>
        public PayPrintSetViewModel(EnumOperateStatus operstatu, Print_SignDto tmpprintinfo)
        {
            if (tmpprintinfo != null)
            {
                this.CurrPrintSign = tmpprintinfo;
            }
            else
            {
                this.CurrPrintSign = new Print_SignDto();
            }
        }
        #region 命令

        /// <summary>
        /// A fresh RelayCommand is returned on each property read; without a CanExecute predicate,
        /// all five commands are always executable.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand(Cancel); }
        }
        public ICommand OkCommand
        {
            get { return new RelayCommand(OK); }
        }
        public ICommand SelectAreaCommand
        {
            get { return new RelayCommand(SelectAreaInfo); }
        }
        public ICommand SelectProdDishCommand
        {
            get { return new RelayCommand(SelectProdDish); }
        }
        public ICommand DelCommand
        {
            get { return new RelayCommand(Delete); }
        }
        #endregion

        #region 实现
        private void SelectAreaInfo()
        {
            // Passing the live CurrPrintSign reference means changes the area view makes to it
            // carry through to a later OK.
            new PrinterSelectAreaView(EnumOperateStatus.Modify, this.CurrPrintSign).ShowDialog(this.OwnerWindow);
        }

        private void Delete()
        {
            // Success confirms and closes with an OK result; failure appends the service message
            // to the error text and leaves the dialog open.
            BusinessResult resultinfo = printBandRelBusiness.kitchendel(CurrPrintSign, false);
            if (resultinfo.Success == true)
            {
                CMessageBox.ShowOK(StyleCommon.Resourses.Resx.StrRes.KitCgDeleted, "", 15);
                //关闭当前窗口
                this.BaseOKClose();
            }
            else
            {
                CMessageBox.Show(StyleCommon.Resourses.Resx.StrRes.KitDeleteFail + ":" + resultinfo.Message, 3, "");
            }
        }

        private void SelectProdDish()
        {
            if (this.DishType == 1)
            {
                new PrinterSelectProductView(EnumOperateStatus.Add, this.CurrPrintSign).ShowDialog(this.OwnerWindow);
            }
            else if (this.DishType == 2)
            {
                new PrinterSelectTypeView(EnumOperateStatus.Add, this.CurrPrintSign).ShowDialog(this.OwnerWindow);
            }
        }

        private void Cancel()
        {
            this.BaseClose();
        }


        private void OK()
        {
            // Set ahead of validation, so a rejected save still leaves opertype as "3" on the
            // shared record.
            this.CurrPrintSign.opertype = "3";
            // Blank or whitespace-only names abort the save without contacting the service.
            if (string.IsNullOrWhiteSpace(this.CurrPrintSign.name))
            {
                CMessageBox.Show(StyleCommon.Resourses.Resx.StrRes.TempNameEmpty, 3, "");
                return;
            }

            BusinessResult resultinfo = printBandRelBusiness.kitchenadd(CurrPrintSign, false);
            if (resultinfo.Success == true)
            {
                CMessageBox.ShowOK(StyleCommon.Resourses.Resx.StrRes.UpSuccess, "", 3);
            }
            else
            {
                // On a failed save the method returns here, so BaseOKClose runs only after a
                // successful save.
                CMessageBox.ShowOK(StyleCommon.Resourses.Resx.StrRes.KitAddFail + ":" + resultinfo.Message, "", 3);
                return;
            }
            this.BaseOKClose();
        }
        #endregion
    }
}
