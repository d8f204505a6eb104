/*
 * Backs the dish-category picker for a print label: it holds the label, a list of chosen
 * categories and a select-all flag, and closes through OK or Cancel. The constructor only stores
 * the label, swapping a null one for a new empty Print_SignDto. SelectTypeList starts empty, and
 * nothing in this class loads or preselects categories.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Models.DtoModels;
using Models.PrintModels;
using ViewModelHelper = DravaTro.ViewModelHelper.BaseHelper;
using GalaSoft.MvvmLight.Command;
using StyleCommon.CommControls.CMessageBox;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;


namespace DravaTro.ViewModel.PrintManage
{
    /// <summary>选择类别页面对应的视图数据类</summary>
    public class PrinterSelectTypeViewModel : BaseViewModel
    {

        #region 变量
        private IProductBusiness productBusiness = new ProductBusiness();
        private IApiPrintBusiness printBusiness = new ApiPrintBusiness();

        /// <summary>查询类型串</summary>
        public string sQryTypeInfo = "";

        /// <summary>
        /// Starts as an empty collection that this class never fills itself.
        /// </summary>
        private ObservableCollection<t_bi_typeDto> selectTypeList = new ObservableCollection<t_bi_typeDto>();
        #endregion

        #region 属性
        /// <summary> 已选中的类型列表信息 </summary>
        public ObservableCollection<t_bi_typeDto> SelectTypeList
        {
            get { return selectTypeList; }
            set
            {
                // Replacing the whole collection raises a change so bound lists pick up the new
                // instance.
                selectTypeList = value;
                RaisePropertyChanged(() => SelectTypeList);
            }
        }

        /// <summary> 当前打印标签 </summary>
        private Print_SignDto currPrintSign;
        /// <summary> 当前打印标签,如果未传入，则为新的空标签 </summary>
        public Print_SignDto CurrPrintSign
        {
            get { return currPrintSign; }
            set { currPrintSign = value; RaisePropertyChanged(() => CurrPrintSign); }
        }

        /// <summary>全选标识</summary>
        private bool checkAll;
        /// <summary>全选标识</summary>
        public bool bCheckAll
        {
            set { checkAll = value; RaisePropertyChanged(() => bCheckAll); }

            get { return checkAll; }
        }
        #endregion

        #region 命令

        /// <summary>取消命令</summary>
        public ICommand CancelCommand
        {
            get
            {
                // Each read of CancelCommand or OkCommand builds a new RelayCommand with no
                // CanExecute check.
                return new RelayCommand(
                    CancelCommandExecute);
            }
        }

        /// <summary>选择打印类别处理</summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(
                    OkCommandExecute);
            }
        }
        #endregion

        #region 构造函数

        /// <summary>当前操作类别构造函数 </summary>
        /// <param name="operstatu">操作状态（新增、修改）</param>
        /// <param name="CurrPrint_SignDto">当前操作的打印标签</param>
        public PrinterSelectTypeViewModel(EnumOperateStatus operstatu
            , Print_SignDto CurrPrint_SignDto)
        {
            if (CurrPrint_SignDto == null)
            {
                // A null label is swapped for an empty one so bindings against CurrPrintSign
                // always have an object to read.
                CurrPrint_SignDto = new Print_SignDto();
            }
            this.CurrPrintSign = CurrPrint_SignDto;
        }
        #endregion

        #region 操作

        /// <summary>取消选择</summary>
        private void CancelCommandExecute()
        {
            // Cancel closes through BaseClose and leaves SelectTypeList and bCheckAll as they are.
            this.BaseClose();
        }

        /// <summary>确定选择</summary>
        private void OkCommandExecute()
        {
            // OK closes without copying the chosen categories onto CurrPrintSign; SelectTypeList
            // and bCheckAll stay on the instance.
            this.BaseOKClose();
        }

        #endregion
    }
}
