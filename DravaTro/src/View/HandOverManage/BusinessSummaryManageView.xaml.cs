/*
 * Hosts the business-summary variant of the handover screen, whose text preview is drawn by
 * formatHandOverEvent. Init resets the option switches, builds a HandOverManageViewModel with the
 * number 2 and this view's formatter, copies each switch's Init result into the view model and
 * then calls Refresh. The formatter turns receipt text into one TextBlock per line in PanelView.
 * vm stays null until Init runs, so Init must come before any use of the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using StyleCommon.BaseControls;
using DravaTro.ViewModel.HandOverManage;
using System.Windows.Media.Media3D;
using StyleCommon;
using Microsoft.Win32;
using Models.PrintModels;
using Models.DtoModels;
using StyleCommon.CommControls;

namespace DravaTro.View.HandOverManage
{
    /// <summary>
    /// BusinessSummaryManageView.xaml 的交互逻辑
    /// </summary>
    public partial class BusinessSummaryManageView : BaseUserControl
    {
        private HandOverManageViewModel vm;

        public BusinessSummaryManageView()
        {
            InitializeComponent();
        }

        public void Init(Window ownerWindow)
        {
            // Each switch is reset here, before the view model reads its state through Init below.
            ucSwitchBoxProSummaryFlag.Reset();
            ucSwitchBoxRetireFlag.Reset();
            ucSwitchBoxProTypeFlag.Reset();
            ucOnlineQueryFlag.Reset();

            this.DataContext = vm = new HandOverManageViewModel(2, formatHandOverEvent);
            vm.OwnerWindow = ownerWindow;
            vm.ProFlag = ucSwitchBoxProSummaryFlag.Init();
            vm.RetireFlag = ucSwitchBoxRetireFlag.Init();
            vm.ProTypeFlag = ucSwitchBoxProTypeFlag.Init();

            vm.OnlineQueryFlag = ucOnlineQueryFlag.Init();

            // InitFlag is raised only after every flag has been copied, so the first Refresh sees
            // the full set of options.
            vm.InitFlag = true;
            vm.Refresh();

            if (XamlBindingHelper.Is1024Screen == true)
            {
                tbSortType.Orientation = Orientation.Vertical;
            }
        }

        /// <summary>
        /// Marking the feedback handled stops the window from being dragged along when a touch pan
        /// reaches the end of the scroll range.
        /// </summary>
        private void scrollViewer_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            e.Handled = true;
        }

        private void formatHandOverEvent(string handOverInfo)
        {
            List<TextBlock> txtBlockList = new List<TextBlock>();
            // Split on '\n' leaves a trailing '\r' on lines from CRLF text, and an empty string
            // still yields one empty line, shown as a blank row.
            List<string> prnLineList = new List<string>(handOverInfo.Split('\n'));

            // Clearing first makes each call replace the preview instead of adding to it.
            PanelView.Children.Clear();
            foreach (string item in prnLineList)
            {
                PrnTicketInfo print = new PrnTicketInfo();

                // If the piece contains a carriage return, its last character is dropped, so "Cash
                // 30.00\r" becomes "Cash 30.00".
                if (item.Contains("\r") == true)
                {
                    print.sPrnLineStr = item.Substring(0, item.Length - 1);
                }
                else
                {
                    print.sPrnLineStr = item;
                }

                print.iUnderLine = 0;
                print.iPrnFontNo = 16;
                print.iSolid = 0;
                print.iHeigtTimes = 0;

                TextBlock txt = new TextBlock();
                txt.FontFamily = new FontFamily("宋体");
                txt.FontSize = print.iPrnFontNo.Value;
                txt.Text = print.sPrnLineStr;
                txt.Margin = new Thickness(5, 2, 0, 0);
                PanelView.Children.Add(txt);
            }
        }
    }
    
}
