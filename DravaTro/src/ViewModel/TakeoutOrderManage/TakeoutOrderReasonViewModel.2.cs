/*
 * Backs a dialog where the user picks or types a reason for a sale action, keyed by the reason
 * type id given to the constructor. The constructor stores that id and calls Init, which sets the
 * prompt and window title for one of four known types and loads the saved reasons of that type.
 * Picking a listed reason copies its text into Remark. Ok requires a non-blank Remark, saves it as
 * a new reason of this type unless the same text already exists, then closes the dialog. Deleting
 * a reason removes it and reloads the list.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System.Collections.ObjectModel;
using System.Windows.Input;
namespace DravaTro.ViewModel.TakeoutOrderManage
{
    public class TakeoutOrderReasonViewModel : BaseViewModel
    {
        #region 属性
        private ObservableCollection<t_bi_reason_infoDto> _ReasonInfoList;
        public ObservableCollection<t_bi_reason_infoDto> ReasonInfoList
        {
            get { return _ReasonInfoList; }
            set
            {
                _ReasonInfoList = value;
                this.RaisePropertyChanged(nameof(ReasonInfoList));
            }
        }
        private string _Remark;
        public string Remark
        {
            get { return _Remark; }
            set
            {
                _Remark = value;
                this.RaisePropertyChanged(nameof(Remark));
            }
        }
        private string _Content;
        public string Content
        {
            get { return _Content; }
            set
            {
                _Content = value;
                this.RaisePropertyChanged(nameof(Content));
            }
        }
        /// <summary>
        /// Set once in the constructor and used as the filter for every query, existence check and
        /// insert below.
        /// </summary>
        private string TypeId;
        #endregion
        #region 命令
        /// <summary>
        /// Each read builds a new RelayCommand; the view passes the clicked reason row as the
        /// parameter.
        /// </summary>
        public ICommand CheckReasonCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand<t_bi_reason_infoDto>(CheckReason);
            }
        }
        public ICommand OkCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(Ok);
            }
        }
        public ICommand DeleteReasonCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand<t_bi_reason_infoDto>(DeleteReason);
            }
        }
        #endregion
        #region 服务接口
        private IReasonBusiness _iReasonBusiness = new ReasonBusiness();
        #endregion
        public TakeoutOrderReasonViewModel(string typeid)
        {
            TypeId = typeid;
            Init();
        }
        private void Init()
        {
            // An id that matches none of the four types leaves Content and WinTitle unset, but the
            // reason list still loads.
            if(TypeId== CommAppConfig.Reason.SalePrintReason)
            {
                Content = "请输入“打印原因”";
                WinTitle = "打印原因";
            }
            else if(TypeId == CommAppConfig.Reason.SaleDeleteReason)
            {
                Content = "请输入“退款原因”";
                WinTitle = "退款原因";
            }
            else if (TypeId == CommAppConfig.Reason.SaleDiscountReason)
            {
                Content = "请输入“折扣原因”";
                WinTitle = "折扣原因";
            }
            else if (TypeId == CommAppConfig.Reason.SaleGiftReason)
            {
                Content = "请输入“赠送原因”";
                WinTitle = "赠送原因";
            }
           
            var temp=_iReasonBusiness.QueryReasonList(TypeId);
            // The whole collection is replaced, so the setter raises change notification for the
            // bound list.
            ReasonInfoList = temp.ToObservableCollection();
        }
        private void CheckReason(t_bi_reason_infoDto entity)
        {
            // Overwrites whatever the user had typed in Remark.
            Remark = entity.value;
        }
        private void Ok()
        {
            // Blank or whitespace-only text shows a message and returns, so nothing is saved and
            // the dialog stays open.
            if (string.IsNullOrWhiteSpace(Remark))
            {
                CMessageBox.Show("请输入“备注描述”", 3);
                return;
            }
            // Only new text is stored, as an active row (status 1) with a freshly generated code.
            if (!_iReasonBusiness.IsExistReason(Remark, TypeId))
            {
                t_bi_reason_infoDto entity = new t_bi_reason_infoDto
                {
                    sid = CommBusiness.SID,
                    spid = CommBusiness.SPID,
                    code = CommBusiness.GetVarcharPrimaryID(),
                    status = 1,
                    typeid = TypeId,
                    value = Remark
                };
                _iReasonBusiness.InsertReason(entity);
            }
            // Runs whether or not a row was inserted.
            _OkcloseAction();
        }
        private void DeleteReason(t_bi_reason_infoDto entity)
        {
           // The list is re-queried rather than edited in place, so it matches the stored data;
           // Remark is not cleared even if it held the deleted text.
           _iReasonBusiness.DeleteReason(entity.id,entity.code);
           var temp= _iReasonBusiness.QueryReasonList(TypeId);
           ReasonInfoList = temp.ToObservableCollection();
        }
    }
}
