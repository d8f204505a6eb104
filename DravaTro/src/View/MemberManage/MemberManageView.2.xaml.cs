/*
 * Code-behind for the member lookup screen. Init creates a fresh view model, gives it the owner
 * window, focuses the search box and runs ActionVipPaySaleDetailInit. After that, Enter in the
 * search box runs the member search, and Up/Down move the selected member through the result list.
 * The reset handlers only clear date pickers and never rerun a query. Init must run before any key
 * handler, because _ViewModel stays null until it does.
 */
using DravaTro.ViewModel.MemberManage;
using Models.DtoModels;
using StyleCommon.BaseControls;
using StyleCommon.CommControls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberManageView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberManageView : BaseUserControl
    {
        MemberManageViewModel _ViewModel;
        public MemberManageView()
        {
            InitializeComponent();
        }

        public void Init(Window ownerWindow)
        {
            // DataContext and _ViewModel are set to the same new instance, so each Init call drops
            // the previous view model and its results.
            this.DataContext = _ViewModel = new MemberManageViewModel();
            _ViewModel.OwnerWindow = ownerWindow;
            txtInput.Focus();
            _ViewModel.ActionVipPaySaleDetailInit();
        }

        private void txtInput_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Enter)
            {
                _ViewModel.ActionVipSearch();
                // Marking the key handled stops the Enter from going on to other handlers after
                // the search.
                e.Handled = true;
            }
        }

        private void PreviewKeyDown_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up)
            {
                // With zero or one member there is no other row to move to, so the key is ignored.
                if (_ViewModel.MemberList.Count > 1)
                {
                    var idx = _ViewModel.MemberList.IndexOf(_ViewModel.SelectMember);
                    // IndexOf returns -1 when nothing is selected, so Up does nothing then, and Up
                    // also stops at the first row. Example: from idx 2, Up selects row 1.
                    if (idx >= 1)
                    {
                        idx--;
                        _ViewModel.SelectMember = _ViewModel.MemberList[idx];
                    }
                }
            }
            else if (e.Key == Key.Down)
            {
                if (_ViewModel.MemberList.Count > 1)
                {
                    var idx = _ViewModel.MemberList.IndexOf(_ViewModel.SelectMember);
                    // Down stops at the last row: with 3 members and idx 2 nothing changes. With
                    // no selection idx is -1, so Down selects row 0.
                    if (idx < _ViewModel.MemberList.Count - 1)
                    {
                        idx++;
                        _ViewModel.SelectMember = _ViewModel.MemberList[idx];
                    }
                }
            }
        }

        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            // Clears only the start and end date fields; the list already shown is left as it is.
            this.starttime.Reset();
            endtime.Reset();
        }

        //销售详细查询，清除时间
        private void btnResetSale_Click(object sender, RoutedEventArgs e)
        {
            salestarttime.Reset();
            salesendtime.Reset();
        }
    }
}
