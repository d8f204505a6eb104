/*
 * Code-behind for the member lookup window: it builds the window and binds it to a new
 * MemberReadViewModel, which holds all lookup, card-reading and top-up logic. The closing and key
 * overrides only pass events on to the base window.
 */
using DravaTro.ViewModel.MemberManage;
using ComBusinessLayer.BaseBusiness.DevPeripheralHub;
using ComBusinessLayer.BaseBusiness.DevPeripheralHub.Computer;
using ComBusinessLayer.BaseBusiness.SysMsgProcess.Tcp.ICCard;
using Lierda.WPFHelper;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberReadView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberReadView
    {
        public MemberReadView()
        {
            InitializeComponent();
            // No argument is passed, so the view model always starts in 会员查询 mode.
            DataContext = new MemberReadViewModel();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
        }
    }
}
