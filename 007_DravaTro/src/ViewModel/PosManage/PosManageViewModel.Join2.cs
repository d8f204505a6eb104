/*
 * Members the order sections (.9 to .12, .AI, .xaml) call and no built section holds, brought over
 * from the other versions of this class: hurry (from .3.2), the switch to saved lines and the new-line
 * check (from the reservation screen's view model) and the AI pay switch (from .7.3; 0 stops and 1 resumes
 * matching, as in the AI section).
 */
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.AIBusiness;
using DravaTro.ViewModelHelper;
using Models.DtoModels;
using SeviceLayer;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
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
        /// 选择到旧点菜
        /// </summary>
        private void ActionDetailSwitchToOldChecked()
        {
            DetailOrderCheckedFlag = 1;
            // Shows only saved lines, those with id above 0.
            BindDetailList = DetailList.FindAll(c => c.id > 0).ToObservableCollection();
        }

        /// <summary>
        /// 是否存在新点菜
        /// </summary>
        private bool HasNewDetail()
        {
            if (DetailList.Any(c => c.id == 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 智能识别开关控制
        /// </summary>
        private void AIPaySwitch(bool isPay)
        {
            if (!AIFoodBusiness.IsActive)
            {
                return;
            }

            if (isPay)
            {
                AIFoodBusiness.AiMatchControl(0);
            }
            else
            {
                AIFoodBusiness.AiMatchControl(1);
            }
        }
    }
}
