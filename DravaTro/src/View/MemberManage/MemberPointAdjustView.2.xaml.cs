/*
 * Dialog that adjusts one member's points. The view model is built for the given member and
 * receives an OK-close callback through BaseOkClose and a plain Close callback. The input box is
 * focused on load.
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
    /// MemberPointAdjustView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberPointAdjustView : BaseWindow
    {
        MemberPointAdjustViewModel _ViewModel;
        public MemberPointAdjustView(t_vip_infoDto member)
        {
            InitializeComponent();
            this.DataContext = _ViewModel = new MemberPointAdjustViewModel(member);
            _ViewModel._OkcloseAction = new Action(base.BaseOkClose);
            _ViewModel._closeAction = new Action(this.Close);

            this.Loaded += MemberPointAdjustView_Loaded;
        }

        private void MemberPointAdjustView_Loaded(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();
        }

        private void Window_GotFocus(object sender, RoutedEventArgs e)
        {
            // Other focused elements are ignored. Any text box that takes focus is registered with
            // the on-screen keyboard, so keyboard input goes to that box.
            if (e.OriginalSource is TextBox)
            {

                TextBox _textBox = (TextBox)e.OriginalSource;
                keyboard.RegisterTextBox(_textBox);
            }
        }
    }
}
