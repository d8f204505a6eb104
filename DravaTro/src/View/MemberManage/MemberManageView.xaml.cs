/*
 * Member management screen, hosted as a user control. It is constructed empty and only gets its
 * view model in Init, which also takes the owner window, focuses the search box and starts loading
 * pay and sale details. Enter in the search box runs a member search. Up and Down anywhere in the
 * control step the selection through the result list, and two handlers reset pairs of date
 * pickers.
 */
using DravaTro.ViewModel.MemberManage;
using Models.DtoModels;
using StyleCommon.CommControls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberManageView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberManageView
    {
        MemberManageViewModel vm;
        public MemberManageView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Init must run before any key or click handling that touches vm, because vm stays null
        /// until here.
        /// </summary>
        public void Init(Window ownerWindow)
        {
            DataContext = vm = new MemberManageViewModel();
            vm.OwnerWindow = ownerWindow;
            this.txtInput.Focus();
            vm.ActionVipPaySaleDetailInit();
        }

        private void txtInput_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                vm.ActionVipSearch();
                // Marking Enter handled keeps it from travelling on once the search has run.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Up and Down move one item at a time and stop at either end; with one member or none,
        /// nothing moves. If SelectMember is not in the list, IndexOf returns -1, so Down selects
        /// item 0 while Up does nothing. Handled is left false, so the focused control still gets
        /// the key.
        /// </summary>
        private void MemberManageView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up)
            {
                if (vm.MemberList.Count > 1)
                {
                    int index = vm.MemberList.IndexOf(vm.SelectMember);
                    if (index >= 1)
                    {
                        index--;
                        vm.SelectMember = vm.MemberList[index];
                    }
                }

            }
            else if (e.Key == Key.Down)
            {
                if (vm.MemberList.Count > 1)
                {
                    int index = vm.MemberList.IndexOf(vm.SelectMember);
                    if (index < vm.MemberList.Count - 1)
                    {
                        index++;
                        vm.SelectMember = vm.MemberList[index];
                    }
                }
            }
        }

        private void ButtonClear_Click(object sender, RoutedEventArgs e)
        {
            this.starttime.Reset();
            this.endtime.Reset();
        }

        /// <summary>
        /// Both buttons in the second and third date rows use this handler, so either one clears
        /// the sales start and end pickers.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.salesendtime.Reset();
            this.salestarttime.Reset();
        }
    }
}
