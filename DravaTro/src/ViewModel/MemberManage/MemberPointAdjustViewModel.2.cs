/*
 * Backs the dialog that raises or lowers a member's point total. Editing the amount or switching
 * the add/reduce radio buttons reruns CalcNewPoint, which recomputes newpoint and the hint text
 * from Member.nowpoint. OK parses the entry again, rejects amounts that are not positive and
 * reductions that would leave points below zero, then sends the change with the bill number
 * fetched at construction. The dialog closes only after the back office reports success.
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
    public class MemberPointAdjustViewModel : BaseViewModel
    {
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
        /// 获取或设置 增加积分
        /// </summary>
        public string InputPointText { get { return _InputPointText; } set { _InputPointText = value; CalcNewPoint(); RaisePropertyChanged(() => this.InputPointText); } }
        private string _InputPointText;

        /// <summary>
        /// 获取或设置 调整类型集合
        /// </summary>
        public ObservableCollection<RadioButtonDto> AdjustTypeList { get { return _AdjustTypeList; } set { _AdjustTypeList = value; RaisePropertyChanged(() => this.AdjustTypeList); } }
        private ObservableCollection<RadioButtonDto> _AdjustTypeList = new ObservableCollection<RadioButtonDto>();
        /// <summary>
        /// 获取或设置 新积分
        /// </summary>
        public decimal newpoint { get { return _newpoint; } set { _newpoint = value; RaisePropertyChanged(() => this.newpoint); } }
        private decimal _newpoint;
        /// <summary>
        /// 获取或设置 会员卡调整后的提示信息
        /// </summary>
        public string Tips { get { return _Tips; } set { _Tips = value; RaisePropertyChanged(() => this.Tips); } }
        private string _Tips;
        #endregion

        #region 命令
        public ICommand CancelCommand { get { return new RelayCommand(OnCancel); } }
        public ICommand OkCommand { get { return new RelayCommand(OnOk); } }
        public ICommand RadioboxECommand { get { return new RelayCommand<string>(OnRadioboxE); } }
        #endregion

        #region 方法
        /// <summary>
        /// The bill number is obtained once, so repeated OK attempts after a failure reuse it.
        /// </summary>
        private string BillNo = "";
        public MemberPointAdjustViewModel(t_vip_infoDto member)
        {
            Member = member;
            BillNo = mMemberBusiness.GetMemberBillNo();
            AdjustTypeList = new ObservableCollection<RadioButtonDto>()
            {
                new RadioButtonDto(){Name="增加",IsChecked=true,Value="Add",GroupName="SetAdjuseType"},
                new RadioButtonDto(){Name="减少",Value="Reduce",GroupName="SetAdjuseType"}
            };
            // This runs after the radio list exists, since CalcNewPoint reads entry 0 and Member.
            CalcNewPoint();
        }

        public void CalcNewPoint()
        {
            // The preview is always rebuilt from the stored total. For example, nowpoint 200 with
            // "50" entered gives 250 under Add and 150 under Reduce.
            newpoint = Member.nowpoint;
            decimal point = 0;
            // Unparsable or empty text becomes 0, so the preview shows the original total.
            decimal.TryParse(_InputPointText, out point);//调整的积分

            string AdjustType = "";
            if (AdjustTypeList[0].IsChecked)
            {
                newpoint = Member.nowpoint + point;
                AdjustType = "增加";
            }
            else
            {
                newpoint = Member.nowpoint - point;
                AdjustType = "减少";
            }

            // The hint holds the original points, the direction word with the entered points, and
            // the resulting points.
            Tips = string.Format("会员卡原有{0}积分，会员卡当前积分{1}{3}积分，会员卡新积分为{2}积分", Member.nowpoint, AdjustType, newpoint, point);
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
            decimal point = 0;//调整的积分
            decimal.TryParse(_InputPointText, out point);//调整的积分
            // Input that is zero, negative or not a number is rejected. Clearing the box goes
            // through the property, so the preview resets to the original total.
            if (point <= decimal.Zero)
            {
                CMessageBox.Show("增加或减少的积分必须大于0", 3);
                InputPointText = "";
                return;
            }

            // This uses newpoint as CalcNewPoint last left it rather than computing it again. For
            // example, 200 points with Reduce 250 gives -50 and stops here.
            if(newpoint < decimal.Zero)
            {
                CMessageBox.Show("减少的积分大于会员卡积分", 3);
                return;
            }

            var type = AdjustTypeList[0].IsChecked ? "Add" : "Reduce";

            // The point count is always positive here and the direction travels in type.
            var result = mApiMemberBusiness.MemberChangePoint(type,Member,null, point, BillNo,Remark);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, 3);
                return;
            }
            // The dialog closes only on success; a failure leaves it open for another try.
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", 3);
            BaseOKClose();
        }
        /// <summary>
        /// 更改单选
        /// </summary>
        /// <param name="gName">组名</param>
        private void OnRadioboxE(string gName)
        {
            CalcNewPoint();
        }
        #endregion
    }
}
