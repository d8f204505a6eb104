/*
 * Window for checking bills. It binds to the view model's MasterList and provides a select-all
 * checkbox that copies its checked state to every row. The view model can close the window through
 * the two callbacks it is given.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DravaTro.ViewModel.TakeoutOrderManage;
using Models.DtoModels;

namespace DravaTro.View.TakeoutOrderManage
{
    /// <summary>
    /// OPENAPI-核对在线账单
    /// </summary>
    public partial class TakeOutCheckLocalBillView : StyleCommon.BaseControls.BaseWindow
    {
        TakeOutCheckLocalBillViewModel viewModel;

        /// <summary>
        /// 构造函数
        /// </summary>
        public TakeOutCheckLocalBillView()
        {
            InitializeComponent();
            this.DataContext = viewModel = new TakeOutCheckLocalBillViewModel();
            viewModel._closeAction = new Action(base.Close);
            viewModel._OkcloseAction = new Action(base.BaseOkClose);
        }

        private void CheckedAll(object sender, RoutedEventArgs e)
        {
            var item = sender as CheckBox;
            // Events from anything other than a CheckBox are ignored.
            if (item != null)
            {
                foreach (var temp in viewModel.MasterList)
                {
                    // IsChecked.Value throws if the checkbox is ever indeterminate, so the box
                    // must stay two-state.
                    temp.IsSelected = item.IsChecked.Value;
                }
            }
        }
    }
}
