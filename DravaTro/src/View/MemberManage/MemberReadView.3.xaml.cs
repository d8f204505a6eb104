/*
 * Dialog for reading a member card or code. The view model gets an OK-close and a plain close
 * callback, and only txtInput is attached to the on-screen keyboard, once, in the constructor. On
 * load the input box gets focus. Enter is handled for the whole window and works in two steps: it
 * queries while text is typed, and it confirms once the box is empty and a member has been loaded.
 */
using DravaTro.ViewModel.MemberManage;
using ComBusinessLayer.BaseBusiness;
using Google.Protobuf.Collections;
using log4net;
using Models.DtoModels;
using Models.DtoModels.ModelTemp;
using StyleCommon.BaseControls;
using StyleCommon.CommControls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberReadView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberReadView : BaseWindow
    {
        MemberReadViewModel _ViewModel;
        public MemberReadView()
        {
            InitializeComponent();
            this.DataContext = _ViewModel = new MemberReadViewModel();
            _ViewModel._OkcloseAction = new Action(base.BaseOkClose);
            _ViewModel._closeAction = new Action(this.Close);
            keyboard.RegisterTextBox(txtInput);            
            this.Loaded += MemberReadView_Loaded;
            this.PreviewKeyDown += MemberReadView_PreviewKeyDown;
        }

        private void MemberReadView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Enter)
            {
                // Typed input comes first, so Enter queries again even when a member is already
                // shown.
                if (!string.IsNullOrWhiteSpace(_ViewModel.InputCode))
                {
                    _ViewModel.ActionQuery();
                    e.Handled = true;
                }
                else if (_ViewModel.Member != null)
                {
                    _ViewModel.ActionOk();
                    e.Handled = true;
                }
            }
        }

        private void MemberReadView_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtInput.Focus();
        }
    }
}
