/*
 * Dialog for sending coupons to one member. It only creates the view model for that member and
 * gives it an OK-close callback through BaseOkClose and a plain Close callback; the view model
 * handles all the work.
 */
using DravaTro.ViewModel.MemberManage;
using ComBusinessLayer.BaseBusiness;
using log4net;
using Models.DtoModels;
using Models.DtoModels.ModelTemp;
using StyleCommon.BaseControls;
using StyleCommon.CommControls;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberSendFavView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberSendFavView : BaseWindow
    {
        MemberSendFavViewModel _ViewModel;
        public MemberSendFavView(t_vip_infoDto member)
        {
            InitializeComponent();
            this.DataContext = _ViewModel = new MemberSendFavViewModel(member);
            _ViewModel._OkcloseAction = new Action(base.BaseOkClose);
            _ViewModel._closeAction = new Action(this.Close);
        }
    }
}
