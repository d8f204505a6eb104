/*
 * Runs a dialog for removing small change from a bill amount. The constructor stores the amount,
 * fills three quick-pick removal values and loads the removal reasons. Two text boxes, the removal
 * amount and the remaining receivable, are kept summing to the bill amount: the focus commands
 * record which box the user is typing in, and the text-change command recomputes the other. Quick
 * buttons write a removal amount directly. OK validates the amount, the role's limits and the
 * reason, leaves the results in the public fields RemoveZeroAmt and Reason, then closes with an OK
 * result.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using StyleCommon;
using StyleCommon.CommControls.CMessageBox;

using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.ViewModelHelper;

using Models.DtoModels;
using Models.DBModels;
using Models.EnumModels;

namespace DravaTro.ViewModel.PayManage
{
    /// <summary>
    /// 账单抹零ViewModel
    /// </summary>
    public class PayRemoveZeroViewModel : BaseViewModel
    {
        #region 绑定字段
        /// <summary>
        /// Bill amount fixed at construction; every derived amount in this dialog is computed from
        /// it.
        /// </summary>
        private decimal _amt;
        private string _amtText;
        /// <summary>
        /// Public field, written only by ExecuteOkCommand from RemoveZeroAmtText, so it holds the
        /// parsed amount once OK is pressed.
        /// </summary>
        public decimal RemoveZeroAmt;
        private string _removeZeroAmtText;
        private decimal _hadRemoveAmt;

        private decimal _fastRemoveZeroAmt1;
        private decimal _fastRemoveZeroAmt2;
        private decimal _fastRemoveZeroAmt3;


        /// <summary>
        /// 应收抹零
        /// </summary>
        public int FocusType = 1;
        /// <summary>
        /// Final reason text, chosen in ExecuteOkCommand: the free-text Remark first, else the
        /// selected reason's value.
        /// </summary>
        public string Reason = "";
        /// <summary>
        /// Text of the remaining receivable amount, which is the bill amount minus the removal
        /// amount.
        /// </summary>
        private string _rrAmtText;
        private ObservableCollection<t_bi_reason_infoDto> _reasonList;
        private t_bi_reason_infoDto _selectReason;
        private string _remark;

        public string AmtText
        {
            get { return _amtText; }
            set
            {
                _amtText = value;
                RaisePropertyChanged(() => AmtText);
            }
        }

        public string RemoveZeroAmtText
        {
            get { return _removeZeroAmtText; }
            set
            {
                _removeZeroAmtText = value;
                RaisePropertyChanged(() => RemoveZeroAmtText);
            }
        }
        public string RRAmtText
        {
            get { return _rrAmtText; }
            set
            {
                _rrAmtText = value;
                RaisePropertyChanged(() => RRAmtText);

            }
        }
        /// <summary>
        /// Only stored by the constructor; no logic here reads it.
        /// </summary>
        public decimal HadRemoveAmt { get => _hadRemoveAmt; set => _hadRemoveAmt = value; }
        public ObservableCollection<t_bi_reason_infoDto> ReasonList
        {
            get
            {
                return _reasonList;
            }

            set
            {
                _reasonList = value;
                RaisePropertyChanged(() => ReasonList);
            }
        }

        public t_bi_reason_infoDto SelectReason
        {
            get { return _selectReason; }
            set
            {
                _selectReason = value;
                RaisePropertyChanged(() => SelectReason);
            }
        }

        public string Remark
        {
            get { return _remark; }
            set
            {
                _remark = value;
                RaisePropertyChanged(() => Remark);
            }
        }

        /// <summary>
        /// Setting this also raises FastRemoveZeroAmt1Text, because that label is built from the
        /// backing field and would otherwise show a stale value.
        /// </summary>
        public decimal FastRemoveZeroAmt1
        {
            get { return _fastRemoveZeroAmt1; }
            set
            {
                _fastRemoveZeroAmt1 = value;
                RaisePropertyChanged(() => FastRemoveZeroAmt1);
                RaisePropertyChanged(() => FastRemoveZeroAmt1Text);
            }
        }
        /// <summary>
        /// Button label; with an amount of 123.45 it reads with 0.45 in the brackets.
        /// </summary>
        public virtual string FastRemoveZeroAmt1Text { get { return "抹零到元（" + _fastRemoveZeroAmt1.ToString() + "）"; } }

        public decimal FastRemoveZeroAmt2
        {
            get { return _fastRemoveZeroAmt2; }
            set
            {
                _fastRemoveZeroAmt2 = value;
                RaisePropertyChanged(() => FastRemoveZeroAmt2);
                RaisePropertyChanged(() => FastRemoveZeroAmt2Text);
            }
        }
        public virtual string FastRemoveZeroAmt2Text { get { return "抹零到角（" + _fastRemoveZeroAmt2.ToString() + "）"; } }

        public decimal FastRemoveZeroAmt3
        {
            get { return _fastRemoveZeroAmt3; }
            set
            {
                _fastRemoveZeroAmt3 = value;
                RaisePropertyChanged(() => FastRemoveZeroAmt3);
                RaisePropertyChanged(() => FastRemoveZeroAmt3Text);
            }
        }
        public virtual string FastRemoveZeroAmt3Text { get { return "不抹零（" + _fastRemoveZeroAmt3.ToString() + "）"; } }
        #endregion

        IReasonBusiness reasonBusiness = new ReasonBusiness();
        IUserBusiness _userBusiness = new UserBusiness();
        /// <summary>
        /// The order matters: AmtText and the quick-pick values need _amt set first, and the reason
        /// list is fetched from the reason business with the removal-reason constant.
        /// </summary>
        public PayRemoveZeroViewModel(decimal amt, decimal hadRemoveAmt)
        {
            _amt = amt;
            AmtText = _amt.ToString("f2");
            HadRemoveAmt = hadRemoveAmt;
            GetAmt();
            ReasonList = reasonBusiness.QueryReasonList(Constants.ReasonRemoveZero).ToObservableCollection();
        }

        /// <summary>
        /// Computes the quick options by truncation toward zero. For 123.45: option 1 is 123.45 -
        /// 123 = 0.45 (drop to whole yuan); option 2 is 123.45 - Truncate(1234.5)/10 = 123.45 -
        /// 123.4 = 0.05 (drop to jiao); option 3 is 0.
        /// </summary>
        private void GetAmt()
        {
            FastRemoveZeroAmt1 = _amt - decimal.Truncate(_amt);
            FastRemoveZeroAmt2 = _amt - decimal.Truncate(_amt * 10) / 10;
            FastRemoveZeroAmt3 = 0;
        }


        private RelayCommand _cancelCommand;
        /// <summary>
        /// 取消Command
        /// </summary>
        public System.Windows.Input.ICommand CancelCommand
        {
            get { return _cancelCommand ?? new RelayCommand(ExecuteCancelCommand); }
        }

        private RelayCommand _okCommand;
        /// <summary>
        /// 确定Command
        /// </summary>
        public System.Windows.Input.ICommand OkCommand
        {
            get { return _okCommand ?? new RelayCommand(ExecuteOkCommand); }
        }



        private RelayCommand _gotFocus1Command;
        /// <summary>
        /// 获得焦点command
        /// </summary>
        public System.Windows.Input.ICommand GotFocus1Command
        {
            get { return _gotFocus1Command ?? new RelayCommand(ExecuteGotFocus1Command); }
        }
        private RelayCommand _gotFocus2Command;
        /// <summary>
        /// 获得焦点command
        /// </summary>
        public System.Windows.Input.ICommand GotFocus2Command
        {
            get { return _gotFocus2Command ?? new RelayCommand(ExecuteGotFocus2Command); }
        }



        private RelayCommand _textChangeCommand;
        /// <summary>
        ///文本变化command
        /// </summary>
        public System.Windows.Input.ICommand TextChangeCommand
        {
            get { return _textChangeCommand ?? new RelayCommand(ExecuteTextChangeCommand); }
        }

        /// <summary>
        /// FocusType 2 means the receivable box drives the calculation in ExecuteTextChangeCommand.
        /// </summary>
        private void ExecuteGotFocus2Command()
        {
            FocusType = 2;
        }

        /// <summary>
        /// FocusType 1 (the initial value) means the removal-amount box drives the calculation.
        /// </summary>
        private void ExecuteGotFocus1Command()
        {
            FocusType = 1;
        }


        /// <summary>
        /// Keeps the two boxes summing to _amt by recomputing only the box not being edited. With
        /// _amt 123.45, typing 0.45 as the removal gives a receivable of 123.00. Text that fails to
        /// parse counts as 0, so the other box shows the full amount. Any other FocusType changes
        /// nothing.
        /// </summary>
        private void ExecuteTextChangeCommand()
        {
            switch (FocusType)
            {
                case 1:
                    decimal.TryParse(RemoveZeroAmtText, out decimal dec);
                    RRAmtText = (_amt - dec).ToString("f2");
                    break;
                case 2:

                    decimal.TryParse(RRAmtText, out decimal dec1);
                    RemoveZeroAmtText = (_amt - dec1).ToString("f2");

                    break;
                default:
                    break;
            }
        }


        private RelayCommand<object> _fastRemoveZeroCommand;
        /// <summary>
        /// 快速抹零按钮点击command
        /// </summary>
        public System.Windows.Input.ICommand FastRemoveZeroCommand
        {
            get { return _fastRemoveZeroCommand ?? new RelayCommand<object>(ExecuteFastRemoveZeroCommand); }
        }

        /// <summary>
        /// The parameter's string form picks the option: "1" to "3" copy the matching quick value,
        /// "4" removes the whole bill amount, and anything else does nothing. Because
        /// RemoveZeroAmtText changes, the text-change command can then update the receivable box.
        /// </summary>
        private void ExecuteFastRemoveZeroCommand(object a)
        {
            string s = a.ToString();
            switch (s)
            {
                case "1":
                    RemoveZeroAmtText = FastRemoveZeroAmt1.ToString();
                    break;
                case "2":
                    RemoveZeroAmtText = FastRemoveZeroAmt2.ToString();
                    break;
                case "3":
                    RemoveZeroAmtText = FastRemoveZeroAmt3.ToString();
                    break;
                case "4":
                    RemoveZeroAmtText = _amt.ToString();
                    break;
                default:
                    break;
            }
        }

        private void ExecuteCancelCommand()
        {
            BaseClose();
        }

        /// <summary>
        /// Checks run in a fixed order and each failure shows a message and returns without
        /// closing. The amount must parse and be above 0, since a failed parse yields 0.
        /// </summary>
        private void ExecuteOkCommand()
        {
            decimal.TryParse(RemoveZeroAmtText, out RemoveZeroAmt);
            if (RemoveZeroAmt <= 0)
            {
                CMessageBox.Show("抹零金额必须大于0", 3);
                return;
            }

            // A non-blank remark takes precedence; the selected reason is used only when the
            // remark is blank.
            Reason = Remark;
            if (string.IsNullOrWhiteSpace(Reason) && SelectReason != null)
            {
                Reason = SelectReason.value;
            }
            // Looks up the current user's role for the per-order and monthly limits checked below.
            var role = _userBusiness.GetRoleInfo(CommBusiness.systemParam.SysUserModel.roleid);
            //全局管理员不限制
            if (!CommBusiness.IsSuperSA())
            {
                if (role != null)
                {
                    //判断抹零金额是否限制
                    if (role.orderoncediscount > 0 && RemoveZeroAmt > role.orderoncediscount)
                    {
                        CMessageBox.Show(string.Format("此角色的抹零金额单笔限制{0}元", role.orderoncediscount), 3);
                        return;
                    }
                    //月抹零限制
                    if (role.monthdiscountamt > 0)
                    {
                        var userDecRes = ClientSynBusiness.CheckUserDec(RemoveZeroAmt);
                        if (!userDecRes.Success)
                        {
                            CMessageBox.Show(string.Format("此角色的有抹零月计算额{0}元", role.monthdiscountamt), 3);
                            return;
                        }
                    }
                }
            }
            // A reason is required even when all limits pass. It is checked last, so limit errors
            // are reported first.
            if (string.IsNullOrWhiteSpace(Reason))
            {
                CMessageBox.Show("请填写备注", 3);
                return;
            }
            // Reached only after every check passes, with RemoveZeroAmt and Reason already set.
            BaseOKClose();
        }
    }
}
