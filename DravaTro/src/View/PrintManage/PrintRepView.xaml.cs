/*
 * Window bound to a PrintRepViewModel that needs no arguments. Its behaviour lives in the view
 * model, which ends the dialog through the two close actions set in the constructor.
 */
using DravaTro.Service.MessageService;
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using Models.PrintModels;
using StyleCommon.BaseControls;
using DravaTro.ViewModel.PrintManage;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.View.PrintManage
{
    /// <summary>
    /// PrintRepView.xaml 的交互逻辑
    /// </summary>
    public partial class PrintRepView : BaseWindow
    {
        private PrintRepViewModel ucViewModel;

        public PrintRepView()
        {
            InitializeComponent();
            // The view model is created before the actions are set, so it holds no close action
            // while its constructor runs.
            DataContext = ucViewModel = new PrintRepViewModel();
            // BaseOkClose is the OK path and Close the cancel path, so a command can pick how the
            // dialog ends.
            ucViewModel._OkcloseAction = BaseOkClose;
            ucViewModel._closeAction = Close;
        }

        private void PreviewTouchUp(object sender, RoutedEventArgs e)
        {
            
        }

        private void TouchSend(object sender, RoutedEventArgs e)
        {
        }

        private void SendTouch_KeyDown(object sender, KeyEventArgs e)
        {
            
        }

        private void SendTouch_KeyUp(object sender, KeyEventArgs e)
        {
        }
    }
}
