/*
 * User control for the print management page. Its constructor loads the XAML and binds a new
 * parameterless PrintManageViewModel as the data context, so the view model exists as soon as the
 * control is constructed and needs no outside arguments.
 */
using System.Windows;
using System.Windows.Controls;
using StyleCommon;
using StyleCommon.BaseControls;
using ComBusinessLayer.BaseBusiness;
using DravaTro.ViewModel;
using DravaTro.ViewModel.PrintManage;
using ComBusinessLayer.MainTabPage;
using Models.PrintModels;
using Newtonsoft.Json;
using System.Windows.Markup;

namespace DravaTro.View.PrintManage
{
    /// <summary>
    /// PrintManageView.xaml 的交互逻辑
    /// </summary>
    public partial class PrintManageView : BaseUserControl
    {
        PrintManageViewModel _ViewModel;

        public PrintManageView()
        {
            this.InitializeComponent();
            this.DataContext = _ViewModel = new PrintManageViewModel();
        }

        public void Init(Window ownerWindow)
        {
        }
    }
}
