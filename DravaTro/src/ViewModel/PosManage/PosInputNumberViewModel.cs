/*
 * Collects one number from the cashier. The constructor picks the title, hint and numeric rules
 * from the input type and then applies any caller overrides. The bound properties raise change
 * notifications so the view shows the values set in the constructor. On OK, blank text is
 * rejected, then the optional check delegate runs. A negative check result clears the field and
 * refocuses it; any other result closes the dialog as confirmed.
 */
using GalaSoft.MvvmLight.Command;
using log4net;
using System.Windows.Input;
using System.Windows.Controls;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.ViewModel.PosManage
{
    public class PosInputNumberViewModel : BaseViewModel
    {
        public string NumberText
        {
            get { return mNumberText; }
            set
            {
                mNumberText = value;
                RaisePropertyChanged(() => NumberText);
            }
        }

        public string WaterMarkText
        {
            get { return mWaterMarkText; }
            set
            {
                mWaterMarkText = value;
                RaisePropertyChanged(() => WaterMarkText);
            }
        }

        public string WinTitleText
        {
            get { return mWinTitleText; }
            set
            {
                mWinTitleText = value;
                RaisePropertyChanged(() => WinTitleText);
            }
        }

        public string EndLabelText
        {
            get { return mEndLabelText; }
            set
            {
                mEndLabelText = value;
                RaisePropertyChanged(() => EndLabelText);
            }
        }

        public string LabelText
        {
            get { return mLabelText; }
            set
            {
                mLabelText = value;
                RaisePropertyChanged(() => LabelText);
            }
        }

        /// <summary>
        /// This is set true only for the order-number and discount-amount types. The voucher type
        /// keeps false.
        /// </summary>
        public bool IsNumeric
        {
            get { return mIsNumeric; }
            set
            {
                mIsNumeric = value;
                RaisePropertyChanged(() => IsNumeric);
            }
        }

        /// <summary>
        /// This is 0 for whole order numbers and 2 for discount amounts. Any type that does not set
        /// it keeps 0.
        /// </summary>
        public ushort DecimalPlaces
        {
            get { return mDecimalPlaces; }
            set
            {
                mDecimalPlaces = value;
                RaisePropertyChanged(() => DecimalPlaces);
            }
        }

        /// <summary>
        /// Each read builds a new RelayCommand, so bindings that read the property again get a
        /// different instance that runs the same handler.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(CancelView);
            }
        }

        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(OKView);
            }
        }

        /// <summary>
        /// The constructor always overwrites this default with its type argument.
        /// </summary>
        DravaTro.View.PosManage.EnumPosInputNumberViewType mInputType = View.PosManage.EnumPosInputNumberViewType.FastFoodTableNo;
        /// <summary>
        /// This can be null, and then OK skips the check step.
        /// </summary>
        DravaTro.ViewModel.PosManage.DelegatePosInputNumberCheck mCheckHandler;

        string mNumberText;
        string mWaterMarkText;
        string mWinTitleText;
        string mEndLabelText;
        string mLabelText;
        bool mIsNumeric = false;
        ushort mDecimalPlaces = 0;

        public PosInputNumberViewModel(View.PosManage.EnumPosInputNumberViewType type,
                                       DelegatePosInputNumberCheck checkhandler,
                                       string winTitle = "",
                                       string defaultValue = "")
        {
            mInputType = type;
            mCheckHandler = checkhandler;


            // For example, CurFlag gives a numeric field with two decimal places. A type value not
            // listed here leaves the title and hint null and the rules at their defaults.
            switch (mInputType)
            {
                case View.PosManage.EnumPosInputNumberViewType.FastFoodTableNo:
                    WinTitleText = DravaTro.Properties.Resources.str_input_order_no;
                    WaterMarkText = DravaTro.Properties.Resources.str_input_order_no;
                    LabelText = "";
                    IsNumeric = true;
                    DecimalPlaces = 0;
                    break;

                // Unlike the other cases, this one does not touch IsNumeric or DecimalPlaces, so
                // they keep their defaults.
                case View.PosManage.EnumPosInputNumberViewType.InputFavourableNo:
                    WinTitleText = DravaTro.Properties.Resources.str_input_preferential_no;
                    WaterMarkText = DravaTro.Properties.Resources.str_input_voucher_number;
                    LabelText = "";
                    break;
                case View.PosManage.EnumPosInputNumberViewType.CurFlag:
                    WinTitleText = DravaTro.Properties.Resources.str_input_preferential_amount;
                    WaterMarkText = DravaTro.Properties.Resources.str_input_please_input_preferential_amount;
                    LabelText = "";
                    IsNumeric = true;
                    DecimalPlaces = 2;
                    break;
            }

            // The caller's title replaces the type's title only when it holds visible characters.
            // The default empty string keeps the switch's title.
            if (!string.IsNullOrWhiteSpace(winTitle))
            {
                WinTitleText = winTitle;
            }

            // Prefills the field. A whitespace-only default is ignored, so the field stays null.
            if (!string.IsNullOrWhiteSpace(defaultValue))
            {
                NumberText = defaultValue;
            }
        }

        private void CancelView()
        {
            BaseClose();
        }

        private void OKView()
        {
            // Null, empty and whitespace-only input all stop here. The message reuses the hint
            // text, so it fits the current input type.
            if (string.IsNullOrWhiteSpace(NumberText))
            {
                CMessageBox.Show(WaterMarkText,3,"");
                return;
            }

            if (mCheckHandler != null)
            {
                // The sign of the result decides the outcome. For example, -1 clears the field and
                // leaves the dialog open for another try, while 0 or any positive value falls
                // through to close it.
                if (mCheckHandler(NumberText)<0)
                {
                    NumberText = "";
                    BaseFocus();
                    return;
                }
            }

            BaseOKClose();
        }
    }
}
