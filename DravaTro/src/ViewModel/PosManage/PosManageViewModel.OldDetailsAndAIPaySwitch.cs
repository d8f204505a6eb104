/*
 * Members the order sections (.WeighingAndMustProducts, .RegisterBillAndFastCook, .PropertiesAndCommands,
 * .ProductRetreated, .AI, .xaml) call and no built section holds, brought over
 * from the other versions of this class: the switch to saved lines (from the reservation screen's
 * view model) and the AI pay switch (from .7.3; 0 stops and 1 resumes matching, as in the AI
 * section). Hurry and RefreshButtonContent stand in PosManageViewModel.ButtonContentAndHurry.cs.
 */
using System.Linq;
using ComBusinessLayer.AIBusiness;
using DravaTro.ViewModelHelper;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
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
