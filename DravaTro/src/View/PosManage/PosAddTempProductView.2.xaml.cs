/*
 * Window that passes a type record to its view model, lets the view model close it through two
 * delegates, and focuses the input box once loaded.
 */
using DravaTro.ViewModel.PosManage;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System.Windows;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosAddTempProductView.xaml 的交互逻辑
    /// </summary>
    public partial class PosAddTempProductView : BaseWindow
    {
        private PosAddTempProductViewModel vm;

        public PosAddTempProductView(t_bi_typeDto typeDto)
        {
            InitializeComponent();
            this.DataContext = vm = new PosAddTempProductViewModel(typeDto);

            vm._OkcloseAction = BaseOkClose;
            vm._closeAction = Close;
            this.Loaded += PosAddTempProductView_Loaded;
        }

        private void PosAddTempProductView_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus is set here because the box cannot take focus before the window is shown.
            this.txtInput.Focus();
        }
    }
}
