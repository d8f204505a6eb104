/*
 * Dialog for adding an ad-hoc product under the given type. The view model is built from that type
 * and receives the OK-close and plain Close callbacks. Input focus moves to txtInput once the
 * window loads.
 */
using DravaTro.ViewModel.PosManage;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosAddTempProductView.xaml 的交互逻辑
    /// </summary>
    public partial class PosAddTempProductView : BaseWindow
    {
        PosAddTempProductViewModel vm;
        public PosAddTempProductView(t_bi_typeDto typeDto)
        {
            InitializeComponent();
            this.DataContext = vm = new PosAddTempProductViewModel(typeDto);
            vm._OkcloseAction = base.BaseOkClose;
            vm._closeAction = this.Close;
            this.Loaded += CreateCardView_Loaded;
        }

        /// <summary>
        /// Focus is set in Loaded, after the visual tree exists, so typing reaches txtInput without
        /// a tap first.
        /// </summary>
        void CreateCardView_Loaded(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();
        }
    }
}
