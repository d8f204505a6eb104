/*
 * Holds one printer's checkout-receipt settings while the dialog is open and sends them to the
 * server. The constructor either adopts the settings object it is given or creates an empty one,
 * so CurrPrintSign is never null once construction finishes. The area, dish and category
 * sub-dialogs all receive that same CurrPrintSign instance. The OK command checks the name, stamps
 * fixed order flags and saves through kitchenadd. The delete command removes the setup through
 * kitchendel.
 */
using DravaTro.View.PrintManage;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.PrintModels;
using System.Windows.Input;

namespace DravaTro.ViewModel.PrintManage
{
    /// <summary>
    /// 结账单打印设置
    /// </summary>
    public class PayPrintSetViewModel : BaseViewModel
    {
        private IProductBusiness _prodBus = new ProductBusiness();//产品业务逻辑
        private IApiPrintBusiness _apiPrintBus = new ApiPrintBusiness();

        /// <summary>
        /// Backing fields for the tab-index properties below; each starts at 0 until the view sets
        /// it.
        /// </summary>
        private int _selTytpeHome;
        private int _tabcporderSelIndex;
        private int _tabtcorderSelIndex;
        private int _tabccorderSelIndex;
        private int _tabqcorderSelIndex;

        #region  属性
        public int TabPrinterTypeSelIndex//结账单 项目选项卡 默认开台
        {
            get { return _selTytpeHome; }
            set { _selTytpeHome = value; RaisePropertyChanged(() => TabPrinterTypeSelIndex); }
        }
        public int TabcporderSelIndex//是否打印 菜品目录
        {
            get { return _tabcporderSelIndex; }
            set { _tabcporderSelIndex = value; RaisePropertyChanged(() => TabcporderSelIndex); }
        }
        public int TabtcorderSelIndex//是否打印桌台
        {
            get { return _tabtcorderSelIndex; }
            set { _tabtcorderSelIndex = value; RaisePropertyChanged(() => TabtcorderSelIndex); }
        }
        public int TabccorderSelIndex//是否打印开台-员工
        {
            get { return _tabccorderSelIndex; }
            set { _tabccorderSelIndex = value; RaisePropertyChanged(() => TabccorderSelIndex); }
        }
        public int TabqcorderSelIndex//是否打印点菜-员工
        {
            get { return _tabqcorderSelIndex; }
            set { _tabqcorderSelIndex = value; RaisePropertyChanged(() => TabqcorderSelIndex); }
        }
        /// <summary>
        /// Controls which picker SelectProdDishCommand opens: 1 opens the dish list and 2 opens the
        /// category list. It starts at 1, so the dish picker opens unless the view changes it.
        /// </summary>
        private int _dishType = 1;//菜品模式   1=菜品模式，2=菜系模式
        public int DishType
        {
            get { return _dishType; }
            set
            {
                _dishType = value; RaisePropertyChanged(() => DishType);
            }
        }
        /// <summary>
        /// Is null only until the constructor runs, because both constructor branches assign an
        /// object. The commands then use it without null checks.
        /// </summary>
        private Print_SignDto _currPrintSign = null;
        public Print_SignDto CurrPrintSign
        {
            get { return _currPrintSign; }
            set
            {
                _currPrintSign = value;
                RaisePropertyChanged(() => CurrPrintSign);
            }
        }
        #endregion

        #region  方法

        /// <summary>
        /// A non-null tmpprintinfo is edited in place. Null gets a fresh, empty settings object,
        /// which is filled in as a new setup.
        /// </summary>
        public PayPrintSetViewModel(EnumOperateStatus operstatu, Print_SignDto tmpprintinfo)
        {
            if (tmpprintinfo != null)
            {
                CurrPrintSign = tmpprintinfo;//修改
            }
            else
            {
                CurrPrintSign = new Print_SignDto();
            }
        }
        #endregion

        #region Command

        /// <summary>
        /// 选择区域指令
        /// </summary>
        public ICommand SelectAreaCommand
        {
            get
            {
                // A new RelayCommand is built on every get. The second argument is MVVM Light's
                // keepTargetAlive flag, set to false here.
                return new RelayCommand(() =>
                {
                    // The area picker is always opened with the Add status and gets CurrPrintSign
                    // itself, whatever the status of this dialog.
                    var vview = new PrinterSelectAreaView(EnumOperateStatus.Add, CurrPrintSign);
                    bool? result = vview.ShowDialog(OwnerWindow);
                    if (result == false)
                    {
                        return;
                    }
                }, false);
            }
        }
        /// <summary>
        /// 选择菜品指令
        /// </summary>
        public ICommand SelectProdDishCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Only values 1 and 2 open a picker; any other DishType makes the command do
                    // nothing.
                    if (DishType == 1)
                    {
                        var vview = new PrinterSelectProductView(EnumOperateStatus.Edit, CurrPrintSign);
                        bool? result = vview.ShowDialog(OwnerWindow);
                        if (result == false)
                        {
                            return;
                        }
                        return;
                    }

                    if (DishType == 2)
                    {
                        // The category picker gets the same CurrPrintSign instance as the dish
                        // picker.
                        var vview = new PrinterSelectTypeView(EnumOperateStatus.Edit, CurrPrintSign);
                        bool? result = vview.ShowDialog(OwnerWindow);
                        if (result == false)
                        {
                            return;
                        }
                        return;
                    }
                }, false);
            }
        }
        /// <summary>
        /// 删除指令
        /// </summary>
        public ICommand DelCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Sends the current settings for deletion. The false argument is passed on to
                    // kitchendel unchanged.
                    BusinessResult result = _apiPrintBus.kitchendel(CurrPrintSign, false);
                    if (result.Success)
                    {
                        StyleCommon.CommControls.CMessageBox.CMessageBox.ShowOK("菜品删除成功!", "", 15);
                        // The dialog closes with an OK result only when the delete succeeds.
                        BaseOKClose();
                    }
                    else
                    {
                        // On failure the server's message is appended to the text and the dialog
                        // stays open.
                        StyleCommon.CommControls.CMessageBox.CMessageBox.Show("菜品删除失败!" + result.Message, StyleCommon.CommControls.CMessageBox.MessageType.ERROR);
                    }
                }, false);
            }
        }


        /// <summary>
        /// 取消指令
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    BaseClose();
                }, false);
            }
        }
        /// <summary>
        /// 确定指令
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // The operation type is always set to "add", even when an existing setup is
                    // being edited.
                    CurrPrintSign.opertype = "add";
                    // A name that is empty or only whitespace stops the save, so nothing is sent
                    // to the server.
                    if (string.IsNullOrWhiteSpace(CurrPrintSign.name))
                    {
                        StyleCommon.CommControls.CMessageBox.CMessageBox.Show("请输入打印机名称!", StyleCommon.CommControls.CMessageBox.MessageType.ERROR);
                        return;
                    }
                    // These flags get the same fixed values on every save. The tab-index
                    // properties are not read here, so tab selections in the view do not change
                    // what is stored.
                    CurrPrintSign.btorder = "0";
                    CurrPrintSign.cporder = "1";
                    CurrPrintSign.tcorder = "0";
                    CurrPrintSign.ccorder = "1";
                    CurrPrintSign.qcorder = "1";
                    CurrPrintSign.gqorder = "1";
                    CurrPrintSign.ztorder = "1";
                    // Saves the whole CurrPrintSign object, including any areas or dishes chosen
                    // in the sub-dialogs.
                    BusinessResult result = _apiPrintBus.kitchenadd(CurrPrintSign, false);
                    if (result.Success)
                    {
                        StyleCommon.CommControls.CMessageBox.CMessageBox.ShowOK("菜品设置保存成功!", "", 3);
                        BaseOKClose();
                    }
                    else
                    {
                        // On failure the dialog stays open. The server's message is shown in the
                        // same kind of box as a success message.
                        StyleCommon.CommControls.CMessageBox.CMessageBox.ShowOK("菜品设置保存失败!" + result.Message, "", 3);
                    }
                }, false);
            }
        }

        #endregion
    }
}
