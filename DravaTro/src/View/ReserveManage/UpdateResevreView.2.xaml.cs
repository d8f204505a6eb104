/*
 * Page for editing a reservation, with the reservation argument defaulting to null. The
 * constructor resets the print-flag switch and builds the view model with a back callback. It then
 * sets ResevrePrintFlag from the switch's Init result. Each table selection is checked against the
 * table's reservationflag before the selected list is written into the model.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using DravaTro.ViewModel.ResevreManage;
using Models.DtoModels;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.View.ReserveManage
{
    /// <summary>
    /// UpdateResevreView.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateResevreView
    {
        private UpdateResevreViewModel vm;
        public UpdateResevreView(ResevreModelDto resevreModelDto = null)
        {
            InitializeComponent();

            ucSwitchBoxResevreFlag.Reset();

            DataContext = vm = new UpdateResevreViewModel(GoBack, resevreModelDto);
            vm.ResevrePrintFlag = ucSwitchBoxResevreFlag.Init();
        }

        public void GoBack()
        {
            NavigationService.GetNavigationService(this).GoBack();
        }

        private void lbTable_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection or a non-table item gives null here, which is ignored.
            var t = lbTable.SelectedItem as tableMasterTmpDto;
            if (t == null) return;
            // A flag of 0 rejects the table. A message is shown and the selection falls back to
            // the last table already in the model, or is cleared when the model has no list. That
            // reassignment raises this handler again.
            if (t.reservationflag == 0)
            {
                CMessageBox.Show("该桌台不允许预定,请选择其他桌台", 3, "");
                if (vm.ResevreModel.tablelist != null)
                {
                    lbTable.SelectedItem = vm.ResevreModel.tablelist.LastOrDefault();
                }
                else
                {
                    lbTable.SelectedItem = null;
                }

                return;
            }

            // The whole current multi-selection replaces tablelist, so deselecting a table also
            // drops it from the model.
            var selecttables = lbTable.SelectedItems.Cast<tableMasterTmpDto>().ToList();
            vm.ResevreModel.tablelist = selecttables;


        }
    }
}
