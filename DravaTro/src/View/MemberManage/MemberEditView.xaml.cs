/*
 * Dialog for editing one member's details, built from the given member. Its view model gets a
 * confirming close and a plain close, and no control is focused when it opens.
 */
using DravaTro.ViewModel.MemberManage;
using Models.DtoModels;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberEditView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberEditView
    {
        MemberEditViewModel vm;

        public MemberEditView(t_vip_infoDto member)
        {
            InitializeComponent();
            DataContext = vm = new MemberEditViewModel(member);
            // The view model calls these delegates to end the dialog, so they must be set before
            // it can close.
            vm._OkcloseAction = base.BaseOkClose;
            vm._closeAction = this.Close;
        }


    }
}
