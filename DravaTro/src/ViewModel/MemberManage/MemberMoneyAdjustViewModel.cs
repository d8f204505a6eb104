/*
 * A dialog model for raising or lowering a member's stored balance (capitalmoney) and bonus
 * balance (givemoney) in one operation. Typing in either amount box or switching the add/deduct
 * radio buttons runs Calc. Calc previews both resulting balances and builds the two tip lines. OK
 * validates the amounts and sends the direction, the bill number fetched at construction, the
 * remark and both amounts to MemberChangeMoney. It closes the dialog only when the service reports
 * success.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Windows.Input;

namespace DravaTro.ViewModel.MemberManage
{
    public class MemberMoneyAdjustViewModel : BaseViewModel
    {

        private IApiMemberBusiness apiMemberBusiness = new ApiMemberBusiness();
        private IMemberBusinss MemberBusinss = new MemberBusinss();

        #region 属性
        private Models.DtoModels.t_vip_infoDto _Member;

        public Models.DtoModels.t_vip_infoDto Member
        {
            get { return _Member; }
            set
            {
                _Member = value;
                RaisePropertyChanged(() => Member);
            }
        }
        private string _Remark;

        public string Remark
        {
            get { return _Remark; }
            set
            {
                _Remark = value;
                RaisePropertyChanged(() => Remark);
            }
        }

        /// <summary>
        /// The setter runs Calc before raising the change, so newmoney, newgivemoney and both tips
        /// are already updated when the view refreshes this box.
        /// </summary>
        private string _InputMoneyText;
        public string InputMoneyText
        {
            get { return _InputMoneyText; }
            set
            {
                _InputMoneyText = value;
                Calc();
                RaisePropertyChanged(() => InputMoneyText);
            }
        }

        private string _InputGiveMoneyText;

        public string InputGiveMoneyText
        {
            get { return _InputGiveMoneyText; }
            set
            {
                _InputGiveMoneyText = value;
                Calc();
                RaisePropertyChanged(() => InputGiveMoneyText);
            }
        }

        /// <summary>
        /// 调整类型
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<RadioButtonDto> _AdjustTypeList = new System.Collections.ObjectModel.ObservableCollection<RadioButtonDto>();

        public System.Collections.ObjectModel.ObservableCollection<RadioButtonDto> AdjustTypeList
        {
            get { return _AdjustTypeList; }
            set
            {
                _AdjustTypeList = value;
                RaisePropertyChanged("AdjustTypeList");
            }
        }

        /// <summary>
        /// 调整后本金
        /// </summary>
        private decimal _newmoney;
        public decimal newmoney
        {
            get { return _newmoney; }
            set
            {
                _newmoney = value;
                RaisePropertyChanged(() => newmoney);
            }
        }

        private decimal _newgivemoney;
        public decimal newgivemoney
        {
            get { return _newgivemoney; }
            set
            {
                _newgivemoney = value;
                RaisePropertyChanged(() => newgivemoney);
            }
        }

        private string _Tips;
        public string Tips
        {
            get { return _Tips; }
            set
            {
                _Tips = value;
                RaisePropertyChanged(() => Tips);
            }
        }

        private string _TipsGive;
        public string TipsGive
        {
            get { return _TipsGive; }
            set
            {
                _TipsGive = value;
                RaisePropertyChanged(() => TipsGive);
            }
        }

        /// <summary>
        /// Fetched once in the constructor and sent with the adjustment, so repeated OK presses in
        /// the same dialog all carry this same bill number.
        /// </summary>
        private string BillNo = "";
        #endregion

        #region 事件
        public System.Windows.Input.ICommand CancelCommand
        {
            get { return new RelayCommand(CancelCommand_Clicked, false); }
        }
        public System.Windows.Input.ICommand OkCommand
        {
            get { return new RelayCommand(OkCommand_Clicked, false); }
        }

        public System.Windows.Input.ICommand RadioboxECommand
        {
            get { return new RelayCommand<String>(RadioboxECommand_Clicked, false); }
        }
        #endregion

        #region 构造方法
        public MemberMoneyAdjustViewModel(Models.DtoModels.t_vip_infoDto member)
        {
            Member = member;

            BillNo = MemberBusinss.GetMemberBillNo();

            // Calc and OkCommand_Clicked only read AdjustTypeList[0].IsChecked, so the first entry
            // must stay the "add" option. The list must also be built before the Calc call below,
            // because Calc indexes into it.
            AdjustTypeList = new System.Collections.ObjectModel.ObservableCollection<Models.DtoModels.RadioButtonDto>()
            {new Models.DtoModels.RadioButtonDto() { Name = "充值(增加会员消费金)",  IsChecked = true, Value = "add", GroupName = "AdjustType" }
           ,new Models.DtoModels.RadioButtonDto() { Name = "扣除(减少会员消费金)", Value = "minus", GroupName = "AdjustType" }
            };
            Calc();
        }
        #endregion



        #region 函数
        /// <summary>
        /// Rebuilds the preview from the member's stored balances each time, so inputs never
        /// accumulate. Example: capitalmoney 100, givemoney 20, inputs "30" and "5". Add gives 130
        /// and 25; deduct gives 70 and 15.
        /// </summary>
        private void Calc()
        {
            newmoney = Member.capitalmoney;
            newgivemoney = Member.givemoney;

            decimal money;
            // Empty or unparsable text leaves money at 0, so that box then leaves its balance
            // unchanged in the preview.
            decimal.TryParse(this.InputMoneyText, out money);

            decimal givemoney;
            decimal.TryParse(this.InputGiveMoneyText, out givemoney);
            string type = "";

            if (AdjustTypeList[0].IsChecked)//增加
            {
                newmoney = Member.capitalmoney + money;
                newgivemoney = Member.givemoney + givemoney;
                type = "增加";
            }
            else
            {
                newmoney = Member.capitalmoney - money;
                newgivemoney = Member.givemoney - givemoney;
                type = "扣除";
            }
            Tips = string.Format("本金{0}; {1}; 调整后本金{2}", this.Member.capitalmoney, type, this.newmoney);
            TipsGive = string.Format("赠送金{0}; {1}; 调整后赠送金{2}", this.Member.givemoney, type, this.newgivemoney);
        }
        private void CancelCommand_Clicked()
        {
            this.BaseClose();
        }

        private void OkCommand_Clicked()
        {
            #region 基本数据验证

            decimal money;
            decimal.TryParse(this.InputMoneyText, out money);

            decimal givemoney;
            decimal.TryParse(this.InputGiveMoneyText, out givemoney);

            // Neither amount may be negative, and only the sum must be above zero, so one box may be
            // empty or zero. For example, principal 0 with bonus 5 passes, while both empty gives 0
            // and is rejected.
            if (money < 0 || givemoney < 0 || (money + givemoney) <= 0)
            {
                CMessageBox.Show("请输入小于或者大于零的数字（本金+赠送金不能为零）!!!", 3, "");
                return;
            }
            #endregion
            // Produces the same "add"/"minus" strings as the radio entries' Value fields.
            string moneytype = AdjustTypeList[0].IsChecked ? "add" : "minus";
            BusinessResult ret = apiMemberBusiness.MemberChangeMoney(moneytype, (Member), BillNo, this.Remark, money, givemoney);
            // On failure the dialog stays open with the inputs kept, so the user can correct them
            // and press OK again.
            if (!ret.Success)
            {
                CMessageBox.Show(ret.Message, 3, "");
                return;
            }
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", 3);
            this.BaseOKClose();
        }
        /// <summary>
        /// The passed value is ignored; the direction is re-read from AdjustTypeList[0].IsChecked
        /// when Calc recomputes the preview.
        /// </summary>
        private void RadioboxECommand_Clicked(string value)
        {
            Calc();
        }
        #endregion
    }
}
