/*
 * Records deposits for a table and lists existing deposits on a second tab. The constructor gives
 * the view model its close callbacks, a focus callback and the print switch's starting state. With
 * defaultShowList set, it hides the deposit tab and opens straight on the list. Any editable text
 * box that gains focus takes over the on-screen keyboard, and list row headers keep counting
 * across pages.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DravaTro.ViewModel.TableManage;
using Models.DtoModels;

namespace DravaTro.View.TableManage
{
    /// <summary>
    /// 订金页面
    /// </summary>
    public partial class TableDepositView : StyleCommon.BaseControls.BaseWindow
    {
        TableDepositViewModel viewModel;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="tableInfo">餐台信息</param>
        /// <param name="defaultShowList">是否直接展示交金列表</param>
        public TableDepositView(tableMasterTmpDto tableInfo, bool defaultShowList = false)
        {
            InitializeComponent();
            this.DataContext = viewModel = new TableDepositViewModel(tableInfo);
            viewModel._OkcloseAction = new Action(base.BaseOkClose);
            viewModel._closeAction = new Action(base.Close);
            // The view model calls this callback to move focus to the input box on whichever tab
            // is selected.
            viewModel._focusAction = FocusOnInput;
            viewModel.PrintFlag = this.ucSwitchBox.Init(false);
            if (defaultShowList)
            {
                // Tab index 1 is the query list; hiding the deposit tab leaves the list as the
                // only page shown.
                this.tabDeposit.Visibility = Visibility.Collapsed;
                viewModel.TabSelectedIndex = 1;//查询一行
            }
            this.Loaded += TableDepositView_Loaded;
        }

        private void TableDepositView_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtInput.Focus();
        }

        private void FocusOnInput()
        {
            if (viewModel.TabSelectedIndex == 1)
            {
                this.txtInputQuery.Focus();//查询一行
            }
            else
            {
                this.txtInput.Focus();
            }
        }

        /// <summary>
        /// 当键盘focus时动态绑定正确的输入键盘
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_GotFocus(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is TextBox)
            {
                var textbox = (TextBox)e.OriginalSource;
                // Read-only or disabled boxes are skipped, so the keyboard stays attached to the
                // last editable box.
                if (!textbox.IsReadOnly && textbox.IsEnabled) this.keyboard.RegisterTextBox(textbox);
            }
        }

        private void datagrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if (viewModel.FooterPageDto.CurrentPage == 1)
                e.Row.Header = e.Row.GetIndex() + 1;
            else
            {
                // Headers continue from earlier pages: on page 3 with a page size of 10, row index
                // 0 gets 0 + 2 × 10 + 1 = 21.
                e.Row.Header = e.Row.GetIndex() + (viewModel.FooterPageDto.CurrentPage - 1) * viewModel.FooterPageDto.PageSize + 1;
            }
        }
    }
}
