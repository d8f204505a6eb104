/*
 * Bill settlement dialog for a member: the view model holds the member's bills, and this code
 * keeps each bill's free and paid amounts consistent as they are edited. Edits are handled only
 * while the edited TextBox has focus. After each edit the row's selection is updated and
 * CalcTotalAmt recomputes the total. The header CheckBox and the per-row CheckBoxes both go
 * through SelectBill.
 */
using DravaTro.ViewModel.MemberManage;

using Models.DtoModels;
using Models.ReportModels;

using StyleCommon.BaseControls;
using StyleCommon.CommControls.CMessageBox;

using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberBillSettleView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberBillSettleView : BaseWindow
    {
        private MemberBillSettleViewModel viewModel;

        public MemberBillSettleView(t_vip_infoDto member,string billno)
        {
            InitializeComponent();
            DataContext = viewModel = new MemberBillSettleViewModel(member, billno);
            viewModel._OkcloseAction = BaseOkClose;
            viewModel._closeAction = Close;
            // _focusAction lets the view model put focus back in txtInput and select its text.
            viewModel._focusAction = FocupInput;
            viewModel.PrintFlag = ucSwitchBox.Init(false);

            this.Loaded += MemberBillSettleView_Loaded;
        }

        private void MemberBillSettleView_Loaded(object sender, RoutedEventArgs e)
        {
            FocupInput();
        }

        private void FocupInput()
        {
            txtInput.Focus();
            txtInput.SelectAll();
        }

        private void order_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb != null)
            {
                foreach (VipBillSettleDetailModel item in viewModel.BillList)
                {
                    // Every bill takes the header's checked state, and SelectBill runs once per
                    // bill, whether the bill was selected or cleared.
                    item.IsSelected = cb.IsChecked.Value;
                    viewModel.SelectBill(item);
                }
            }
        }

        private void freeamt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only changes made while this box has focus are handled, so values set on rows from
            // code without focus are ignored here.
            if (sender != null && (sender as TextBox).IsFocused)
            {
                // freeamt is capped at orderamt: with orderamt 50, a freeamt of 70 becomes 50, so
                // payamt below comes out as 0 rather than negative.
                if (viewModel.SelectedItem.freeamt > viewModel.SelectedItem.orderamt)
                {
                    viewModel.SelectedItem.freeamt = viewModel.SelectedItem.orderamt;
                    viewModel.SelectedItem.freeamtText = viewModel.SelectedItem.freeamt.ToString();
                }
                // payamt is derived from the free amount: orderamt 50 and freeamt 20 give payamt
                // 30.
                viewModel.SelectedItem.payamt = viewModel.SelectedItem.orderamt - viewModel.SelectedItem.freeamt;
                viewModel.SelectedItem.payamtText = viewModel.SelectedItem.payamt.ToString();

                // A bill counts as selected while any amount is paid or waived; with both at 0 it
                // is deselected.
                if (viewModel.SelectedItem.payamt > 0 || viewModel.SelectedItem.freeamt > 0)
                {
                    viewModel.SelectedItem.IsSelected = true;
                }
                else
                {
                    viewModel.SelectedItem.IsSelected = false;
                }

                // The total is recalculated after the row is updated, so it includes this bill's
                // new amounts.
                viewModel.CalcTotalAmt();
            }
        }

        private void payamt_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender != null && (sender as TextBox).IsFocused)
            {
                // A negative pay amount is refused with a message, reset to 0 with empty text, and
                // the bill is deselected.
                if (viewModel.SelectedItem.payamt < 0)
                {
                    CMessageBox.Show(Application.Current.FindResource("consumeValueNotLTO") as string, CMessageBoxButton.OK);
                    viewModel.SelectedItem.payamt = 0;
                    viewModel.SelectedItem.payamtText = "";
                    viewModel.SelectedItem.IsSelected = false;
                }
                else
                {
                    // An overpayment is clamped: with orderamt 50, a payamt of 80 becomes 50.
                    if (viewModel.SelectedItem.payamt > viewModel.SelectedItem.orderamt)
                    {
                        viewModel.SelectedItem.payamt = viewModel.SelectedItem.orderamt;
                        viewModel.SelectedItem.payamtText = viewModel.SelectedItem.payamt.ToString();
                    }
                    if (viewModel.SelectedItem.payamt > 0 || viewModel.SelectedItem.freeamt > 0)
                    {
                        viewModel.SelectedItem.IsSelected = true;
                    }
                    else
                    {
                        viewModel.SelectedItem.IsSelected = false;
                    }
                }
                viewModel.CalcTotalAmt();
            }
        }

        private void cbSubItem_Click(object sender, RoutedEventArgs e)
        {
            // Passes the grid's current SelectedItem to SelectBill.
            viewModel.SelectBill(viewModel.SelectedItem);
        }
    }
}
