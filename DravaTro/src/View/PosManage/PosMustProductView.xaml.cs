/*
 * Dialog for choosing required side items. It builds its view model from the must-item master list
 * and the number of people, then gives the view model Close for cancelling and BaseOkClose for
 * confirming, so the view model decides which result the dialog returns.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using DravaTro.ViewModel.PosManage;
using StyleCommon.BaseControls;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// Interaction logic for PosMustProductView.xaml
    /// </summary>
    public partial class PosMustProductView : BaseWindow
    {
        private PosMustProductViewModel _vm;

        public PosMustProductView(List<t_must_masterDto> mustMasterDtoList, int personnum)
        {
            InitializeComponent();
            this.DataContext = _vm = new PosMustProductViewModel(mustMasterDtoList, personnum);
            _vm._closeAction = this.Close;
            _vm._OkcloseAction = this.BaseOkClose;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
