/*
 * Dialog that adjusts one member's balance. The constructor wraps the given member in a view model
 * and gives it two callbacks: one that closes through BaseOkClose and one that calls plain Close.
 * On load the input box gets focus.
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
    /// MemberMoneyAdjustView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberMoneyAdjustView : BaseWindow
    {
        MemberMoneyAdjustViewModel _ViewModel;
        public MemberMoneyAdjustView(t_vip_infoDto member)
        {
            InitializeComponent();
            this.DataContext = _ViewModel = new MemberMoneyAdjustViewModel(member);
            _ViewModel._OkcloseAction = new Action(base.BaseOkClose);
            _ViewModel._closeAction = new Action(this.Close);

            this.Loaded += MemberMoneyAdjustView_Loaded;
        }

        private void MemberMoneyAdjustView_Loaded(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();
        }

        private void Window_GotFocus(object sender, RoutedEventArgs e)
        {
            // GotFocus bubbles up from any child, so checking OriginalSource attaches the
            // on-screen keyboard to whichever text box the user has just entered.
            if (e.OriginalSource is TextBox)
            {

                TextBox _textBox = (TextBox)e.OriginalSource;
                keyboard.RegisterTextBox(_textBox);
            }
        }
    }
}
