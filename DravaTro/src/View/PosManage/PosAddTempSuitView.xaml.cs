/*
 * Dialog for adding an ad-hoc set under the given type. The view model is built from that type and
 * gets the OK-close and plain Close callbacks. Focus goes to txtInput when the window loads.
 */
using DravaTro.ViewModel.PosManage;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosAddTempSuitView.xaml 的交互逻辑
    /// </summary>
    public partial class PosAddTempSuitView : BaseWindow
    {
        /// <summary>
        /// This field is public, unlike in most sibling dialogs, so the code that opens this window
        /// can reach its view model directly.
        /// </summary>
        public PosAddTempSuitViewModel vm;
        public PosAddTempSuitView(t_bi_typeDto typeDto)
        {
            InitializeComponent();
            this.DataContext = vm = new PosAddTempSuitViewModel(typeDto);
            vm._OkcloseAction = base.BaseOkClose;
            vm._closeAction = this.Close;
            this.Loaded += CreateCardView_Loaded;
        }

        void CreateCardView_Loaded(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();
        }
    }
}
