/*
 * Edits an existing reservation: the view model is built from the given reservation DTO, table
 * picks are limited to tables already reserved, and typed characters are filtered in the numeric
 * and time boxes. The view model gets UpdateRemindtime and GoBack as callbacks. The print switch
 * is reset before the view model exists, and its Init(false) result becomes the view model's print
 * flag.
 */
using DravaTro.ViewModel.ResevreManage;
using Models.DtoModels;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.View.ReserveManage
{
    /// <summary>
    /// UpdateResevreView.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateResevreView : UserControl
    {
        private UpdateResevreViewModel model;

        public UpdateResevreView(ResevreModelDto resevreModelDto = null)
        {
            InitializeComponent();

            ucSwitchBoxResevreFlag.Reset();
            this.DataContext = model =
                new UpdateResevreViewModel(new System.Action(UpdateRemindtime), new System.Action(this.GoBack)
                    , resevreModelDto);
            //加载"结账开启小票打印"开关
            model.ResevrePrintFlag = ucSwitchBoxResevreFlag.Init(false);
        }

        /// <summary>
        /// 更新提醒时间
        /// </summary>
        public void UpdateRemindtime()
        {
            // The model field is only assigned after the view model constructor returns, so a
            // callback made from inside that constructor finds null here and skips the picker
            // reset.
            if (model != null)
                txsjDateTimeEx.Reset(model.remindtime);
        }


        /// <summary>
        /// 强制后退
        /// </summary>
        public void GoBack()
        {
            var navigationService = System.Windows.Navigation.NavigationService.GetNavigationService(this);
            navigationService.GoBack();
        }

        /// <summary>
        /// 桌位选中事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbTable_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            tableMasterTmpDto tmpDto = this.lbTable.SelectedItem as tableMasterTmpDto;
            if (tmpDto == null) return;

            // The table list holds sentinel items whose tableid equals the up or down page flag;
            // picking one pages the list instead of selecting a table.
            if (tmpDto.tableid == ComBusinessLayer.BaseBusiness.Constants.UpPageFlag)
            {
                model.ActionTablePageUp();
                return;
            }

            if (tmpDto.tableid == ComBusinessLayer.BaseBusiness.Constants.DownPageFlag)
            {
                model.ActionTablePageDown();
                return;
            }

            // A reservationflag of 0 marks an unreserved table; the pick is refused and the
            // selection goes back to the reservation's last table, or to none.
            if (tmpDto.reservationflag == 0)
            {
                #region 预定修改，只能选择已被预定的桌位
                // Setting SelectedItem below raises this handler again; a null selection leaves at
                // the first check.
                CMessageBox.Show("请选择已被预定的桌位。", 3, "");

                //选中被预定的桌位
                if (model.ResevreModel.tablelist != null)
                    this.lbTable.SelectedItem = model.ResevreModel.tablelist.LastOrDefault();
                else
                    this.lbTable.SelectedItem = null;
                #endregion
            }
            else
            {
                // The reservation's table list is replaced by every currently selected item, not
                // only the latest one.
                model.ResevreModel.tablelist = lbTable.SelectedItems.Cast<tableMasterTmpDto>().ToList();
            }
        }

        /// <summary>
        /// 数字格式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Only the last character of the input is checked; '7' passes and 'a' is swallowed by
            // setting Handled.
            if (!Char.IsDigit(e.Text, e.Text.Length - 1))
            {
                e.Handled = true;
            }
        }

        private void ArrivalTime_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Blocks input holding any character other than digits, '.', ':' or '-'; '12:30'
            // passes, 'pm' is blocked.
            Regex re = new Regex("[^0-9.:-]+");
            e.Handled = re.IsMatch((e.Text));
        }
    }
}
