/*
 * Window that builds its view model from a sale detail line and hands it two delegates through
 * which the view model closes the window.
 */
using DravaTro.ViewModel.PosManage;
using Models.DtoModels;
using StyleCommon.BaseControls;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosDetailPersentView.xaml 的交互逻辑
    /// </summary>
    public partial class PosDetailPersentView : BaseWindow
    {
        private PosDetailPersentViewModel vm;

        public PosDetailPersentView(t_sale_detail_tmpDto detailDto)
        {
            InitializeComponent();
            this.DataContext = vm = new PosDetailPersentViewModel(detailDto);

            vm._OkcloseAction = BaseOkClose;
            vm._closeAction = Close;
        }
    }
}
