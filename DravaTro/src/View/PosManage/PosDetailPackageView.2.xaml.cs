/*
 * Window that gives a sale detail line to its view model and lets the view model close it through
 * two delegates. It links the keyboard control to the input box and focuses that box once loaded.
 */
using DravaTro.ViewModel.PosManage;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System.Windows;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosDetailPackageView.xaml 的交互逻辑
    /// </summary>
    public partial class PosDetailPackageView : BaseWindow
    {
        private PosDetailPackageViewModel vm;

        public PosDetailPackageView(t_sale_detail_tmpDto detailDto)
        {
            InitializeComponent();
            this.DataContext = vm = new PosDetailPackageViewModel(detailDto);

            vm._OkcloseAction = BaseOkClose;
            vm._closeAction = Close;
            //只能numberKeyboard
            keyboard.RegisterTextBox(txtInput);
            this.Loaded += PosAddTempProductView_Loaded;
        }

        private void PosAddTempProductView_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus waits for Loaded, when the box is part of the shown window.
            this.txtInput.Focus();
        }
    }
}
