/*
 * Members the built sections of PosManageViewModel call and that stand only in other versions of the
 * class: RefreshButtonContent as the reservation ordering view model has it (plain captions),
 * ActionDetailHurry from section DetailOperations.2 and LoadTableDetail from section 8.3, with their field names
 * mended to the built set's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ComBusinessLayer.BaseBusiness;
using Models;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using SeviceLayer;
using DravaTro.ViewModel.Resevre;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        /// <summary>
        /// 根据菜品执行情况刷新显示
        /// </summary>
        public void RefreshButtonContent()
        {
            // Each label reads as the undo action while the selected line carries that state. With
            // no line selected, all four fall back to their combined texts.
            if (null != CurrentDetail && CurrentDetail.presentprice != 0)
            {
                PresentButtonContent = "撤赠";
            }
            else
            {
                PresentButtonContent = "赠或撤赠";
            }
            if (null != CurrentDetail && (CurrentDetail.hangflag == YesOrNoFlag.Yes))
            {
                HangButtonContent = "叫起";
            }
            else
            {
                HangButtonContent = "挂单或叫起";
            }
            if (null != CurrentDetail && CurrentDetail.callflag == YesOrNoFlag.Yes)
            {
                CallButtonContent = "撤叫";
            }
            else
            {
                CallButtonContent = "叫起或撤叫";
            }
            if (null != CurrentDetail && CurrentDetail.urgeflag == YesOrNoFlag.Yes)
            {
                UrgeButtonContent = "撤催";
            }
            else
            {
                UrgeButtonContent = "催菜或撤催";
            }
        }

        private void ActionDetailHurry()
        {
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("POSDetailHurry", this.OwnerWindow))//检查是否有菜单权限，没有则直接返回
            {
                return;
            }
            if (CurrentDetail == null)
            {
                return;
            }
            if (CurrentDetail.id == 0)
            {
                return;
            }

            // 赠送的菜品不可加急,退的菜品不可加急
            if (CurrentDetail.qty < 0)
            {
                return;
            }

            // A line with urgeflagorg 1 always takes this branch, so pressing the button only sets
            // it urgent again and never clears the urgency. Other lines toggle on urgeflag.
            if (CurrentDetail.urgeflagorg == 1 || CurrentDetail.urgeflag == 0)
            {
                CurrentDetail.urgeflag = 1;
                CurrentDetail.hasurgeflag = 99;
                //套菜加急
                if (CurrentDetail.combflag == 1)
                {
                    // Combo children are found by a combid equal to the parent's onlyid and get
                    // the same urgency flags as the parent.
                    List<t_sale_detail_tmpDto> detailList = this.DetailList.FindAll(t => t.combid == CurrentDetail.onlyid);
                    if ((detailList != null) && (detailList.Count() > 0))
                    {
                        foreach (t_sale_detail_tmpDto detailDto in detailList)
                        {
                            detailDto.urgeflag = 1;
                            detailDto.hasurgeflag = 99;
                        }
                    }
                }

                Log4NetService.NotesToFile("广播加急菜码" + CurrentDetail.productcode + ",品名" + CurrentDetail.productname + ",数量" + CurrentDetail.qty.ToString());
            }
            else
            {
                CurrentDetail.urgeflag = 0;
                CurrentDetail.hasurgeflag = 0;
                //套菜取消加急
                if (CurrentDetail.combflag == 1)
                {
                    // Cancelling clears the same two flags on each combo child, keeping them in
                    // step with the parent.
                    List<t_sale_detail_tmpDto> detailList = this.DetailList.FindAll(t => t.combid == CurrentDetail.onlyid);
                    if ((detailList != null) && (detailList.Count() > 0))
                    {
                        foreach (t_sale_detail_tmpDto detailDto in detailList)
                        {
                            detailDto.urgeflag = 0;
                            detailDto.hasurgeflag = 0;
                        }
                    }
                }
                Log4NetService.NotesToFile("取消加急菜码" + CurrentDetail.productcode + ",品名" + CurrentDetail.productname + ",数量" + CurrentDetail.qty.ToString());
            }
            this.RefreshButtonContent();
        }

        /// <summary>
        /// 加载餐台已点菜品
        /// </summary>
        private void LoadTableDetail()
        {
            BusinessResult result = hostTableDetailTmpBusiness.GetDetailList(CurrentTable, false);
            if (!result.Success)
            {
                return;
            }
            if (result.Data == null)
            {
                return;
            }
            UpSaleMasterTmpParmDto dto = result.Data as UpSaleMasterTmpParmDto;
            CurrentTable = dto.tableMaster;
            List<t_sale_detail_tmpDto> details = dto.detailList;
            if (details.Count > 0)
            {
                if (CommBusiness.tableParam.TableStopPay == "1")
                {
                    if (CurrentTable.tmp?.tablestatus == EnumTableStatus.PrePaid
                        && details?.Count > 0)
                    {
                        details = details.FindAll(c => string.IsNullOrWhiteSpace(c.fornowid)).ToList();
                    }
                }

                DetailList.AddRange(details);
                CalcMasterTotal();
                if (!DetailList.Any(c => c.id == 0))
                {
                    App.Current.Dispatcher.Invoke(() =>
                    {
                        ActionDetailSwitchToOldChecked();
                    });
                }
            }
        }
    }
}
