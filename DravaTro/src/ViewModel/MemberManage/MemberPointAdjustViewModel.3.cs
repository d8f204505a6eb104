/*
 * Dialog view model for manually adding or deducting points on one member's account. The
 * constructor reserves a bill number, builds the add/deduct choice with the first option checked,
 * and computes an initial preview. Every change to the typed amount or to the radio choice reruns
 * CalcNewPoint, which refreshes newpoint and the Tips text. OkAction validates the amount, refuses
 * a negative resulting balance, and submits the change through the member API before closing the
 * dialog.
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
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DravaTro.ViewModel.MemberManage
{
    public class MemberPointAdjustViewModel : BaseViewModel
    {
        /// <summary>
        /// The API business object submits the point change; the local one only supplies the bill
        /// number in the constructor.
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

        private string _InputPointText;
        public string InputPointText
        {
            get { return _InputPointText; }
            set
            {
                _InputPointText = value;
                CalcNewPoint();
                RaisePropertyChanged(() => InputPointText);
            }
        }

        private ObservableCollection<RadioButtonDto> _AdjustTypeList = new ObservableCollection<RadioButtonDto>();
        public ObservableCollection<RadioButtonDto> AdjustTypeList
        {
            get { return _AdjustTypeList; }
            set { _AdjustTypeList = value; RaisePropertyChanged(); }
        }

        private decimal _newpoint;
        public decimal newpoint
        {
            get { return _newpoint; }
            set { _newpoint = value; RaisePropertyChanged(() => newpoint); }
        }

        private string _Tips;
        public string Tips
        {
            get { return _Tips; }
            set { _Tips = value; RaisePropertyChanged(() => Tips); }
        }

        /// <summary>
        /// Fetched once in the constructor, so a retry after a failed submit in the same dialog
        /// sends the same bill number.
        /// </summary>
        private String BillNo = "";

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


        public MemberPointAdjustViewModel(t_vip_infoDto member)
        {
            this.Member = member;
            BillNo = BLLMember.GetMemberBillNo();
            // The list must exist before CalcNewPoint runs, because CalcNewPoint reads
            // AdjustTypeList[0]. Index 0 is always the add option.
            AdjustTypeList = new ObservableCollection<RadioButtonDto>(){
                new RadioButtonDto(){Name="增加",IsChecked=true,Value="增加",GroupName="AdjustType"},
                new RadioButtonDto(){Name="扣除",Value="扣除",GroupName="AdjustType"}
            };
            CalcNewPoint();//计算积分
        }

        /// <summary>
        /// An empty or unparsable input leaves point at 0, so newpoint equals the current balance.
        /// For example, with 100 points and "30" typed, add gives 130 and deduct gives 70.
        /// </summary>
        public void CalcNewPoint()
        {
            this.newpoint = Member.nowpoint;
            decimal point = 0;
            decimal.TryParse(this.InputPointText, out point);
            string flag = "";
            // Only the first option's IsChecked is read; any other state counts as a deduction.
            if (this.AdjustTypeList[0].IsChecked)
            {//增加
                newpoint = Member.nowpoint + point;
                flag = "增加";
            }
            else
            {//扣除
                newpoint = Member.nowpoint - point;
                flag = "扣除";
            }
            Tips = string.Format("当前积分： {0}  " + flag + " 后， 积分余额为： {1}", Member.nowpoint, newpoint);
        }

        private void CancelAction()
        {
            BaseClose();
        }

        private void OkAction()
        {
            decimal point = 0;
            decimal.TryParse(this.InputPointText, out point);
            // Covers empty, unparsable, zero and negative input, because TryParse yields 0 when
            // parsing fails.
            if (point <= 0)
            {
                CMessageBox.Show("调整积分不能为空！", 3);
                InputPointText = "";
                return;
            }
            // Relies on newpoint computed from the same text. For example, 20 points with 50
            // deducted gives -30, which is rejected.
            if (newpoint < 0)
            {
                CMessageBox.Show("积分不足不能调整！", 3);
                return;
            }
            string AdjustType = this.AdjustTypeList[0].IsChecked ? "增加" : "扣除";
            BusinessResult ret = BLLMemberApi.MemberChangePoint(AdjustType, Member, null, point, BillNo, Remark);
            if (!ret.Success)
            {
                CMessageBox.Show(ret.Message, 3);
                return;
            }
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", 3);
            BaseOKClose();
        }

        /// <summary>
        /// The argument is ignored; the preview is recomputed from the current IsChecked state of
        /// the options.
        /// </summary>
        private void RadioboxECommandAction(string value)
        {
            CalcNewPoint();
        }
    }
}
