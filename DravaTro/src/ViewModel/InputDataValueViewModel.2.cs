/*
 * Backs a small input dialog for a price or quantity. The constructor fills the label, watermark,
 * unit and optional default value, and keeps two caller-supplied delegates. OK checks the entered
 * text only when the label is exactly "数量"; otherwise it closes through BaseOKClose, which sets
 * winDialogResult to true. Cancel closes through BaseClose, which leaves the flag false.
 */
using GalaSoft.MvvmLight.Command;
using StyleCommon.CommControls.CMessageBox;
using System.Windows.Input;

namespace DravaTro.ViewModel
{
    /// <summary>
    /// 输入价格，数量，只能输入数字
    /// </summary>
    public class InputDataValueViewModel : BaseViewModel
    {
        //当前要提示的内容：比如输入价格，请输入数量
        private string _currshowwater;
        public string CurrShowWater
        {
            get { return _currshowwater; }
            set
            {
                _currshowwater = value;
                RaisePropertyChanged("CurrShowWater");
            }
        }

        //当前要提示的内容：比如输入价格，请输入数量
        private string _currshowtext;
        public string CurrShowText
        {
            get { return _currshowtext; }
            set
            {
                _currshowtext = value;
                RaisePropertyChanged("CurrShowText");
            }
        }

        //当前输入的值
        private string _currshowvalue;
        public string CurrShowValue
        {
            get { return _currshowvalue; }
            set
            {
                _currshowvalue = value;
                RaisePropertyChanged("CurrShowValue");
            }
        }
        //当前单位
        private string _currshowunit;
        public string CurrShowUnit
        {
            get { return _currshowunit; }
            set
            {
                _currshowunit = value;
                RaisePropertyChanged("CurrShowUnit");
            }
        }
        private DelegateInputDataValueCheck DelegateInputDataValueCheckEvent;
        private DelegateInputDataValuQuery DelegateInputDataValueEvent;

        /// <summary>
        /// Declares its own CancelCommand, hiding the inherited one; it also builds a new
        /// RelayCommand on each read and ends in BaseClose.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand(CancelWindow); }
        }

        public ICommand OkCommand
        {
            get { return new RelayCommand(OkWindow); }
        }

        public InputDataValueViewModel(string TmpShowText, string TmpShowWater, string TmpShowUnit, DelegateInputDataValueCheck checkdata, DelegateInputDataValuQuery queryEvent, string defval = "")
        {
            CurrShowText = TmpShowText;
            CurrShowWater = TmpShowWater;
            CurrShowUnit = TmpShowUnit;

            // A null or empty default leaves CurrShowValue unset, so it stays null rather than
            // becoming an empty string.
            if (!string.IsNullOrEmpty(defval))
            {
                CurrShowValue = defval;
            }

            //业务操作
            if (checkdata != null)
                DelegateInputDataValueCheckEvent = checkdata;

            //业务操作
            if (queryEvent != null)
                DelegateInputDataValueEvent = queryEvent;
        }

        private void CancelWindow()
        {
            BaseClose();
        }

        private void OkWindow()
        {
            // The range check applies only when the label text equals "数量"; any other label, such
            // as a price, is accepted without parsing.
            if (CurrShowText == "数量")
            {
                decimal tmpCheckVal = 0;
                // Non-numeric text leaves tmpCheckVal at 0, so it fails the check below just like
                // an entry of zero.
                decimal.TryParse(CurrShowValue, out tmpCheckVal);
                // Accepts values in (0, 1000]: "1000" passes, while "1000.5", "0" and "-3" show
                // the warning, clear the field and keep the dialog open.
                if (tmpCheckVal <= 0 || tmpCheckVal > 1000m)
                {
                    CMessageBox.Show("单次手工录入数量不能超过1000.请重新输入!", CMessageBoxIcon.Warning, "");
                    this.CurrShowValue = "";
                    return;
                }
            }
            BaseOKClose();
        }
    }
}
