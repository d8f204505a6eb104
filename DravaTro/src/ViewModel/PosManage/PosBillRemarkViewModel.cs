/*
 * Holds the state of a bill-remark dialog. The constructor loads the bill-remark reasons and ticks
 * those whose value matches a piece of the comma-separated remark passed in; any other pieces are
 * added as entries that are already ticked. The view toggles entries through SelectedCommand and
 * edits free text through Remark. GetRemark then builds one comma-separated string from the ticked
 * values plus the typed text, so its result can be passed back to the constructor to restore the
 * same ticks. OK and Cancel only close the dialog; neither one builds the remark.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DravaTro.ViewModel.PosManage
{
    public class PosBillRemarkViewModel : BaseViewModel
    {
        #region Data
        private IParamBusiness paramBus = new ParamBusiness();
        private ComBusinessLayer.IBaseBusiness.IReasonBusiness reasonBus = new ComBusinessLayer.BaseBusiness.ReasonBusiness();
        private IUserBusiness userBus = new ComBusinessLayer.BaseBusiness.UserBusiness();
        private ISaleDetailTmpBusiness saleDetailTmpBus = new ComBusinessLayer.BaseBusiness.SaleDetailTmpBusiness();
        private ISaleMasterTmpBusiness saleMasterTmpBus = new ComBusinessLayer.BaseBusiness.SaleMasterTmpBusiness();
        /// <summary>
        /// 备注原因集合
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<t_bi_reason_infoDto> _ReasonList;

        /// <summary>
        /// Bound list of tickable entries; after construction it may also hold entries built from
        /// earlier free text, not only the loaded reasons.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<t_bi_reason_infoDto> ReasonList
        {
            get { return _ReasonList; }
            set
            {
                _ReasonList = value;
                RaisePropertyChanged(() => ReasonList);
            }
        }
        /// <summary>
        /// 选中的原因
        /// </summary>
        private t_bi_reason_infoDto _SelectReason;

        public t_bi_reason_infoDto SelectReason
        {
            get { return _SelectReason; }
            set
            {
                _SelectReason = value;
                RaisePropertyChanged(() => SelectReason);
            }
        }

        /// <summary>
        /// 手动输入的备注
        /// </summary>
        private string _Remark;

        /// <summary>
        /// Free text typed in the dialog; GetRemark reads it but it is never added to ReasonList.
        /// </summary>
        public string Remark
        {
            get { return _Remark; }
            set
            {
                _Remark = value;
                RaisePropertyChanged(() => Remark);
            }
        }

        #endregion


        #region 构造函数
        /// <summary>
        /// 取消
        /// </summary>
        public System.Windows.Input.ICommand CancelCommand
        {
            // A new RelayCommand is created on every read of the property.
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(() => this.ActionCanCel(), false); }
        }
        /// <summary>
        /// 确认
        /// </summary>
        public System.Windows.Input.ICommand OkCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(() => this.ActionOk(), false); }
        }
        /// <summary>
        /// 选择
        /// </summary>
        public System.Windows.Input.ICommand SelectedCommand
        {
            // Passes the clicked item as the command parameter to ActionSelectedCommand.
            get { return new GalaSoft.MvvmLight.Command.RelayCommand<object>(o => this.ActionSelectedCommand(o), false); }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="remark">备注</param>
        public PosBillRemarkViewModel(string remark)
        {
            //初始化备注原因数据
            ReasonList = DravaTro.ViewModelHelper.BaseHelper.ToObservableCollection(reasonBus.QueryReasonList(Constants.ReasonBillRemark));
            List<string> tempRemarks = new List<string>();
            //勾选已选中的
            if (!string.IsNullOrWhiteSpace(remark))
            {
                // Pieces are matched exactly with no trimming, so in "A, B" the piece " B" does
                // not match a reason whose value is "B" and becomes its own entry.
                var arr = remark.Split(',');
                for (int i = 0; i < arr.Length; i++)
                {
                    // Example: with reasons A and B loaded and remark "A,foo", A is ticked and
                    // "foo" is kept for the loop below.
                    var model = ReasonList.FirstOrDefault(c => c.value == arr[i]);
                    if (model != null)
                    {
                        model.IsSelected = true;
                    }
                    else
                        tempRemarks.Add(arr[i]);
                }
            }
            if (tempRemarks.Count > 0)
            {
                for (int i = 0;i<tempRemarks.Count;i++)
                {
                    // Unmatched pieces are appended as ticked entries, so earlier free text shows
                    // again as a tickable item.
                    ReasonList.Add(new t_bi_reason_infoDto() { IsSelected = true, value = tempRemarks[i].ToString() });
                }
            }
        }
        #endregion
        #region 方法
        /// <summary>
        /// 退出事件
        /// </summary>
        private void ActionCanCel()
        {
            this.BaseClose();
        }
        /// <summary>
        /// 确认事件
        /// </summary>
        private void ActionOk()
        {
            // Only closes the dialog; the remark string is produced when GetRemark is called.
            BaseOKClose();
        }
        /// <summary>
        /// 获取真实数据
        /// </summary>
        /// <returns></returns>
        public string GetRemark()
        {
            //添加选中的备注原因
            string remarkText = "";
            var remarkResult = ReasonList.Where(c => c.IsSelected == true)?.ToList();
            if (remarkResult != null && remarkResult.Count() > 0)
            {
                // Distinct keeps a value once when two ticked entries share it, in list order.
                remarkText = string.Join(",", remarkResult.Where(c => c.IsSelected == true).Select(o => o.value).Distinct().ToArray());
            }
            //添加手动备注
            if (!string.IsNullOrWhiteSpace(Remark) && !ReasonList.Any(a => a.IsSelected == true && a.value.Equals(Remark)))
            {
                if (string.IsNullOrWhiteSpace(remarkText))
                {
                    remarkText = Remark;
                }
                else
                {
                    // Example: ticked A and B with typed text "C" gives "A,B,C".
                    remarkText = remarkText + "," + Remark;
                }
            }
            // Returns an empty string when nothing is ticked and there is no typed text.
            return remarkText;
        }
        /// <summary>
        /// 选择事件
        /// </summary>
        /// <param name="obj"></param>
        public void ActionSelectedCommand(object obj)
        {
            if (obj == null) return;
            // Toggling the entry's own IsSelected flag is what GetRemark later reads; a parameter
            // of another type makes this cast throw.
            t_bi_reason_infoDto remark = (t_bi_reason_infoDto)obj;
            remark.IsSelected = !remark.IsSelected;
        }
        #endregion
    }
}
