/*
 * Dialog for cancelling a reservation. It wraps the given reservation in its view model and hands
 * that model the window's BaseOkClose and Close methods, so the view model decides how the window
 * closes.
 */
using System.Windows;
using System.Windows.Controls;
using DravaTro.ViewModel.ResevreManage;
using Models.DtoModels;
using Models.ViewModels;
using StyleCommon.BaseControls;

namespace DravaTro.View.ReserveManage
{
    /// <summary>
    /// CancelResevreView.xaml 的交互逻辑
    /// </summary>
    public partial class CancelResevreView : BaseWindow
    {
        private CancelResevreViewModel vm;

        public CancelResevreView(ResevreModelDto resevreModelDto)
        {
            InitializeComponent();
            DataContext = vm = new CancelResevreViewModel(resevreModelDto);
            vm._OkcloseAction = BaseOkClose;
            vm._closeAction = Close;
        }
    }
}
