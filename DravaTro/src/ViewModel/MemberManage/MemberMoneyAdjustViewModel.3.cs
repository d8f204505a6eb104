/*
 * Lets a user add to or deduct from a member's card balance and gift balance. The constructor
 * reserves a bill number and builds the two-option adjustment choice. Each edit of either amount,
 * and each radio click, recomputes and shows the balances that would result. Nothing changes until
 * OK, which checks the amounts and sends one change request through the API business layer. On
 * success it reports success and closes the dialog.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using YuTooAiFoodPb.Member;

namespace DravaTro.ViewModel.MemberManage
{
    public class MemberMoneyAdjustViewModel : BaseViewModel
    {
        /// <summary>
        /// The API layer carries out the money change. The local member business object is used
        /// only to get the bill number.
        /// </summary>
        private IApiMemberBusiness BLLMemberApi = new ApiMemberBusiness();
        private IMemberBusinss BLLMember = new MemberBusinss();

        private t_vip_infoDto _Member;
        public t_vip_infoDto Member
        {
            get { return _Member; }
            set { _Member = value; RaisePropertyChanged(() => Member); }
        }

        private string _Remark;
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; RaisePropertyChanged(() => Remark); }
        }

        /// <summary>
        /// Setting either amount text recomputes the preview at once, so the tips always match the
        /// latest input.
        /// </summary>
        private string _InputMoneyText;
        public string InputMoneyText
        {
            get { return _InputMoneyText; }
            set
            {
                _InputMoneyText = value;
                RowMoneyCheck();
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
                RowMoneyCheck();
                RaisePropertyChanged(() => InputGiveMoneyText);
            }
        }

        /// <summary>
        /// Index 0 is always "增加" (add) and index 1 "扣除" (deduct). Both the preview and OK read
        /// only index 0's IsChecked to choose the direction.
        /// </summary>
        private ObservableCollection<RadioButtonDto> _AdjustTypeList = new ObservableCollection<RadioButtonDto>();
        public ObservableCollection<RadioButtonDto> AdjustTypeList
        {
            get { return _AdjustTypeList; }
            set { _AdjustTypeList = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// These hold preview values only. They are recomputed from Member each time and never
        /// written back to Member.
        /// </summary>
        private decimal _newmoney;
        public decimal newmoney
        {
            get { return _newmoney; }
            set { _newmoney = value; RaisePropertyChanged(() => newmoney); }
        }

        private decimal _newgivemoney;
        public decimal newgivemoney
        {
            get { return _newgivemoney; }
            set { _newgivemoney = value; RaisePropertyChanged(() => newgivemoney); }
        }

        private string _Tips;
        public string Tips
        {
            get { return _Tips; }
            set { _Tips = value; RaisePropertyChanged(() => Tips); }
        }

        private string _TipsGive;
        public string TipsGive
        {
            get { return _TipsGive; }
            set { _TipsGive = value; RaisePropertyChanged(() => TipsGive); }
        }

        /// <summary>
        /// Reserved once per dialog, so every OK attempt from this dialog reuses the same bill
        /// number.
        /// </summary>
        private String BillNo = "";

        /// <summary>
        /// Each get builds a new RelayCommand wrapping the same private action.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand(CancelAction); }
        }

        public ICommand OkCommand
        {
            get { return new RelayCommand(OkAction); }
        }

        public ICommand RadioboxECommand
        {
            get { return new RelayCommand<string>(RadioboxECommandAction); }
        }


        /// <summary>
        /// Member must be set and AdjustTypeList filled before RowMoneyCheck runs, because it reads
        /// both.
        /// </summary>
        public MemberMoneyAdjustViewModel(t_vip_infoDto member)
        {
            this.Member = member;
            BillNo = BLLMember.GetMemberBillNo();
            AdjustTypeList = new ObservableCollection<RadioButtonDto>(){
                new RadioButtonDto(){Name="增加",IsChecked=true,Value="增加",GroupName="AdjustType"},
                new RadioButtonDto(){Name="扣除",Value="扣除",GroupName="AdjustType"}
            };
            RowMoneyCheck();
        }

        /// <summary>
        /// Input that does not parse counts as 0. For example, with capitalmoney 100, givemoney 20,
        /// InputMoneyText "30", InputGiveMoneyText "abc" and deduct selected, newmoney is 70 and
        /// newgivemoney stays 20.
        /// </summary>
        private void RowMoneyCheck()
        {
            // Reset to the current balances first, so the preview starts from the member's stored
            // values.
            this.newmoney = Member.capitalmoney;
            this.newgivemoney = Member.givemoney;
            decimal money = 0;
            decimal.TryParse(this.InputMoneyText, out money);
            decimal givemoney = 0;
            decimal.TryParse(this.InputGiveMoneyText, out givemoney);
            string flag = "";
            if (this.AdjustTypeList[0].IsChecked)
            { //增加
                newmoney = Member.capitalmoney + money;
                newgivemoney = Member.givemoney + givemoney;
                flag = "增加";
            }
            else
            { //扣除
                newmoney = Member.capitalmoney - money;
                newgivemoney = Member.givemoney - givemoney;
                flag = "扣除";
            }
            // The direction word is concatenated into the format string, so {0} is the old balance
            // and {1} the projected balance.
            Tips = string.Format("卡余额： {0}  " + flag + " 后， 卡余额为： {1}", Member.capitalmoney, newmoney);
            TipsGive = string.Format("赠送余额： {0}  " + flag + " 后， 赠送余额为： {1}", Member.givemoney, newgivemoney);
        }

        private void CancelAction()
        {
            BaseClose();
        }

        private void OkAction()
        {
            decimal money = 0m;
            decimal.TryParse(this.InputMoneyText, out money);
            decimal givemoney = 0m;
            decimal.TryParse(this.InputGiveMoneyText, out givemoney);
            // Unparseable text becomes 0. A negative amount is rejected, and so is a case where
            // both amounts are 0.
            if (money < 0 || givemoney < 0 || money + givemoney <= 0)
            {
                CMessageBox.Show("调整金额不能为空！", 3);
                return;
            }
            string AdjustType = this.AdjustTypeList[0].IsChecked ? "增加" : "扣除";
            // The raw positive amounts go with the direction word, and the API applies the sign.
            BusinessResult ret = BLLMemberApi.MemberChangeMoney(AdjustType, Member, BillNo, Remark, money, givemoney);
            // On failure the dialog stays open with its inputs, so the user can retry with the
            // same BillNo.
            if (!ret.Success)
            {
                CMessageBox.Show(ret.Message, 3);
                return;
            }
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", 3);
            BaseOKClose();
        }

        /// <summary>
        /// The button's value is ignored. The direction is read again from AdjustTypeList inside
        /// RowMoneyCheck.
        /// </summary>
        private void RadioboxECommandAction(string value)
        {
            RowMoneyCheck();
        }
    }
}
