/*
 * Backs a reason dialog whose prompt, title and list of saved reasons depend on the type code
 * passed to the constructor. Picking a saved reason copies its text into Remark. Confirming stores
 * a Remark not yet saved for that type and then closes. Deleting a reason reloads the list from
 * storage.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using DravaTro.ViewModelHelper;
using GalaSoft.MvvmLight.Command;
using Models;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;

namespace DravaTro.ViewModel.TakeoutOrderManage
{
    public class TakeoutOrderReasonViewModel : BaseViewModel
    {
        private IReasonBusiness reasonBusiness = new ReasonBusiness();
        /// <summary>
        /// The type code is stored before onwork runs because both the prompt text and the reason
        /// query read it.
        /// </summary>
        public TakeoutOrderReasonViewModel(String typeid)
        {
            this.typeid = typeid;
            onwork();
        }

        private ObservableCollection<t_bi_reason_infoDto> reasonInfoList;

        public ObservableCollection<t_bi_reason_infoDto> ReasonInfoList
        {
            get { return reasonInfoList; }
            set { reasonInfoList = value; RaisePropertyChanged("ReasonInfoList"); }
        }

        private string remark;

        public string Remark
        {
            get { return remark; }
            set { remark = value; RaisePropertyChanged("Remark"); }
        }

        private string content;

        public string Content
        {
            get { return content; }
            set { content = value; this.RaisePropertyChanged("Content"); }
        }

        private string typeid;
        private void onwork()
        {
            // Codes 1 to 4 each set a prompt and a title; any other code leaves Content and
            // WinTitle as they were but still loads that code's reasons.
            switch (this.typeid)
            {
                case "1":
                    this.Content = "填写备注内容：";
                    this.WinTitle = "退菜原因";
                    break;
                case "2":
                    this.Content = "请选择退菜原因：";
                    this.WinTitle = "退菜原因";
                    break;
                case "3":
                    this.Content = "填写备注内容：";
                    this.WinTitle = "取消原因";
                    break;
                case "4":
                    this.Content = "填写税局拒开发票原因：";
                    this.WinTitle = "原因";
                    break;
            }
            this.ReasonInfoList = this.reasonBusiness.QueryReasonList(this.typeid).ToObservableCollection();
        }

        public ICommand CheckReasonCommand
        {
            get { return new RelayCommand<t_bi_reason_infoDto>(OnExecuteCheckReason); }
        }

        /// <summary>
        /// 选中原因
        /// </summary>
        private void OnExecuteCheckReason(t_bi_reason_infoDto model)
        {
            // This overwrites whatever the user typed, so choosing a saved reason replaces the
            // free text rather than adding to it.
            this.Remark = model.value;
        }
        public ICommand OkCommand
        {
            get { return new RelayCommand(OnExecuteOk); }
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void OnExecuteOk()
        {
            // Blank or whitespace-only text shows a warning and keeps the dialog open.
            if (string.IsNullOrWhiteSpace(this.Remark))
            {
                CMessageBox.Show("请先填写原因再操作哦~", 3);
                return;
            }
            // The existence check uses both the text and the type, so the same wording can be
            // saved once under each type. An existing match is not saved again, but the dialog
            // still closes.
            if (!this.reasonBusiness.IsExistReason(this.Remark, this.typeid))
            {
                //新增备注原因记录表
                t_bi_reason_infoDto mdl = new t_bi_reason_infoDto()
                {
                    sid = ComBusinessLayer.BaseBusiness.CommBusiness.SID,
                    spid = ComBusinessLayer.BaseBusiness.CommBusiness.SPID,
                    code = CommBusiness.GetVarcharPrimaryID(),
                    status = (int)StatusType.有效数据,
                    typeid = this.typeid,
                    value = this.Remark
                };
                this.reasonBusiness.InsertReason(mdl);
            }
            this._OkcloseAction();
        }

        public ICommand DeleteReasonCommand
        {
            get { return new RelayCommand<t_bi_reason_infoDto>(OnExecuteDelete); }
        }

        /// <summary>
        /// 删除原因
        /// </summary>
        private void OnExecuteDelete(t_bi_reason_infoDto model)
        {
            this.reasonBusiness.DeleteReason(model.id, model.code);
            // The list is queried again rather than the item being removed locally, so the view
            // shows exactly what remains stored.
            this.ReasonInfoList = this.reasonBusiness.QueryReasonList(this.typeid).ToObservableCollection();
        }
    }
}
