/*
 * Dialog showing reminders for a list of reservations; all logic lives in ReserveMsgViewModel,
 * which receives the window's Close and BaseOkClose so it can end the dialog either way.
 */
namespace DravaTro.View.ReserveManage
{
    using DravaTro.ViewModel.ResevreManage;
    using Models.DtoModels;
    using StyleCommon.BaseControls;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    /// <summary>
    /// ReserveMsgView.xaml 的交互逻辑
    /// </summary>
    public partial class ReserveMsgView : BaseWindow
    {
        ReserveMsgViewModel vm;

        public ReserveMsgView(List<ResevreModelDto> resevreModelDto)
        {
            InitializeComponent();
            this.DataContext = vm = new ReserveMsgViewModel(resevreModelDto);
            //关闭确定操作
            vm._closeAction = this.Close;
            vm._OkcloseAction = this.BaseOkClose;
        }
    }
}
