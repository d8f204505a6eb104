/*
 * Lets the cashier pick one payway from the given list. PaySelectPaywayViewModel holds the list
 * and the choice and ends the dialog through the confirm or plain close action wired in the
 * constructor.
 */
using DravaTro.ViewModel.PayManage;
using Models.DtoModels;
using StyleCommon;
using StyleCommon.BaseControls;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DravaTro.View.PayManage
{
    /// <summary>
    /// 支付方式选择
    /// </summary>
    public partial class PaySelectPaywayView : BaseWindow
    {
        private PaySelectPaywayViewModel _vm;
        public PaySelectPaywayView(ObservableCollection<t_bi_paywayDto> list)
        {
            InitializeComponent();
            this.DataContext = _vm = new PaySelectPaywayViewModel(list);
            _vm._OkcloseAction = new Action(base.BaseOkClose);
            _vm._closeAction = new Action(this.Close);
        }
    }
}
