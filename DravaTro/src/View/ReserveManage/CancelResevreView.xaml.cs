/*
 * Dialog for cancelling one reservation; the reservation goes to CancelResevreViewModel, which
 * ends the window through the BaseOkClose or Close delegates it is given.
 */
namespace DravaTro.View.ReserveManage
{
    using DravaTro.ViewModel.ResevreManage;
    using Models.DtoModels;
    using StyleCommon.BaseControls;
    using System.Windows.Controls;

    /// <summary>
    /// CancelResevreView.xaml 的交互逻辑
    /// </summary>
    public partial class CancelResevreView : BaseWindow
    {
        CancelResevreViewModel vm;

        public CancelResevreView(ResevreModelDto resevreModelDto)
        {
            InitializeComponent();
            this.DataContext = vm = new CancelResevreViewModel(resevreModelDto);
            vm._OkcloseAction = this.BaseOkClose;
            vm._closeAction = this.Close;
        }
    }
}
