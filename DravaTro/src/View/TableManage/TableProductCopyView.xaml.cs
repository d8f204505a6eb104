/*
 * Dialog that copies dishes from a table; it passes the table and the copy type to
 * TableProductCopyViewModel and gives it the window's BaseOkClose and Close so the view model can
 * end the dialog.
 */
namespace DravaTro.View.TableManage
{
    using DravaTro.ViewModel.TableManage;
    using Models.DtoModels;
    using StyleCommon.BaseControls;
    using System.Windows.Controls;

    /// <summary>
    /// TableProductCopyView.xaml 的交互逻辑
    /// </summary>
    public partial class TableProductCopyView : BaseWindow
    {
        public TableProductCopyViewModel vm;

        public TableProductCopyView(tableMasterTmpDto copyTable, EnumTableProductCopyType type)
        {
            this.InitializeComponent();
            this.DataContext = vm = new TableProductCopyViewModel(copyTable, type);
            vm._OkcloseAction = this.BaseOkClose;
            vm._closeAction = this.Close;
        }
    }
}
