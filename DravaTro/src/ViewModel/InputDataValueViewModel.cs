/*
 * View model for a dialog that shows a label, a barcode and a unit and collects one value. It
 * closes with a false result on cancel and a true one on confirm. The constructor fills the
 * display properties and stores a check delegate and a query delegate, whose types are declared
 * alongside it. When the label is the quality-control text, confirm first checks that the entered
 * value parses to a number above 0 and at most 1000.
 */
using ComBusinessLayer.BaseBusiness;
using GalaSoft.MvvmLight.Command;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;
using System.Data;
using System.Windows.Input;

namespace DravaTro.ViewModel
{
    /// <summary>
    /// 公共的检测处理连接委托
    /// </summary>
    /// <returns></returns>
    public delegate bool DelegateInputDataValueCheck();
    /// <summary>
    /// 公共的检测处理委托
    /// </summary>
    /// <returns></returns>
    public delegate DataTable DelegateInputDataValuQuery(string cypeCode);

    /// <summary>
    /// 质控ViewModel
    /// </summary>
    public class InputDataValueViewModel : BaseViewModel
    {
        #region 委托

        /// <summary>
        /// 公共的检测处理委托
        /// </summary>
        /// <returns></returns>
        private DelegateInputDataValueCheck m_EventCheckData;
        /// <summary>
        /// 查询处理连接
        /// </summary>
        /// <returns></returns>
        private DelegateInputDataValuQuery m_QueryData;
        #endregion

        #region 属性

        private string CurrShowWaterUi;
        /// <summary>
        /// 当前操作之条形码
        /// </summary>
        public string CurrShowWater
        {
            get
            {

                return CurrShowWaterUi;
            }
            set
            {
                CurrShowWaterUi = value;
                RaisePropertyChanged(() => CurrShowWater);
            }
        }
        private string CurrShowTextUi;
        /// <summary>
        /// 当前操作之质控样本名称
        /// </summary>
        public string CurrShowText
        {
            get
            {

                return CurrShowTextUi;
            }
            set
            {
                CurrShowTextUi = value;
                RaisePropertyChanged(() => CurrShowText);
            }
        }

        private string CurrShowValueUi;
        /// <summary>
        /// 当前操作之质控值
        /// </summary>
        public string CurrShowValue
        {
            get
            {

                return CurrShowValueUi;
            }
            set
            {
                CurrShowValueUi = value;
                RaisePropertyChanged(() => CurrShowValue);
            }
        }
        private string CurrShowUnitUi;
        /// <summary>
        /// 当前操作之质控值所在的单位
        /// </summary>
        public string CurrShowUnit
        {
            get
            {

                return CurrShowUnitUi;
            }
            set
            {
                CurrShowUnitUi = value;
                RaisePropertyChanged(() => CurrShowUnit);
            }
        }
        #endregion

        #region 构造函数
        /// <param name="TmpShowText">显示的文本</param>
        /// <param name="TmpShowWater">显示的条形码</param>
        /// <param name="TmpShowUnit">显示的单位</param>
        /// <param name="checkdata">检测方法</param>
        /// <param name="queryEvent">查询方法</param>
        /// <param name="defval">默认参数</param>
        public InputDataValueViewModel(string TmpShowText, string TmpShowWater, string TmpShowUnit, DelegateInputDataValueCheck checkdata, DelegateInputDataValuQuery queryEvent, string defval = "")
        {
            CurrShowText = TmpShowText;
            CurrShowWater = TmpShowWater;
            CurrShowUnit = TmpShowUnit;
            // An empty or null defval leaves CurrShowValue at null rather than setting it to an
            // empty string.
            if (!string.IsNullOrEmpty(defval))
            {
                CurrShowValue = defval;
            }
            // A null delegate leaves the matching field null, as it already was.
            if (null != checkdata)
            {
                m_EventCheckData = checkdata;
            }
            if (null != queryEvent)
            {
                m_QueryData = queryEvent;
            }
        }
        #endregion

        #region 命令绑定
        /// <summary>
        /// 取消命令
        /// </summary>
        public ICommand CancelCommand
        {
            // Same routing as the base CancelCommand: BaseClose, which gives winDialogResult
            // false.
            get { return new RelayCommand(CancelEvent, false); }
        }
        /// <summary>
        /// 确认命令
        /// </summary>
        public ICommand OkCommand
        {
            get { return new RelayCommand(OkEvent, false); }
        }
        #endregion

        #region 事件

        /// <summary>
        /// 取消函数事件
        /// </summary>
        private void CancelEvent()
        {
            BaseClose();
        }
        /// <summary>
        /// 确认函数事件
        /// </summary>
        private void OkEvent()
        {
            // Only this exact label triggers the range check; any other label confirms whatever
            // text was entered.
            if (CurrShowText == "质控")
            {
                decimal tmpShow;
                // TryParse failure is not checked separately: text such as "abc" or an empty value
                // leaves tmpShow at 0, which the range test then rejects.
                decimal.TryParse(CurrShowValue, out tmpShow);

                // The allowed range is above 0 up to and including 1000: "1000" passes, while "0",
                // "-5" and "1000.5" are rejected.
                if (tmpShow <= 0 || tmpShow > 1000)
                {
                    StyleCommon.CommControls.CMessageBox.CMessageBox.Show("质控值范围有误！", 3, "");
                    // Clearing the value and returning keeps the dialog open for a new entry, and
                    // BaseOKClose is not reached.
                    CurrShowValue = "";
                    return;
                }
            }
            // Sets winDialogResult to true and posts _OkcloseAction.
            BaseOKClose();
        }
        #endregion
    }
}
