/*
 * Opens a top-up dialog for one member and wires the view model's two close actions to the window.
 * It also routes the on-screen keyboard to whichever text box last took focus, so touch input
 * lands in the right field.
 */
using DravaTro.ViewModel.MemberManage;
using Models.DtoModels;
using StyleCommon.BaseControls;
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
        MemberSuppleViewModel member_supple_v_m;
        public MemberSuppleView(t_vip_infoDto member)
        {
            InitializeComponent();
            this.DataContext = member_supple_v_m = new MemberSuppleViewModel(member);
            member_supple_v_m._OkcloseAction = new Action(BaseOkClose);
            member_supple_v_m._closeAction = new Action(Close);
            // The handler is attached here rather than called directly because txtInput can only
            // take focus once the window is loaded and visible.
            this.Loaded += member_supple_V_Loaded;
        }
        /// <summary>
        /// 打开页面时光标移动到输入框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void member_supple_V_Loaded(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();
        }
        /// <summary>
        /// 获取焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BaseWindow_GotFocus(object sender, RoutedEventArgs e)
        {
            // GotFocus bubbles up from child controls, so OriginalSource is the control that
            // really received focus. Any other focused element leaves the keyboard's current
            // target unchanged.
            if (e.OriginalSource is TextBox)
            {
                TextBox t = e.OriginalSource as TextBox;
                keyboard.RegisterTextBox(t);
            }
        }
    }
}
