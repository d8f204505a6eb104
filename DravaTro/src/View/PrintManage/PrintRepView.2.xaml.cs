/*
 * Code-behind for a print window whose logic lives in PrintRepViewModel. The constructor binds
 * that view model and hands it this window's two closing methods, and the event handlers below
 * have empty bodies.
 */
using DravaTro.ViewModel.PrintManage;
using log4net;
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using SeviceLayer;
using StyleCommon.BaseControls;
using StyleCommon.CommControls.CMessageBox;
using System.Runtime.Remoting.Messaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DravaTro.ViewModelHelper;

namespace DravaTro.View.PrintManage
{
    /// <summary>
    /// PrintRepView.xaml 的交互逻辑
    /// </summary>
    public partial class PrintRepView : BaseWindow
    {
        private PrintRepViewModel _viewModel = null;

        public PrintRepView()
        {
            InitializeComponent();
            //模型赋值
            this.DataContext = _viewModel = new PrintRepViewModel();

            //将该窗体的OkClose方法赋值到ViewModel中关闭页面的Action
            _viewModel._OkcloseAction = this.BaseOkClose;
            // The second delegate closes the window directly through Close.
            _viewModel._closeAction = this.Close;
        }


        /// <summary>
        /// This handler and the three below have empty bodies, so the events they receive trigger
        /// no action here.
        /// </summary>
        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void BaseUserControl_IsVisibleChanged(object sender, RoutedEventArgs e)
        {
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void TextBoxEx_TextChanged(object sender, KeyEventArgs e)
        {
        }
    }
}
