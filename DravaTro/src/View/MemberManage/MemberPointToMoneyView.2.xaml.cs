/*
 * Dialog that turns a member's points into money. The constructor builds the view model for the
 * given member and hands it an OK-close and a plain close callback. After loading it focuses the
 * input box.
 */
using DravaTro.ViewModel.MemberManage;
using ComBusinessLayer.BaseBusiness;
using log4net;
using Models.DtoModels;
using StyleCommon.BaseControls;
using StyleCommon.CommControls;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberPointToMoneyView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberPointToMoneyView : BaseWindow
    {
        MemberPointToMoneyViewModel _ViewModel;
        public MemberPointToMoneyView(t_vip_infoDto member)
        {
            InitializeComponent();
            this.DataContext = _ViewModel = new MemberPointToMoneyViewModel(member);
            _ViewModel._OkcloseAction = new Action(base.BaseOkClose);
            _ViewModel._closeAction = new Action(this.Close);

            this.Loaded += MemberPointToMoneyView_Loaded;
        }

        private void MemberPointToMoneyView_Loaded(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();
        }

        private void Window_GotFocus(object sender, RoutedEventArgs e)
        {
            // Registering on every focus change lets the on-screen keyboard follow the user from
            // one text box to the next in this window.
            if (e.OriginalSource is TextBox)
            {

                TextBox _textBox = (TextBox)e.OriginalSource;
                keyboard.RegisterTextBox(_textBox);
            }
        }
    }
}
