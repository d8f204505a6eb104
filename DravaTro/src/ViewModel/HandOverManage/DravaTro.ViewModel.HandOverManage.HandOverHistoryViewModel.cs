/*
 * Shows handover records, newest first, and for the selected one loads its detail rows and a
 * formatted print text on a background task. It then passes that text to HandOverFormatHandler for
 * display and keeps it for printing. The constructor loads the list and selects its first item,
 * and the SelectedJKD setter starts each detail load. The view must therefore assign
 * HandOverFormatHandler before such a load finishes, because it is called without a null check.
 * PrintCommand turns the most recently loaded text into printer lines and closes the window, and
 * CancelCommand only closes it.
 */
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Models.DBModels;
using Models.DtoModels;
using Models.ClientModels;
using ComBusinessLayer.WebApiBusiness;
using ComBusinessLayer.BaseBusiness;
using DravaTro.Controls;
using System.Collections.ObjectModel;
using Models.PrintModels;
using ComBusinessLayer.DataBase;
using StyleCommon.CommControls.CMessageBox;
using System.Threading.Tasks;
using SeviceLayer.Print;
using DravaTro.View.HandOverManage;
using DravaTro.ViewModelHelper;

namespace DravaTro.ViewModel.HandOverManage
{
    public class HandOverHistoryViewModel : BaseViewModel
    {
        private ComBusinessLayer.IBaseBusiness.IHandOverBusiness jkdbll = new ComBusinessLayer.BaseBusiness.HandOverBusiness();
        private ComBusinessLayer.IWebApiBusiness.IApiHandOverBusiness apijkdbll = new ComBusinessLayer.WebApiBusiness.ApiHandOverBusiness();
        private ComBusinessLayer.IBaseBusiness.IPrnModelBusiness _deliverPintBusiness = new ComBusinessLayer.BaseBusiness.PrnModelBusiness();
        public ObservableCollection<Models.DtoModels.t_sale_jkdDto> JKDList
        {
            get
            {
                return _JKDList;
            }
            set
            {
                _JKDList = value;
                this.RaisePropertyChanged(() => JKDList);
            }
        }
        private ObservableCollection<Models.DtoModels.t_sale_jkdDto> _JKDList = new ObservableCollection<Models.DtoModels.t_sale_jkdDto>();

        public Models.DtoModels.t_sale_jkdDto SelectedJKD
        {
            get
            {
                return _SelectedJKD;
            }
            set
            {
                _SelectedJKD = value;
                // Starts the asynchronous detail load for the new value; that load reads flowid,
                // so it expects a non-null selection.
                LoadSelectedInfo();
                this.RaisePropertyChanged(() => SelectedJKD);
            }
        }
        private Models.DtoModels.t_sale_jkdDto _SelectedJKD;


        public List<Models.DtoModels.t_sale_jkd_detailDto> JKDFlowList
        {
            get
            {
                return _JKDFlowList;
            }
            set
            {
                _JKDFlowList = value;
                this.RaisePropertyChanged(() => JKDFlowList);
            }
        }
        private List<Models.DtoModels.t_sale_jkd_detailDto> _JKDFlowList = new List<Models.DtoModels.t_sale_jkd_detailDto>();

        //取消
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(_CancelCommand);
            }
        }

        /// <summary>
        /// 打印
        /// </summary>
        public ICommand PrintCommand
        {
            get
            {
                return new RelayCommand(_PrintCommand);
            }
        }

        /// <summary>
        /// Receives the formatted print text on the UI thread after each detail load; the view
        /// assigns it so the text can be displayed.
        /// </summary>
        public delegateFormatHandOver HandOverFormatHandler;

        /// <summary>
        /// Text of the most recently applied selection, used by _PrintCommand; it stays empty until
        /// the first detail load completes.
        /// </summary>
        private string printText = "";

        /// <summary>
        /// 构造函数
        /// </summary>
        public HandOverHistoryViewModel()
        {
            LoadInfo();
        }

        private void LoadInfo()
        {
            //列表
            var blldatas = jkdbll.GetSaleJKDList();
            
            // When the business call returns null, JKDList keeps its empty initial collection and
            // nothing gets selected.
            if (blldatas != null)
            {
                //排序
                JKDList = ((IEnumerable<t_sale_jkdDto>)blldatas)
                .OrderByDescending(c => (c.createtime)).ToObservableCollection();
            }
            //默认选择第一个
            if (JKDList != null && JKDList.Count > 0)
            {
                // Setting the property rather than the field runs LoadSelectedInfo, so the first
                // record's details load without any user action.
                SelectedJKD = JKDList[0];
            }
        }

        //点击装载右侧数据
        private void LoadSelectedInfo()
        {
            Task.Run(() => _LoadSelectedInfo());
        }

        private void _LoadSelectedInfo()
        {
            // Captures the selection once, so the fetch, the print text and the staleness check
            // below all refer to the same record even if the user clicks another one meanwhile.
            var jkd = SelectedJKD;
            var flowList = jkdbll.GetSaleJKDDetailList(jkd.flowid);
            List<string> printLines = jkdbll.GetJKDHistoryPrintInfo(jkd, flowList);
            // Lines are joined with no separator, so any line breaks come from the returned
            // strings themselves; _PrintCommand later splits this text on '\n'.
            string sprnText = string.Join("", printLines);
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Drops a stale result: if the selection changed while this load ran, the newer
                // load applies its own data, so fast clicking never shows details of a record that
                // is no longer selected.
                if (!ReferenceEquals(jkd, SelectedJKD))
                {
                    return;
                }
                JKDFlowList = flowList;
                printText = sprnText;
                HandOverFormatHandler(sprnText);
            }));
        }

        //取消
        private void _CancelCommand()
        {
            BaseClose();
        }

        /// <summary>
        /// 打印
        /// </summary>
        private void _PrintCommand()
        {
            // If no load has completed, printText is empty and Split yields one empty string, so a
            // single blank line is sent to the printer.
            var lines = new List<string>(printText.Split('\n'));
            var prnLines = new List<PrnTicketInfo>();
            foreach (var line in lines)
            {
                PrnTicketInfo model = new PrnTicketInfo();
                model.sPrnLineStr = line;
                model.iUnderLine = 0;
                model.iPrnFontNo = 8;
                model.iSolid = 0;
                model.iHeigtTimes = 0;
                prnLines.Add(model);
            }
            var result = _deliverPintBusiness.PrintAllTicketInfo(10, null, prnLines);
            if (!result.Success)
            {
                CMessageBox.Show("打印失败：" + result.Message, 3, "");
            }
            // Closes with the OK result whether or not printing succeeded; a failure is reported
            // only through the message box.
            BaseOKClose();
        }
        public delegate void delegateFormatHandOver(string text);
    }
}
