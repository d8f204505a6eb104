/*
 * Dialog for picking one member from a list the caller has already fetched. The list goes to the
 * view model, together with an OK-close and a plain close callback. Up and Down move SelectMember
 * one row at a time and scroll the list box so the new row stays visible. Movement never wraps
 * around, and nothing happens when the list has fewer than two members.
 */
using DravaTro.ViewModel.MemberManage;
using ComBusinessLayer.BaseBusiness;
using log4net;
using Models.DtoModels;
using StyleCommon.BaseControls;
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
    public partial class MemberSelectView : BaseWindow
    {
        MemberSelectViewModel _ViewModel;
        public MemberSelectView(ObservableCollection<t_vip_infoDto> list)
        {
            InitializeComponent();
            this.DataContext = _ViewModel = new MemberSelectViewModel(list);
            _ViewModel._OkcloseAction = new Action(base.BaseOkClose);
            _ViewModel._closeAction = new Action(this.Close);
        }

        private void PreviewKeyDown_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up)
            {
                if (_ViewModel.MemberList.Count > 1)
                {
                    var idx = _ViewModel.MemberList.IndexOf(_ViewModel.SelectMember);
                    // IndexOf gives -1 when nothing is selected, so Up does nothing until a row is
                    // chosen. Example: from row 3, Up selects row 2.
                    if (idx >= 1)
                    {
                        idx--;
                        _ViewModel.SelectMember = _ViewModel.MemberList[idx];
                        // Keeps the newly selected member visible when the list is longer than the
                        // box.
                        listBoxMember.ScrollIntoView(_ViewModel.SelectMember);
                    }
                }
            }
            else if (e.Key == Key.Down)
            {
                if (_ViewModel.MemberList.Count > 1)
                {
                    var idx = _ViewModel.MemberList.IndexOf(_ViewModel.SelectMember);
                    // With no selection idx is -1, so Down selects row 0. On the last row, Count -
                    // 1, nothing changes.
                    if (idx < _ViewModel.MemberList.Count - 1)
                    {
                        idx++;
                        _ViewModel.SelectMember = _ViewModel.MemberList[idx];
                        listBoxMember.ScrollIntoView(_ViewModel.SelectMember);
                    }
                }
            }
        }
    }
}
