/*
 * Dialog for topping up one member's card. The constructor builds the view model for the given
 * member and passes it an OK-close and a plain close callback. Once the window has loaded, the
 * input box gets focus.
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
    /// MemberSuppleView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberSuppleView : BaseWindow
    {
        MemberSuppleViewModel _ViewModel;
        public MemberSuppleView(t_vip_infoDto member)
        {
            InitializeComponent();
            this.DataContext = _ViewModel = new MemberSuppleViewModel(member);
            _ViewModel._OkcloseAction = new Action(base.BaseOkClose);
            _ViewModel._closeAction = new Action(this.Close);
            this.Loaded += MemberSuppleView_Loaded;
        }

        private void MemberSuppleView_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtInput.Focus();
        }

        private void Window_GotFocus(object sender, RoutedEventArgs e)
        {
            // Each text box that takes focus is attached to the on-screen keyboard, so keys go
            // into the box the user is currently in.
            if (e.OriginalSource is TextBox)
            {

                TextBox _textBox = (TextBox)e.OriginalSource;
                keyboard.RegisterTextBox(_textBox);
            }
        }
    }
}
