/*
 * Holds the print sign being edited and a list of product types for a type-selection view. Its OK
 * and Cancel commands close the view through the base class's BaseOKClose and BaseClose. The
 * constructor only stores the sign, putting an empty Print_SignDto in place of null. The type list
 * starts as an empty collection, and nothing here fills it.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DtoModels;
using Models.PrintModels;
using StyleCommon.CommControls.CMessageBox;
using System.Collections.ObjectModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;

namespace DravaTro.ViewModel.PrintManage
{
    public class PrinterSelectTypeViewModel : BaseViewModel
    {
        private IProductBusiness _ProductBusiness = new ProductBusiness();

        //打印管理
        IApiPrintBusiness _ApiPrintBusiness = new ApiPrintBusiness();

        public string sQryTypeInfo = "";

        /// <summary>
        /// Initialized at declaration, so readers get an empty collection rather than null until
        /// something assigns a new one.
        /// </summary>
        private ObservableCollection<t_bi_typeDto> _SelectTypeList = new ObservableCollection<t_bi_typeDto>();
        public ObservableCollection<t_bi_typeDto> SelectTypeList
        {
            get { return _SelectTypeList; }
            set
            {
                _SelectTypeList = value;
                base.RaisePropertyChanged(() => SelectTypeList);
            }
        }


        private Print_SignDto _CurrPrintSign;
        public Print_SignDto CurrPrintSign
        {
            get { return this._CurrPrintSign; }
            set
            {
                this._CurrPrintSign = value;
                base.RaisePropertyChanged(() => CurrPrintSign);
            }
        }

       

        private bool _bCheckAll;
        public bool bCheckAll
        {
            get { return this._bCheckAll; }
            set
            {
                this._bCheckAll = value;
                base.RaisePropertyChanged(() => bCheckAll);
            }
        }


        public PrinterSelectTypeViewModel(EnumOperateStatus operstatu, Print_SignDto CurrPrint_SignDto)
        {
            // A null sign becomes an empty one, so CurrPrintSign is not null when construction
            // ends.
            if (CurrPrint_SignDto == null)
            {
                CurrPrint_SignDto = new Print_SignDto();
            }

            CurrPrintSign = CurrPrint_SignDto;
        }

        #region 取消
        public ICommand CancelCommand
        {
            get { return new RelayCommand(CancelCommand_Method); }
        }

        private void CancelCommand_Method()
        {
            BaseClose();

        }
        #endregion

        #region 确定事件
        public ICommand OkCommand
        {
            get { return new RelayCommand(OkCommand_Method); }
        }
        /// <summary>
        /// Each get returns a new RelayCommand. OK differs from Cancel only in calling BaseOKClose
        /// instead of BaseClose.
        /// </summary>
        private void OkCommand_Method()
        {
            BaseOKClose();
        }
        #endregion
    }
}
