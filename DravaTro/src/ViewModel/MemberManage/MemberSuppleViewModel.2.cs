/*
 * Drives a dialog that replaces a member's card. The constructor stores the member and shows the
 * card-reader button when a reader port is configured. ReadCard fills a card number taken from the
 * reader. ActionOk sends the member, the typed number and the read number to the web API business
 * layer. At least one of the two numbers must have text. The dialog closes through BaseOKClose
 * only after the API reports success, and cancel closes through BaseClose.
 */
using GalaSoft.MvvmLight;
using Models.DtoModels;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using ComBusinessLayer.WebApiBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.BaseBusiness.DevBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.IBaseBusiness;
using System.Windows;

namespace DravaTro.ViewModel.MemberManage
{
    public class MemberSuppleViewModel : BaseViewModel
    {
        private IApiMemberBusiness memberBus = new ApiMemberBusiness();
        private IMemberBusinss memberBusinss = new MemberBusinss();
        private IICCardBusiness iCCardBusiness = new ICCardBusiness();

        private t_vip_infoDto _Member;
        public t_vip_infoDto Member
        {
            get { return _Member; }
            set { _Member = value; RaisePropertyChanged(() => Member); }
        }

        private string _NewVipNo;
        /// <summary>
        /// 新卡号
        /// </summary>
        public string NewVipNo
        {
            get { return _NewVipNo; }
            set { _NewVipNo = value; RaisePropertyChanged(() => NewVipNo); }
        }

        private Visibility _ICCardVisibility = Visibility.Collapsed;
        /// <summary>
        /// 是否显示读卡器按钮
        /// </summary>
        public Visibility ICCardVisibility
        {
            get { return _ICCardVisibility; }
            set { _ICCardVisibility = value; RaisePropertyChanged(() => ICCardVisibility); }
        }

        private string BillNo = "";
        /// <summary>
        /// Card number from the last read. It stays empty until ReadCard succeeds and is reset to
        /// empty when a read throws, so a failed read leaves no earlier number for ActionOk.
        /// </summary>
        private string _ReadCardNo = "";
        /// <summary>
        /// 取消命令
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand(ActionCancel); }
        }
        /// <summary>
        /// 确定命令
        /// </summary>
        public ICommand OkCommand
        {
            get { return new RelayCommand(ActionOk); }
        }
        /// <summary>
        /// 读卡命令
        /// </summary>
        public ICommand ReadCardCommand
        {
            get { return new RelayCommand(ReadCard); }
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="member">会员</param>
        public MemberSuppleViewModel(t_vip_infoDto member)
        {
            Member = member;
            BillNo = memberBusinss.GetMemberBillNo();

            // A port value of "0" keeps the button Collapsed. Any other value, including null,
            // makes it Visible.
            if (CommBusiness.displayCashboxParam.CardReaderPort != "0")
            {
                ICCardVisibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Makes ReadCard return at once if a read is already running. The flag is cleared on both
        /// the success and the failure path, because the catch handles every exception.
        /// </summary>
        private bool isExecute = false;
        private void ReadCard()
        {
            if (isExecute)
            {
                return;
            }
            isExecute = true;
            try
            {
                _ReadCardNo = iCCardBusiness.ReadCard();
            }
            catch (System.Exception ex)
            {
                _ReadCardNo = "";
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show(ex.Message);
            }
            isExecute = false;
        }



        /// <summary>
        /// 取消窗体
        /// </summary>
        private void ActionCancel()
        {
            BaseClose();
        }

        /// <summary>
        /// 会员补卡
        /// </summary>
        private void ActionOk()
        {
            // Only stops when both numbers are blank. For example, an empty NewVipNo with a read
            // number still goes on.
            if (string.IsNullOrWhiteSpace(NewVipNo) && string.IsNullOrWhiteSpace(_ReadCardNo))
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show("请先输入会员卡号或读卡");
                return;
            }
            // Any answer other than 确定 returns before the API is called.
            if (StyleCommon.CommControls.CMessageBox.CMessageBox.Show("确定补卡吗", "提示", StyleCommon.CommControls.CMessageBox.CMessageBoxButton.确定取消) != StyleCommon.CommControls.CMessageBox.CMessageBoxResult.确定)
            {
                return;
            }
            // Both numbers are passed even when one of them is empty.
            var res = memberBus.MemberReplacement(Member, NewVipNo, _ReadCardNo);
            // On failure the API message is shown and the dialog stays open, so the user can
            // change the number or read again.
            if (!res.Success)
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show(res.Message);
                return;
            }
            StyleCommon.CommControls.CMessageBox.CMessageBox.ShowOK(ConstantMessages.OperSuccessfully);
            BaseOKClose();
        }
    }
}
