/*
 * Backs the dialog that raises or lowers a member's stored cash and bonus money. Typing in either
 * amount box or switching the add/reduce radio buttons reruns CalcNew. CalcNew rebuilds both
 * previewed balances and both hint strings from the unchanged Member values, so previews never
 * pile up. The constructor must set Member and the two radio entries before the first CalcNew,
 * because CalcNew reads both. On OK the amounts are parsed again, checked, and sent with the bill
 * number fetched at construction, and the dialog closes only when the back-office call reports
 * success.
 */
using System.Windows.Input;
using StyleCommon.CommControls.CMessageBox;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using System.Collections.ObjectModel;
using Models.DBModels;

namespace DravaTro.ViewModel.MemberManage
{
    public class MemberMoneyAdjustViewModel : BaseViewModel
    {
        /// <summary>
        /// Each dialog instance creates its own business objects. The API one submits the change;
        /// the other is used here only to get the bill number.
        /// </summary>
        IApiMemberBusiness mApiMemberBusiness = new ApiMemberBusiness();
        IMemberBusinss mMemberBusiness = new MemberBusinss();

        #region 获取和设置
        /// <summary>
        /// 获取或设置 会员
        /// </summary>
        public t_vip_infoDto Member { get { return _Member; } set { _Member = value; RaisePropertyChanged(() => this.Member); } }
        private t_vip_infoDto _Member;
        /// <summary>
        /// 获取或设置 备注
        /// </summary>
        public string Remark { get { return _Remark; } set { _Remark = value; RaisePropertyChanged(() => this.Remark); } }
        private string _Remark;
        /// <summary>
        /// 获取或设置 增加资金
        /// </summary>
        public string InputMoneyText { get { return _InputMoneyText; } set { _InputMoneyText = value; CalcNew(); RaisePropertyChanged(() => this.InputMoneyText); } }
        private string _InputMoneyText;
        /// <summary>
        /// 获取或设置 增加赠送资金
        /// </summary>
        public string InputGiveMoneyText { get { return _InputGiveMoneyText; } set { _InputGiveMoneyText = value; CalcNew(); RaisePropertyChanged(() => this.InputGiveMoneyText); } }
        private string _InputGiveMoneyText;
        /// <summary>
        /// 获取或设置 调整类型集合
        /// </summary>
        public ObservableCollection<RadioButtonDto> AdjustTypeList { get { return _AdjustTypeList; } set { _AdjustTypeList = value; RaisePropertyChanged(() => this.AdjustTypeList); } }
        /// <summary>
        /// This starts empty and the constructor replaces it. CalcNew indexes entry 0, so CalcNew
        /// can only run after the constructor has filled the list.
        /// </summary>
        private ObservableCollection<RadioButtonDto> _AdjustTypeList = new ObservableCollection<RadioButtonDto>();
        /// <summary>
        /// 获取或设置 新会员资金
        /// </summary>
        public decimal newmoney { get { return _newmoney; } set { _newmoney = value; RaisePropertyChanged(() => this.newmoney); } }
        private decimal _newmoney;
        /// <summary>
        /// 获取或设置 新赠送资金
        /// </summary>
        public decimal newgivemoney { get { return _newgivemoney; } set { _newgivemoney = value; RaisePropertyChanged(() => this.newgivemoney); } }
        private decimal _newgivemoney;
        /// <summary>
        /// 获取或设置 现金提示
        /// </summary>
        public string Tips { get { return _Tips; } set { _Tips = value; RaisePropertyChanged(() => this.Tips); } }
        private string _Tips;
        /// <summary>
        /// 获取或设置 赠送金额提示
        /// </summary>
        public string TipsGive { get { return _TipsGive; } set { _TipsGive = value; RaisePropertyChanged(() => this.TipsGive); } }
        private string _TipsGive;
        #endregion

        #region 命令
        /// <summary>
        /// Each read of these properties builds a new RelayCommand around the same handler.
        /// </summary>
        public ICommand CancelCommand { get { return new RelayCommand(OnCancel); } }
        public ICommand OkCommand { get { return new RelayCommand(OnOk); } }
        public ICommand RadioboxECommand { get { return new RelayCommand<string>(OnRadioboxE); } }
        #endregion

        #region 方法
        /// <summary>
        /// The bill number is fetched once per dialog, so a retry after a failed OK sends the same
        /// number again.
        /// </summary>
        private string BillNo = "";
        public MemberMoneyAdjustViewModel(t_vip_infoDto member)
        {
            Member = member;
            BillNo = mMemberBusiness.GetMemberBillNo();
            AdjustTypeList = new ObservableCollection<RadioButtonDto>()
            {
                new RadioButtonDto(){Name="增加",IsChecked=true,Value="Add",GroupName="SetAdjuseType"},
                new RadioButtonDto(){Name="减少",Value="Reduce",GroupName="SetAdjuseType"}
            };
            CalcNew();
        }

        private void CalcNew()
        {
            // The preview always starts from the member's stored values, so it is original plus or
            // minus the entry. For example, capitalmoney 100 with "30" entered gives 130 under Add
            // and 70 under Reduce.
            newmoney = Member.capitalmoney;
            newgivemoney = Member.givemoney;
            decimal len = 0;
            // TryParse leaves 0 when the text is empty or not a number, so such input previews as
            // no change.
            decimal.TryParse(_InputMoneyText, out len);//增加或减少的资金
            decimal lenG = 0;
            decimal.TryParse(_InputGiveMoneyText, out lenG);//增加或减少的赠送资金

            string AdjustType = "";
            // Entry 0 is Add; any other state is treated as Reduce.
            if (AdjustTypeList[0].IsChecked)
            {
                newmoney = Member.capitalmoney + len;
                newgivemoney = Member.givemoney + lenG;
                AdjustType = "增加";
            }
            else
            {
                newmoney = Member.capitalmoney - len;
                newgivemoney = Member.givemoney - lenG;
                AdjustType = "减少";
            }

            // The same template builds both hint strings, one for cash and one for bonus money,
            // from the original value, the direction word, the entered amount and the new value.
            Tips = string.Format("会员卡原有{0}{1}{2}，会员卡调整后剩余{3}", Member.capitalmoney, AdjustType, len, newmoney);
            TipsGive = string.Format("会员卡原有{0}{1}{2}，会员卡调整后剩余{3}", Member.givemoney, AdjustType, lenG, newgivemoney);
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void OnCancel()
        {
            BaseClose();
        }
        /// <summary>
        /// 确定
        /// </summary>
        private void OnOk()
        {
            decimal money = 0;
            decimal.TryParse(_InputMoneyText, out money);//增加或减少的资金
            decimal GiveMoney = 0;
            decimal.TryParse(_InputGiveMoneyText, out GiveMoney);//增加或减少的赠送资金
            // Neither amount may be negative, and only the sum must be above zero, so one amount
            // may be zero. For example, 0 cash with 20 bonus passes, but 0 with 0 is rejected.
            if (money < decimal.Zero || GiveMoney < decimal.Zero || (money + GiveMoney) <= decimal.Zero)
            {
                CMessageBox.Show("增加或减少的资金必须大于0", 3);
                return;
            }
            var type = AdjustTypeList[0].IsChecked ? "Add" : "Reduce";

            // Both amounts go unsigned and the direction travels in type. The previewed new
            // balances are not sent.
            var result = mApiMemberBusiness.MemberChangeMoney(type, Member, BillNo, Remark, money, GiveMoney);
            // On failure the server message is shown and the dialog stays open with its inputs
            // kept.
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, 3);
                return;
            }
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", 3);
            // Closes through BaseOKClose only after success; Cancel uses BaseClose instead.
            BaseOKClose();
        }
        /// <summary>
        /// 更改单选
        /// </summary>
        /// <param name="gName">组名</param>
        private void OnRadioboxE(string gName)
        {
            // gName is not used; any change of selection just reruns the preview.
            CalcNew();
        }
        #endregion
    }
}
