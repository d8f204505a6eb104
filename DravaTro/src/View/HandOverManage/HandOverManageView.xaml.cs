/*
 * Hosts the main handover screen, including the print switch, and shows receipt text as a
 * line-by-line preview. Init resets the switches, creates a HandOverManageViewModel with the
 * number 1 and this view's formatter, and copies the print, product-summary, return, product-type
 * and present switch states into it. It then raises InitFlag and calls Refresh.
 * formatHandOverEvent turns the text it receives into one TextBlock per line in PanelView. vm is
 * null until Init runs.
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
    /// HandOverManageView.xaml 的交互逻辑
    /// </summary>
    public partial class HandOverManageView : StyleCommon.BaseControls.BaseUserControl
    {
        private HandOverManageViewModel vm;

        public HandOverManageView()
        {
            InitializeComponent();
        }

        public void Init(Window ownerWindow)
        {

            // The switches are reset before the view model is built and before their Init results
            // are read below.
            ucSwitchBoxPrintFlag.Reset();
            ucSwitchBoxProSummaryFlag.Reset();
            ucSwitchBoxRetireFlag.Reset();
            ucSwitchBoxProTypeFlag.Reset();
            ucSwitchBoxPresentFlag.Reset();

            this.DataContext = vm = new HandOverManageViewModel(1, formatHandOverEvent);
            vm.OwnerWindow = ownerWindow;
            vm.PrintFlag = ucSwitchBoxPrintFlag.Init();
            vm.ProFlag = ucSwitchBoxProSummaryFlag.Init();
            vm.RetireFlag = ucSwitchBoxRetireFlag.Init();
            vm.ProTypeFlag = ucSwitchBoxProTypeFlag.Init();
            vm.PresentFlag = ucSwitchBoxPresentFlag.Init();

            // InitFlag is raised only after all five flags are assigned, so the first Refresh runs
            // with every option in place.
            vm.InitFlag = true;
            vm.Refresh();

            // When the helper reports the 1024 screen layout, the sort-type choices are stacked
            // vertically to fit the narrow options column.
            if (XamlBindingHelper.Is1024Screen == true)
            {
                tbSortType.Orientation = Orientation.Vertical;
            }
        }

        /// <summary>
        /// Handling the event stops a touch pan that reaches the end of the list from dragging the
        /// whole window.
        /// </summary>
        private void scrollViewer_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            e.Handled = true;
        }

        private void formatHandOverEvent(string handOverInfo)
        {
            List<TextBlock> txtBlockList = new List<TextBlock>();
            // Splitting on '\n' alone leaves any '\r' from CRLF text on each piece, and an empty
            // string gives one blank line.
            List<string> prnLineList = new List<string>(handOverInfo.Split('\n'));

            // Clearing first makes each new summary replace the old preview.
            PanelView.Children.Clear();
            foreach (string item in prnLineList)
            {
                PrnTicketInfo print = new PrnTicketInfo();

                // A piece containing a carriage return loses its last character, so "Cash 30.00\r"
                // becomes "Cash 30.00".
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
                // The font size comes from the 16 set on iPrnFontNo above.
                txt.FontSize = print.iPrnFontNo.Value;
                txt.Text = print.sPrnLineStr;
                txt.Margin = new Thickness(5, 2, 0, 0);
                PanelView.Children.Add(txt);
            }
        }
    }
}
