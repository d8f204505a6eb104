/*
 * Lets the user spread order quantities over the required products of each group, then confirms
 * only when every group meets its quota. The constructor loads product rows for each group's
 * product ids and maps them to t_must_productDto lists that the view binds to. The add and minus
 * commands change one product's inputqty and then rebuild every group's summary text. A group with
 * musttype 0 needs mPersonNum portions and any other group needs one. OkExecute checks the groups
 * in list order, shows a message for the first one that falls short, and closes with OK only if
 * none do.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.IBaseBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;


namespace DravaTro.ViewModel.PosManage
{
    public class PosMustProductViewModel : BaseViewModel
    {
        /// <summary>
        /// Used only by the constructor, once per group that has a product list.
        /// </summary>
        ComBusinessLayer.IBaseBusiness.IProductBusiness productBusiness = new ComBusinessLayer.BaseBusiness.ProductBusiness();

        private ObservableCollection<t_must_masterDto> _MustMasterDtoList;
        public ObservableCollection<t_must_masterDto> MustMasterDtoList
        {
            get { return _MustMasterDtoList; }
            set { _MustMasterDtoList = value; }
        }
        public ICommand CancelCommand
        {
            get { return new RelayCommand(CancelExecute, false); }
        }
        public ICommand OkCommand
        {
            get { return new RelayCommand(OkExecute, false); }
        }

        public ICommand MustDetailNumAddCommand
        {
            get { return new RelayCommand<t_must_productDto>(MustDetailNumAddExecute, false); }
        }
        public ICommand MustDetailNumMinusCommand
        {
            get { return new RelayCommand<t_must_productDto>(MustDetailNumMinusExecute, false); }
        }

        /// <summary>
        /// The quota for musttype 0 groups, fixed at construction; reCountList and OkExecute both
        /// compare totals against it.
        /// </summary>
        private int mPersonNum;

        public PosMustProductViewModel(List<t_must_masterDto> mustMasterDtoList, int personnum)
        {
            this.mPersonNum = personnum;
            foreach (var item in mustMasterDtoList)
            {
                if (item.mustproductList != null)
                {
                    // The group's own product ids drive the query, so the bound list holds full
                    // product rows rather than the group's entries.
                    var productid = item.mustproductList.Select(i => i.productid);
                    var dblist = productBusiness.QueryProductListByProductIds(productid);
                    var mustlist = ComBusinessLayer.BaseBusiness.DtoMapper.Convert<t_bi_productDto, t_must_productDto>(dblist);
                    // This mapped list is what the add and minus commands edit and what the totals
                    // sum over.
                    item.BindingmustproductList = mustlist.ToObservableCollection();
                    // Only musttype 0 scales with the person count; the initial text shows the
                    // required count with no consumed figure until the first recount.
                    if (item.musttype == 0)
                    {
                        item.mustviewDisplaydesc = "需点" + personnum + "份，剩余";
                    }
                    else
                    {
                        item.mustviewDisplaydesc = "需点";
                    }
                }
            }
            // Groups with a null product list are still kept in the bound collection, but without
            // BindingmustproductList or display text.
            this.MustMasterDtoList = mustMasterDtoList.ToObservableCollection();
        }

        /// <summary>
        /// Returns on a null parameter, which a command binding can pass.
        /// </summary>
        private void MustDetailNumAddExecute(t_must_productDto a)
        {
            if (a == null)
            {
                return;
            }
            a.inputqty++;
            reCountList();
        }

        private void MustDetailNumMinusExecute(t_must_productDto a)
        {
            if (a == null)
            {
                return;
            }
            // Stops at zero so inputqty never goes negative.
            if (a.inputqty == 0)
            {
                return;
            }
            a.inputqty--;
            reCountList();
        }

        /// <summary>
        /// Recomputes every group, because the command only receives the product and not the group
        /// it belongs to.
        /// </summary>
        private void reCountList()
        {
            foreach (var item in MustMasterDtoList)
            {
                var numPoints = item.BindingmustproductList.Sum(i => i.inputqty);

                if (item.musttype == 0)
                {
                    // Remaining is clamped at zero. For example, with 4 persons and 3 ordered it
                    // shows 1 remaining, and with 6 ordered it shows 0.
                    var laravecount = mPersonNum - numPoints > 0 ? mPersonNum - numPoints : 0;
                    item.mustviewDisplaydesc = "需点" + mPersonNum + "份，" + "已点" + numPoints + "份，剩余" + laravecount + "份";
                }
                else
                {
                    // Other group types always need exactly one portion, so 2 ordered still shows
                    // 0 remaining.
                    var laravecount = 1 - numPoints > 0 ? 1 - numPoints : 0;
                    item.mustviewDisplaydesc = "需点1份，" + "已点" + numPoints + "份，剩余" + laravecount + "份";
                }
            }
        }

        private void CancelExecute()
        {
            base.BaseClose();
        }

        /// <summary>
        /// Only under-ordering blocks confirmation; ordering more than the quota passes.
        /// </summary>
        private void OkExecute()
        {
            foreach (var item in MustMasterDtoList)
            {
                if (item.musttype == 0)
                {
                    var numPoints = item.BindingmustproductList.Sum(i => i.inputqty);
                    if (numPoints < mPersonNum)
                    {
                        var laravecount = mPersonNum - numPoints;
                        // The first short group stops the loop, so only one message appears per
                        // attempt.
                        CMessageBox.Show("【" + item.name + "】" + "已点" + numPoints + "份，" + "剩余" + laravecount + "份", 15);
                        return;
                    }
                }
                else
                {
                    var numPoints = item.BindingmustproductList.Sum(i => i.inputqty);
                    if (numPoints < 1)
                    {
                        var laravecount = 1 - numPoints;
                        CMessageBox.Show("【" + item.name + "】" + "剩余" + laravecount + "份", 15);
                        return;
                    }
                }

            }

            base.BaseOKClose();
        }
    }
}
