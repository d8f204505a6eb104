/*
 * Drives a dialog in which the cashier takes a small amount off an order's payable total. The
 * constructor stores the order amount, works out three quick reduction amounts from its trailing
 * digits and loads the reason list. The view then edits either the reduction or the remaining
 * amount, and FocusType decides which of the two TextChange recomputes from the other. On confirm,
 * the reduction is checked against zero, Constants.MaxNumber and the order amount, and a reason is
 * required when the business layer demands one. Role limits may then open an authorization dialog
 * before the dialog closes with OK, and the caller reads RemoveZeroAmt, Reason and authUser
 * afterwards.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer.ServiceHelper;
using StyleCommon.CommControls.CMessageBox;
using System.Collections.ObjectModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using ComBusinessLayer.WebApiBusiness;
using System.Windows;
using DravaTro.View.IndexManage;

namespace DravaTro.ViewModel.PayManage
{
    /// <summary>
    /// 抹零界面
    /// </summary>
    public class PayRemoveZeroViewModel : BaseViewModel
    {
        #region 变量

        /// <summary>
        /// 订单金额
        /// </summary>
        private decimal Amt;
        /// <summary>
        /// 金额文本
        /// </summary>
        private string amtText;
        /// <summary>
        /// 抹零后的金额
        /// </summary>
        public decimal RemoveZeroAmt;
        /// <summary>
        /// 抹零后的金额文本
        /// </summary>
        private string removeZeroAmtText;
        private decimal rRAmt;
        /// <summary>
        /// 应收金额文本
        /// </summary>
        private string rRAmtText;
        /// <summary>
        /// 已抹零金额
        /// </summary>
        private decimal hadRemoveAmt;

        /// <summary>
        /// Reasons of the Constants.ReasonRemoveZero kind, loaded once in the constructor and bound
        /// for selection.
        /// </summary>
        private ObservableCollection<t_bi_reason_infoDto> reasonList;
        private t_bi_reason_infoDto selectReason;

        /// <summary>
        /// Free-text note; on confirm it takes precedence over the selected reason when it is not
        /// blank.
        /// </summary>
        private string remark;

        /// <summary>
        /// 授权用户
        /// </summary>
        public sys_userDto authUser;

        /// <summary>
        /// 业务类
        /// </summary>
        private IReasonBusiness IReasonBusiness = new ReasonBusiness();

        /// <summary>
        /// Used only on confirm, to look up the logged-in user's role and its reduction limits.
        /// </summary>
        private IUserBusiness IUserBusiness = new UserBusiness();
        
        #endregion

        #region 属性

        public string AmtText
        {
            get
            {
                return amtText;
            }
            set
            {
                amtText = value;
                RaisePropertyChanged(() => this.AmtText);
            }
        }

        public string RemoveZeroAmtText
        {
            get
            {
                return removeZeroAmtText;
            }
            set
            {
                removeZeroAmtText = value;
                RaisePropertyChanged(() => this.RemoveZeroAmtText);
            }
        }

        public string RRAmtText
        {
            get
            {
                return rRAmtText;
            }
            set
            {
                rRAmtText = value;
                RaisePropertyChanged(() => this.RRAmtText);
            }
        }

        public decimal HadRemoveAmt
        {
            get
            {
                return hadRemoveAmt;
            }
            set
            {
                hadRemoveAmt = value;
            }
        }

        /// <summary>
        /// 原因
        /// </summary>
        public ObservableCollection<t_bi_reason_infoDto> ReasonList
        {
            get
            {
                return reasonList;
            }
            set
            {
                reasonList = value;
                RaisePropertyChanged(() => this.ReasonList);
            }
        }
        /// <summary>
        /// 选中原因
        /// </summary>
        public t_bi_reason_infoDto SelectReason
        {
            get
            {
                return selectReason;
            }
            set
            {
                selectReason = value;
                RaisePropertyChanged(() => this.SelectReason);
            }

        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get
            {
                return remark;
            }
            set
            {
                remark = value;
                RaisePropertyChanged(() => this.Remark);
            }
        }

        #endregion

        #region 快速抹零点击

        //快速抹零1/2/3
        private decimal fastRemoveZeroAmt1;
        /// <summary>
        /// Set once by CalculateRemoveZeroAmt; the setter also raises FastRemoveZeroAmt1Text
        /// because that getter reads this backing field.
        /// </summary>
        public decimal FastRemoveZeroAmt1
        {
            get { return fastRemoveZeroAmt1; }
            set { fastRemoveZeroAmt1 = value;
            RaisePropertyChanged(() => this.FastRemoveZeroAmt1);
            RaisePropertyChanged(() => this.FastRemoveZeroAmt1Text); } }
        /// <summary>
        /// Pads the amount with a space on each side for display on its quick button.
        /// </summary>
        public virtual string FastRemoveZeroAmt1Text { get { return " " + fastRemoveZeroAmt1 + " "; } }

        private decimal fastRemoveZeroAmt2;
        public decimal FastRemoveZeroAmt2
        { get { return fastRemoveZeroAmt2; }
            set { fastRemoveZeroAmt2 = value;
            RaisePropertyChanged(() => this.FastRemoveZeroAmt2);
            RaisePropertyChanged(() => this.FastRemoveZeroAmt2Text); } }
        public virtual string FastRemoveZeroAmt2Text { get { return " " + fastRemoveZeroAmt2 + " "; } }

        private decimal fastRemoveZeroAmt3;
        public decimal FastRemoveZeroAmt3
        { get { return fastRemoveZeroAmt3; }
            set { fastRemoveZeroAmt3 = value;
            RaisePropertyChanged(() => this.FastRemoveZeroAmt3);
            RaisePropertyChanged(() => this.FastRemoveZeroAmt3Text); } }
        public virtual string FastRemoveZeroAmt3Text { get { return " " + fastRemoveZeroAmt3 + " "; } }

        #endregion

        #region 命令

        /// <summary>
        /// 取消命令
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand(BaseCancelCommand); }
        }
        /// <summary>
        /// 确定命令
        /// </summary>
        public ICommand OkCommand
        {
            get { return new RelayCommand(BaseOkCommand); }
        }

        /// <summary>
        /// 获取焦点命令
        /// </summary>
        public ICommand GotFocus1Command
        {
            get
            {
                return new RelayCommand(() => GotFocus1());
            }
        }
        /// <summary>
        /// 获取焦点命令
        /// </summary>
        public ICommand GotFocus2Command
        {
            get
            {
                return new RelayCommand(() => GotFocus2());
            }
        }
        /// <summary>
        /// 输入改变命令
        /// </summary>
        public ICommand TextChangeCommand
        {
            get
            {
                return new RelayCommand(() => TextChange());
            }
        }
        /// <summary>
        /// 抹零命令
        /// </summary>
        public ICommand FastRemoveZeroCommand
        {
            // The command parameter is a string from "type1" to "type4" that names which quick
            // amount FastRemoveZero applies.
            get { return new RelayCommand<object>(FastRemoveZero); }
        }

        #endregion

        #region 方法

        /// <summary>
        /// Holds 1 while the reduction box has focus and 2 while the receivable box has focus; the
        /// GotFocus commands set it and TextChange reads it to choose the direction of the
        /// recalculation.
        /// </summary>
        public int FocusType = 1;

        /// <summary>
        /// 理由
        /// </summary>
        public string Reason = "";

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="amt">金额</param>
        /// <param name="hadRemoveAmt">已抹零金额</param>
        public PayRemoveZeroViewModel(decimal amt, decimal hadRemoveAmt)
        {
            Amt = amt;
            AmtText = Amt.ToString("F2");
            HadRemoveAmt = hadRemoveAmt;
            // Must follow the Amt assignment, because the quick amounts are derived from it.
            CalculateRemoveZeroAmt();
            ReasonList = IReasonBusiness.QueryReasonList(Constants.ReasonRemoveZero).ToObservableCollection();
        }

        /// <summary>
        /// 计算抹零金额
        /// </summary>
        private void CalculateRemoveZeroAmt()
        {
            // Every suffix of the amount's text in cents that parses to a nonzero value becomes a
            // candidate, shortest first, so 123.45 yields 0.05, 0.45, 3.45, 23.45 and 123.45.
            var amt = Amt * 100;
            var strAmt = amt.ToString();

            var list = new System.Collections.Generic.List<decimal>();
            for (int i = strAmt.Length - 1; i >= 0; i--)
            {
                var suffix = strAmt.Substring(i);
                decimal tempAmt = 0;
                // A suffix made only of zeros or a decimal point, or one that fails to parse,
                // leaves tempAmt at 0 and is skipped, so 100.00 yields only 100.
                decimal.TryParse(suffix, out tempAmt);
                if (tempAmt!=0)
                {
                    list.Add(tempAmt / 100);
                }
            }
            // The list is empty when Amt is 0; falling back to Amt keeps the index lookups below
            // valid.
            if (list.Count==0)
            {
                list.Add(Amt);
            }

            // With fewer than three candidates, the last one is repeated, so 100 puts 100 on all
            // three buttons and 123.45 gives 0.05, 0.45 and 3.45.
            FastRemoveZeroAmt1 = list[0];
            FastRemoveZeroAmt2 = list.Count>1 ? list[1] : list[0];
            FastRemoveZeroAmt3 = list.Count>2 ? list[2] : FastRemoveZeroAmt2;

        }

        /// <summary>
        /// 获取焦点
        /// </summary>
        private void GotFocus1()
        {
            FocusType = 1;
        }

        private void GotFocus2()
        {
            FocusType = 2;
        }

        /// <summary>
        /// 输入改变
        /// </summary>
        private void TextChange()
        {
            // Text that does not parse counts as 0, so clearing one box sets the other to the full
            // order amount. For example, with Amt 123.45, a reduction of 3.45 gives 120.00
            // receivable, and typing 120 as receivable gives 3.45 as reduction.
            switch (FocusType)
            {
                case 1:
                    //通过抹零金额计算另一金额
                    decimal removeZeroAmt = 0;
                    decimal.TryParse(RemoveZeroAmtText, out removeZeroAmt);
                    RRAmtText = MathHelper.Round(Amt - removeZeroAmt, 2).ToString("F2");
                    break;
                case 2:
                    //通过另一金额计算抹零金额
                    decimal rrAmt = 0;
                    decimal.TryParse(RRAmtText, out rrAmt);
                    RemoveZeroAmtText = MathHelper.Round(Amt - rrAmt, 2).ToString("F2");
                    break;
            }
        }

        /// <summary>
        /// 快速抹零点击
        /// </summary>
        /// <param name="param">抹零类型</param>
        private void FastRemoveZero(object param)
        {
            // A type outside the four cases leaves the reduction text unchanged.
            var type = param.ToString();
            switch (type)
            {
                case "type1":
                    RemoveZeroAmtText = FastRemoveZeroAmt1.ToString();
                    break;
                case "type2":
                    RemoveZeroAmtText = FastRemoveZeroAmt2.ToString();
                    break;
                case "type3":
                    RemoveZeroAmtText = FastRemoveZeroAmt3.ToString();
                    break;
                case "type4":
                    // Takes the whole order amount off.
                    RemoveZeroAmtText = Amt.ToString();
                    break;
            }
        }

        /// <summary>
        /// 取消命令
        /// </summary>
        private void BaseCancelCommand()
        {
            BaseClose();
        }

        /// <summary>
        /// 确认命令
        /// </summary>
        private void BaseOkCommand()
        {
            // Parses straight into the public field the caller reads; text that fails to parse
            // becomes 0 and is rejected by the first check.
            decimal.TryParse(RemoveZeroAmtText, out RemoveZeroAmt);
            if (RemoveZeroAmt <= 0)
            {
                CMessageBox.Show("抹零金额需大于0！", 3);
                return;
            }
            if (RemoveZeroAmt>Constants.MaxNumber)
            {
                CMessageBox.Show("抹零金额不能大于100w！", 3);
                return;
            }

            // A reduction equal to Amt passes, leaving nothing receivable.
            if (RemoveZeroAmt > Amt)
            {
                CMessageBox.Show("抹零金额不能大于实收金额:" + Amt.ToString(), 3);
                return;
            }

            // The selected reason's value is used only when the remark is blank.
            Reason = Remark;
            if (string.IsNullOrWhiteSpace(Reason) && SelectReason != null)
            {
                Reason = SelectReason.value;
            }
            // A reason is demanded only when the business layer says this reason type is
            // mandatory.
            if (IReasonBusiness.CheckMustReason(Constants.ReasonRemoveZero) && string.IsNullOrWhiteSpace(Reason))
            {
                CMessageBox.Show("请选择抹零理由或者填写备注！", 3);
                return;
            }

            // Limits are checked only when CommBusiness.IsSuperSA is false and a role is found for
            // the current user; otherwise the dialog closes without any limit check.
            var role = IUserBusiness.GetRoleInfo(CommBusiness.systemParam.SysUserModel.roleid);

            //主账户/管理员无需验证
            if (!CommBusiness.IsSuperSA(null) && role!=null)
            {
                // Becomes true once a manager has authorized this reduction, which skips the total
                // check after a successful per-order authorization.
                var check = false;
                //验证单笔金额最大值
                if (role.orderoncediscount > 0 && RemoveZeroAmt > role.orderoncediscount)
                {
                    // A per-order limit of 0 or less means no limit. Above the limit, an
                    // authorization dialog opens, and cancelling it returns without closing, so
                    // the cashier stays in this dialog.
                    CMessageBox.Show(string.Format("抹零金额大于单笔折让最大值{0}，请授权！", role.orderoncediscount), 3);
                    AuthOperateView authOperateView = new AuthOperateView(Constants.Auth_MAX_REMOVE_AMT, RemoveZeroAmt);
                    if (authOperateView.ShowDialog() == true)
                    {
                        check = true;
                        // The approving user is left for the caller to read; authUser stays
                        // unassigned when no authorization was needed.
                        authUser = authOperateView.vm.authUser;
                    }
                    else
                    {
                        return;
                    }
                }
                //验证当天折让总额
                if (!check&&role.monthdiscountamt>0 && !ClientSynBusiness.CheckUserDec(RemoveZeroAmt).Success)
                {
                    // Reached only when monthdiscountamt is positive and
                    // ClientSynBusiness.CheckUserDec fails for this amount; the same authorization
                    // flow follows with Constants.Auth_TOTAL_REMOVE_AMT.
                    CMessageBox.Show(string.Format("抹零金额导致当天折让总额大于全月折让总额{0}，请授权！", role.monthdiscountamt), 3);
                    AuthOperateView authOperateView = new AuthOperateView(Constants.Auth_TOTAL_REMOVE_AMT, RemoveZeroAmt);
                    if (authOperateView.ShowDialog() == true)
                    {
                        check = true;
                        authUser = authOperateView.vm.authUser;
                    }
                    else
                    {
                        return;
                    }
                }

            }

            // Reached only after every check has passed or been authorized.
            BaseOKClose();
        }

        #endregion

    }
}
