/*
 * A dialog model for adding or deducting a member's loyalty points. The points box and the
 * add/reduce radio buttons both feed CalcNewPoint, which previews the resulting balance in
 * newpoint and Tips. OK rejects non-positive amounts and any result below zero, then sends the
 * direction, member, amount, bill number and remark to MemberChangePoint. It closes only when the
 * service reports success.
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
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.MemberManage
{
    public class MemberPointAdjustViewModel : BaseViewModel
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
        /// Raw text from the points box, parsed in two places: CalcNewPoint uses it for the preview
        /// and OkCommand_Clicked uses it for the submitted amount.
        /// </summary>
        private string _InputPointText;

        public string InputPointText
        {
            get { return _InputPointText; }
            set
            {
                _InputPointText = value;
                // Recalculates before notifying, so newpoint and Tips already match this text when
                // the view updates.
                CalcNewPoint();
                RaisePropertyChanged(() => InputPointText);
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
        /// 调整点数
        /// </summary>
        private decimal _newpoint;

        public decimal newpoint
        {
            get { return _newpoint; }
            set
            {
                _newpoint = value;
                RaisePropertyChanged(() => newpoint);
            }
        }

        /// <summary>
        /// 提示
        /// </summary>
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
        private string BillNo = "";
        #endregion

        #region 事件
        public ICommand CancelCommand
        {
            get { return new RelayCommand(CancelCommand_Clicked, false); }
        }
        public ICommand OkCommand
        {
            get { return new RelayCommand(OkCommand_Clicked, false); }
        }

        public ICommand RadioboxECommand
        {
            get { return new RelayCommand<String>(RadioboxECommand_Clicked, false); }
        }
        #endregion

        #region 构造方法
        public MemberPointAdjustViewModel(Models.DtoModels.t_vip_infoDto member)
        {
            Member = member;

            BillNo = MemberBusinss.GetMemberBillNo();

            // CalcNewPoint and OkCommand_Clicked read only entry 0's IsChecked, so "add" must stay
            // first. The list must exist before CalcNewPoint runs at the end of the constructor.
            AdjustTypeList = new System.Collections.ObjectModel.ObservableCollection<Models.DtoModels.RadioButtonDto>()
            {new Models.DtoModels.RadioButtonDto() { Name = "增加", Value = "add", IsChecked = true, GroupName = "AdjustType" }
           ,new Models.DtoModels.RadioButtonDto() { Name = "减少", Value = "minus" , GroupName = "AdjustType"}
            };
            CalcNewPoint();
        }
        #endregion



        #region 函数
        /// <summary>
        /// Starts from Member.nowpoint on every call, and unparsable text counts as 0. Example:
        /// nowpoint 50 with input "20" gives 70 when adding and 30 when reducing.
        /// </summary>
        public void CalcNewPoint()
        {
            newpoint = Member.nowpoint;

            decimal point;
            decimal.TryParse(InputPointText, out point);

            string t = "";
            if (AdjustTypeList[0].IsChecked)
            {
                newpoint = Member.nowpoint + point;
                t = "增加";
            }
            else
            {
                newpoint = Member.nowpoint - point;
                t = "减少";
            }
            Tips = string.Format("当前积分{0}; {1}; 调整后积分{2}", this.Member.nowpoint, t, this.newpoint);
        }
        private void CancelCommand_Clicked()
        {
            this.BaseClose();
        }

        private void OkCommand_Clicked()
        {
            #region 基本数据验证

            decimal point;
            decimal.TryParse(InputPointText, out point);

            // Parsing failure also lands here as 0. Clearing the box goes through the setter,
            // which re-runs CalcNewPoint and resets the preview to the current points.
            if (point <= 0)
            {
                CMessageBox.Show("请输入大于零的小额", 3, "");
                this.InputPointText = "";
                return;
            }
            // Relies on newpoint from the last CalcNewPoint, which the setter and radio command
            // keep in step with the inputs. Example: nowpoint 50, reduce by 80 gives -30, so it is
            // refused.
            if (newpoint < 0)
            {
                CMessageBox.Show("调整后的积分不能小于零", 3, "");
                return;
            }

            #endregion
            string pointtype = AdjustTypeList[0].IsChecked ? "add" : "minus";
            // No operator user is passed; the bill number is the one fetched in the constructor.
            Models.DtoModels.BusinessResult ret = apiMemberBusiness.MemberChangePoint(pointtype, Member, null, point, BillNo, Remark);
            if (!ret.Success)
            {
                CMessageBox.Show(ret.Message, 3, "");
                return;
            }
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", 3);
            this.BaseOKClose();
        }
        /// <summary>
        /// The argument is unused; the preview is rebuilt from the current radio state.
        /// </summary>
        private void RadioboxECommand_Clicked(string value)
        {
            CalcNewPoint();
        }


        #endregion
    }
}
