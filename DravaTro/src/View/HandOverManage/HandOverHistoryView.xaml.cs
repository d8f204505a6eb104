/*
 * Window that lists past handovers in a DataGrid beside a text preview of receipt text. The
 * constructor passes the sort type and summary flags to HandOverHistoryViewModel, gives it this
 * window's OK-close and plain-close routines, and sets formatHandOverEvent as its
 * HandOverFormatHandler. The formatter renders each line of the text it is given as a TextBlock in
 * PanelView.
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
using Models.DtoModels;
using StyleCommon;
using Models.PrintModels;
using StyleCommon.CommControls;
using Microsoft.Win32;
using Google.Protobuf;

namespace DravaTro.View.HandOverManage
{
    /// <summary>
    /// HandOverHistoryView.xaml 的交互逻辑
    /// </summary>
    public partial class HandOverHistoryView : StyleCommon.BaseControls.BaseWindow
    {
        private HandOverHistoryViewModel vm;

        public HandOverHistoryView(string sorttype, bool proFlag, bool proTypeFlag, bool retireFlag, bool presentFlag)
        {
            InitializeComponent();

            this.DataContext = vm = new HandOverHistoryViewModel(sorttype, proFlag, proTypeFlag, retireFlag, presentFlag);

            // Both closing routines are handed over as actions, so the view model can end the
            // window either way without holding a reference to it.
            vm._OkcloseAction = base.BaseOkClose;
            vm._closeAction = this.Close;

            // The handler is set after the view model is constructed, so the view model's
            // constructor cannot reach it.
            vm.HandOverFormatHandler = formatHandOverEvent;
        }

        private void dg_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row shows 1, and a row that is loaded again
            // after scrolling takes its current position.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void formatHandOverEvent(string handOverInfo)
        {
            List<TextBlock> txtBlockList = new List<TextBlock>();
            // An empty string still splits into one line, so the preview shows a single blank row.
            List<string> prnLineList = new List<string>(handOverInfo.Split('\n'));

            // Each call replaces the preview instead of adding to it.
            PanelView.Children.Clear();
            foreach (string item in prnLineList)
            {
                PrnTicketInfo print = new PrnTicketInfo();

                // A piece containing a carriage return loses its last character, so "Total 12\r"
                // from CRLF text shows as "Total 12".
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

        /// <summary>
        /// Handling the feedback keeps the window from shifting when a touch pan hits the scroll
        /// limit.
        /// </summary>
        private void scrollViewer_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            e.Handled = true;
        }
    }
}
