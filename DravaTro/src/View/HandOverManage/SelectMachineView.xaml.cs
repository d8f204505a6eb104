/*
 * Dialog for choosing terminals from BindMachineList, seeded with the selectMachNoList string
 * passed to the view model. The view model receives this window's OK-close and plain-close
 * routines. A header checkbox selects or clears all rows.
 */
using System.Windows;
using System.Windows.Controls;
using StyleCommon.BaseControls;
using Models.DtoModels;
using DravaTro.ViewModel.HandOverManage;
using StyleCommon;

namespace DravaTro.View.HandOverManage
{
    /// <summary>
    /// SelectMachineView.xaml 的交互逻辑
    /// </summary>
    public partial class SelectMachineView : BaseWindow
    {
        /// <summary>
        /// The field is public, so code holding the window can reach its view model.
        /// </summary>
        public SelectMachineViewModel vm;
        public SelectMachineView(string selectMachNoList)
        {
            InitializeComponent();

            this.DataContext = vm = new SelectMachineViewModel(selectMachNoList);
            vm._OkcloseAction = base.BaseOkClose;
            vm._closeAction = this.Close;
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Sets selectAll and marks every machine row as selected, whatever state each row had
            // before.
            vm.selectAll = true;
            foreach (sys_machineDto item in vm.BindMachineList)
            {
                item.IsSelected = true;
            }
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Clears selectAll and unmarks every machine row.
            vm.selectAll = false;
            foreach (sys_machineDto item in vm.BindMachineList)
            {
                item.IsSelected = false;
            }
        }
    }
}
