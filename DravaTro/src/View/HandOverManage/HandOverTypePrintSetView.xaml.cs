/*
 * Dialog for choosing which categories a handover prints, built for the given
 * EnumHandOverTypePrintSetType. The view model receives this window's OK-close and plain-close
 * routines. A header checkbox selects or clears every row in TypeList.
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
    /// HandOverTypePrintSetView.xaml 的交互逻辑
    /// </summary>
    public partial class HandOverTypePrintSetView : BaseWindow
    {
        private HandOverTypePrintSetViewModel vm;

        public HandOverTypePrintSetView(EnumHandOverTypePrintSetType type)
        {
            InitializeComponent();
            
            this.DataContext = vm = new HandOverTypePrintSetViewModel(type);
            vm._OkcloseAction = base.BaseOkClose;
            vm._closeAction = this.Close;
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // selectAll is set before the rows change, and every item is marked, so an empty
            // TypeList changes only the flag.
            vm.selectAll = true;
            foreach(t_bi_typeDto item in vm.TypeList)
            {
                item.IsSelected = true;
            }
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Clears selectAll and unmarks every category row.
            vm.selectAll = false;
            foreach (t_bi_typeDto item in vm.TypeList)
            {
                item.IsSelected = false;
            }
        }
    }
}
