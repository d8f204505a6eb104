/*
 * Edits one cashier-area print setting and either saves it to the print service or deletes it.
 * Every command works on the single CurrPrintSign object held by the view model: the constructor
 * sets it, the area, dish and category pickers receive it, and the OK and delete handlers send it
 * through the print API. Validation happens only in the OK handler, which checks that the area
 * name is filled in before saving.
 */
using DravaTro.View.PrintManage;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using log4net;
using Models.DtoModels;
using Models.PrintModels;
using Newtonsoft.Json;
using StyleCommon.CommControls.CMessageBox;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DravaTro.ViewModel.PrintManage
{
    /// <summary>
    /// View model for the cashier-area print settings dialog. CurrPrintSign is the one shared state
    /// that every command reads or passes on.
    /// </summary>
    public class PayPrintSetViewModel : BaseViewModel
    {
        #region 属性

        private int _TabPrinterTypeSelIndex;

        /// <summary>
        /// Each of these tab index setters raises PropertyChanged, so a bound tab control follows
        /// the value. The OK handler does not read these indexes when it sets the order fields.
        /// </summary>
        public int TabPrinterTypeSelIndex
        {
            get { return _TabPrinterTypeSelIndex; }
            set { _TabPrinterTypeSelIndex = value; this.RaisePropertyChanged(() => TabPrinterTypeSelIndex); }
        }

        private int _TabcporderSelIndex;

        public int TabcporderSelIndex
        {
            get { return _TabcporderSelIndex; }
            set { _TabcporderSelIndex = value; this.RaisePropertyChanged(() => TabcporderSelIndex); }
        }

        private int _TabtcorderSelIndex;

        public int TabtcorderSelIndex
        {
            get { return _TabtcorderSelIndex; }
            set { _TabtcorderSelIndex = value; this.RaisePropertyChanged(() => TabtcorderSelIndex); }
        }

        private int _TabccorderSelIndex;

        public int TabccorderSelIndex
        {
            get { return _TabccorderSelIndex; }
            set { _TabccorderSelIndex = value; this.RaisePropertyChanged(() => TabccorderSelIndex); }
        }

        private int _TabqcorderSelIndex;

        public int TabqcorderSelIndex
        {
            get { return _TabqcorderSelIndex; }
            set { _TabqcorderSelIndex = value; this.RaisePropertyChanged(() => TabqcorderSelIndex); }
        }


        /// <summary>2当前Tab页标志；  1：菜品  2：菜品分类 </summary>
        private int _DishType = 1;

        /// <summary>2当前Tab页标志；  1：菜品  2：菜品分类 </summary>
        public int DishType
        {
            get { return _DishType; }
            set { _DishType = value;this.RaisePropertyChanged(() => DishType); }
        }

        /// <summary>2获取或设置 厨打设置 </summary>
        private Print_SignDto _CurrPrintSign;

        /// <summary>2获取或设置 厨打设置 </summary>
        public Print_SignDto CurrPrintSign
        {
            get { return _CurrPrintSign; }
            set { _CurrPrintSign = value; this.RaisePropertyChanged(() => CurrPrintSign); }
        }



        #endregion

        #region 实例化

        /// <summary>2 初始化一个新的实例 </summary>
        /// <param name="operstatu">操作状态</param>
        /// <param name="tmpprintinfo">打印机厨打设置</param>
        public PayPrintSetViewModel(EnumOperateStatus operstatu, Print_SignDto tmpprintinfo)
        {
            // A null argument is replaced with an empty Print_SignDto, so CurrPrintSign is never
            // null and the command handlers dereference it without checking.
            if (tmpprintinfo != null)
            {
                CurrPrintSign = tmpprintinfo;
            }
            else
            {
                CurrPrintSign = new Print_SignDto();
            }
        }
        #endregion

        #region 命令

        /// <summary>2取消按钮 </summary>
        public ICommand CancelCommand
        {
            get
            {
                // Each read of a command property returns a new RelayCommand instance. None of
                // them is given a CanExecute, so the buttons are always enabled.
                return new RelayCommand(CancelCommandMethod);
            }
        }

        /// <summary>2确定 </summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(OkCommandMethod);
            }
        }

        /// <summary>2选择区域设置</summary>
        public ICommand SelectAreaCommand
        {
            get
            {
                return new RelayCommand(SelectAreaCommandMehod);
            }
        }

        /// <summary>2选择菜品或菜品分类</summary>
        public ICommand SelectProdDishCommand
        {
            get
            {
                return new RelayCommand(SelectProdDishCommandMehod);
            }
        }

        /// <summary>2删除 </summary>
        public ICommand DelCommand
        {
            get
            {
                return new RelayCommand(DelCommandMehod);
            }
        }
        #endregion

        /// <summary>
        /// Each dialog instance creates its own business objects. Only _webPrintApi is used by the
        /// handlers here.
        /// </summary>
        private IProductBusiness _prodBll = new ProductBusiness();
        private IApiPrintBusiness _webPrintApi = new ApiPrintBusiness();
        #region 方法

        /// <summary>2选择区域设置事件 </summary>
        private void SelectAreaCommandMehod()
        {
            // The area picker receives the same CurrPrintSign reference that the OK and delete
            // handlers later send.
            bool? dialogresult = new PrinterSelectAreaView(EnumOperateStatus.Modi, this.CurrPrintSign).ShowDialog(this.OwnerWindow);
            if (dialogresult == false)
            {
                return;
            }

        }

        /// <summary>2删除</summary>
        private void DelCommandMehod()
        {
            // The current settings object is passed to the delete call. On success the dialog
            // closes through BaseOKClose. On failure the service message is shown and the dialog
            // stays open, so the user can try again.
            BusinessResult temdel = _webPrintApi.kitchendel(this.CurrPrintSign, false);
            if (temdel.Success)
            {
                CMessageBox.ShowOK("删除成功", "", 15);
                BaseOKClose();
            }
            else
            {
                CMessageBox.Show("删除失败：" + temdel.Message, 3, "");
            }
        }

        /// <summary>2选择菜品或分类</summary>
        private void SelectProdDishCommandMehod()
        {
            bool? dialogresult;
            // DishType picks the picker to open: 1 opens the dish list and 2 opens the category
            // list, both given CurrPrintSign. Any other value opens nothing.
            if (DishType==1)
            {
                 dialogresult = new PrinterSelectProductView(EnumOperateStatus.Add, this.CurrPrintSign).ShowDialog(this.OwnerWindow);
                if (dialogresult == false)
                {
                    return;
                }
            }
            else if (DishType==2)
            {
                dialogresult = new PrinterSelectTypeView(EnumOperateStatus.Add, this.CurrPrintSign).ShowDialog(this.OwnerWindow);
                if (dialogresult == false)
                {
                    return;
                }
            }
           
        }

        /// <summary>2取消按钮触发 </summary>
        private void CancelCommandMethod()
        {
            this.BaseClose();
        }

        /// <summary>2确定按钮触发 </summary>
        private void OkCommandMethod()
        {
            // opertype is assigned before validation, so it stays set on the object even when a
            // missing name makes the method return early.
            CurrPrintSign.opertype = "3";
            // An empty or whitespace-only name stops the save and leaves the dialog open. For
            // example, "  " fails this check.
            if (string.IsNullOrWhiteSpace(CurrPrintSign.name))
            {
                CMessageBox.Show("区域名称必须填写!", 3, "");
                return;
            }

            //默认1
            CurrPrintSign.btorder = "1";
            CurrPrintSign.cporder = "1";
            CurrPrintSign.tcorder = "1";
            CurrPrintSign.ccorder = "1";
            CurrPrintSign.qcorder = "1";
            CurrPrintSign.gqorder = "1";
            CurrPrintSign.ztorder = "1";
            CurrPrintSign.zcorder = "1";
            // The save and delete calls both pass false as their second argument. The returned
            // BusinessResult decides which message is shown.
            BusinessResult tmpupdate = _webPrintApi.kitchenadd(this.CurrPrintSign, false);
            if (tmpupdate.Success)
            {
                CMessageBox.ShowOK("收银区域设置成功", "", 3);
            }
            else
            {
                CMessageBox.ShowOK("收银区域设置失败：" + tmpupdate.Message, "", 3);
                return;
            }

            // This close runs only after a successful save, so a failed kitchenadd leaves the
            // dialog open.
            BaseOKClose();
        }
        #endregion
    }
}
