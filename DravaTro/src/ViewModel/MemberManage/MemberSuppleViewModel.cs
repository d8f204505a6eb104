/*
 * Backs the replacement-card window: the cashier types a new card number, reads a physical card,
 * or both, then confirms, and the member plus both values go to MemberReplacement. The number read
 * from a card is kept in a private field that the view is not told about, while the typed number
 * is bound through NewVipNo. The read-card control appears only when a reader port is configured.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.MemberManage
{
    public class MemberSuppleViewModel : BaseViewModel
    {
        private string BillNo = "";
        /// <summary>
        /// Filled only by ReadCardCommand, and stays empty until a read succeeds.
        /// </summary>
        private string ICCardNo = "";
        private bool isReadCard;
        private t_vip_infoDto _member;
        public t_vip_infoDto Member
        {
            get { return _member; }
            set { _member = value; RaisePropertyChanged(() => Member); }
        }

        /// <summary>
        /// 是否显示读卡界面
        /// </summary>
        private Visibility _icCardVisibility = Visibility.Collapsed;
        public Visibility ICCardVisibility
        {
            get { return _icCardVisibility; }
            set { _icCardVisibility = value; RaisePropertyChanged(() => ICCardVisibility); }
        }

        /// <summary>
        /// 新的会员卡号
        /// </summary>
        private string _newVipNo;
        public string NewVipNo
        {
            get { return _newVipNo; }
            set { _newVipNo = value; RaisePropertyChanged(() => NewVipNo); }
        }
        /// <summary>
        /// 取消
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(() =>
                    {
                        BaseClose();
                    });
            }
        }

        /// <summary>
        /// 确定
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(() =>
                    {
                        // Either value is enough; both may be sent together, and a blank NewVipNo
                        // is passed as it stands.
                        if (string.IsNullOrWhiteSpace(NewVipNo) && string.IsNullOrWhiteSpace(ICCardNo))
                        {
                            CMessageBox.Show("请输入新会员卡号或读取实体卡卡号", CMessageBoxIcon.Warning, "");
                            return;
                        }
                        // The cashier must confirm before the server call; any answer other than
                        // OK aborts.
                        if (CMessageBox.Show("确定将该会员补卡吗?", "", CMessageBoxButton.OKCancel) !=
                CMessageBoxResult.OK)
                        {
                            return;
                        }
                        Models.DtoModels.BusinessResult result = webApiMember.MemberReplacement(Member, this.NewVipNo, ICCardNo);
                        // On failure the window stays open with the server's message, so the
                        // cashier can change the number and retry.
                        if (!result.Success)
                        {
                            CMessageBox.Show(result.Message, CMessageBoxIcon.Warning, "");
                            return;
                        } 
                        CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", CMessageBoxIcon.Warning);
                        BaseOKClose();
                    });
            }
        }

        /// <summary>
        /// 读卡
        /// </summary>
        public ICommand ReadCardCommand
        {
            get
            {
                return new RelayCommand(() =>
                    {
                        // This busy flag ignores reader clicks while a read is running.
                        if (isReadCard == true)
                        {
                            return;
                        }
                        isReadCard = true;
                        // Any exception from the reader clears ICCardNo and its message is shown
                        // to the cashier.
                        try
                        {
                            ICCardNo = ICCBusiness.ReadCard();
                        }
                        catch (System.Exception ex)
                        {
                            ICCardNo = "";
                            CMessageBox.Show(ex.Message, CMessageBoxIcon.Warning, "");
                        }

                        isReadCard = false;
                    });
            }
        }

        IApiMemberBusiness webApiMember = new ApiMemberBusiness();

        IMemberBusinss MemberBussiness = new MemberBusinss();

        IICCardBusiness ICCBusiness = new ComBusinessLayer.BaseBusiness.DevBusiness.ICCardBusiness();

        public MemberSuppleViewModel(t_vip_infoDto member)
        {
            this.Member = member;
            // A bill number is fetched once, when the window is built.
            BillNo = MemberBussiness.GetMemberBillNo();

            // Any reader port setting other than "无" shows the read-card control; unlike the
            // lookup window, the input width is not changed here.
            if (CommBusiness.displayCashboxParam.CardReaderPort != "无")
            {
                this.ICCardVisibility = Visibility.Visible;
            }
        }
    }
}
