/*
 * Dialog for picking one member out of several matches. The caller's collection goes to the view
 * model, which gets a confirming close and a plain close. Up and Down anywhere in the window move
 * the selection through the list, and the ListBox is scrolled so the chosen member stays visible.
 */
using DravaTro.ViewModel.MemberManage;
using Models.DtoModels;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberSelectView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberSelectView
    {
        MemberSelectViewModel vm;
        public MemberSelectView(ObservableCollection<t_vip_infoDto> list)
        {
            InitializeComponent();
            DataContext = vm = new MemberSelectViewModel(list);
            vm._OkcloseAction = base.BaseOkClose;
            vm._closeAction = this.Close;
        }

        /// <summary>
        /// The stepping works like the management screen's, but ScrollIntoView runs after each move
        /// so the newly selected row is brought into view in the ListBox. The selection stops at
        /// the first and last items, and a list of one or zero never moves. If SelectMember is null
        /// or not in the list, IndexOf gives -1, so Down selects item 0 and Up is ignored. Handled
        /// is never set, so the arrow key still reaches the focused control.
        /// </summary>
        private void memberSelectView1_PreviewKeyDown(object sender, KeyEventArgs e)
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
                        this.listBoxMember.ScrollIntoView(vm.SelectMember);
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
                        this.listBoxMember.ScrollIntoView(vm.SelectMember);
                    }
                }
            }

        }

    }
}
