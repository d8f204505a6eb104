/*
 * Opens the exit-at-handover dialog. It builds the same ExitSystemViewModel as the plain exit
 * dialog from the given type and wires the same close actions, so any difference between the two
 * lies in the XAML.
 */
using DravaTro.ViewModel.IndexManage;
using StyleCommon.BaseControls;
using StyleCommon.CommControls;
using System;
using System.Windows;
using System.Windows.Controls;


namespace DravaTro.View.IndexManage
{
    /// <summary>
    /// HandOverExitSystemView.xaml 的交互逻辑
    /// </summary>
    public partial class HandOverExitSystemView : BaseWindow
    {
         ExitSystemViewModel exitSystemViewModel;
         public HandOverExitSystemView(EnumExitSystemType type)
        {
            InitializeComponent();
            this.DataContext = exitSystemViewModel = new ExitSystemViewModel(type);
            exitSystemViewModel._OkcloseAction = new Action(BaseOkClose);
            exitSystemViewModel._closeAction = new Action(Close);
        }
    }
}
