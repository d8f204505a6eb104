/*
 * Backs the dialog where staff pick the set dishes a table must order. For each must group, the
 * constructor loads product records for the group's product ids, binds them as choices and sets a
 * description from musttype: 0 needs as many portions as guests, any other value needs one. Each
 * plus or minus click changes one product's inputqty and rebuilds every group's description with
 * the portions still missing. OK checks the groups in order, shows a message for the first group
 * that falls short, and closes with an OK result only when all are met. Cancel closes without it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using ComBusinessLayer.IBaseBusiness;
using GalaSoft.MvvmLight.Command;
using StyleCommon.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using DravaTro.ViewModelHelper;
using System.Collections.ObjectModel;

namespace DravaTro.ViewModel.PosManage
{
    public class PosMustProductViewModel : BaseViewModel
    {
        #region 属性

        /// <summary>
        /// Set once by the constructor and then read by CalculateNum and OkClick, which sum each
        /// group's BindingmustproductList.
        /// </summary>
        private ObservableCollection<Models.DtoModels.t_must_masterDto> _mustMasterDtoList;

        public ObservableCollection<Models.DtoModels.t_must_masterDto> MustMasterDtoList
        {
            get { return _mustMasterDtoList; }
            set { _mustMasterDtoList = value; }
        }
        /// <summary>
        /// Guest count from the caller; it is the required portion count for musttype 0 groups.
        /// </summary>
        int _personNum;
        #endregion

        IProductBusiness productBusiness = new ProductBusiness();

        public PosMustProductViewModel(List<Models.DtoModels.t_must_masterDto> mustMasterDtoList, int personnum)
        {
            _personNum = personnum;
            foreach (var m in mustMasterDtoList)
            {
                if (m.mustproductList != null)
                {
                    // The must products carry only product ids, so full product records are
                    // queried by those ids and converted into t_must_productDto items for binding.
                    var productIds = m.mustproductList.Select(i => i.productid);
                    List<t_must_productDto> mulist = productBusiness.QueryProductListByProductIds(productIds).Convert<t_bi_productDto, t_must_productDto>();
                    m.BindingmustproductList = mulist.ToObservableCollection<Models.DtoModels.t_must_productDto>();
                    // Groups whose mustproductList is null get neither bound choices nor a
                    // description.
                    if (m.musttype == 0)
                    {
                        m.mustviewDisplaydesc = string.Format("按餐位数（{0}）必选", personnum);
                    }
                    else
                    {
                        m.mustviewDisplaydesc = "任选1种";
                    }
                }
            }
            MustMasterDtoList = mustMasterDtoList.ToObservableCollection<Models.DtoModels.t_must_masterDto>();
        }
        #region 命令

        public ICommand CancelCommand
        {
            get { return new RelayCommand(CancelClick); }
        }
        public ICommand OkCommand
        {
            get { return new RelayCommand(OkClick); }
        }

        public ICommand MustDetailNumAddCommand
        {
            get { return new RelayCommand<Models.DtoModels.t_must_productDto>(MustDetailNumAdd); }
        }
        public ICommand MustDetailNumMinusCommand
        {
            get { return new RelayCommand<Models.DtoModels.t_must_productDto>(MustDetailNumMinus); }
        }

        #endregion


        private void MustDetailNumAdd(Models.DtoModels.t_must_productDto t)
        {
            if (t == null)
            {
                return;
            }
            // There is no upper bound. Over-choosing is allowed, and the missing count then shows
            // 0.
            t.inputqty++;
            CalculateNum();
        }
        private void MustDetailNumMinus(Models.DtoModels.t_must_productDto t)
        {
            if (t == null)
            {
                return;
            }
            // Keeps inputqty from going below 0 through this command.
            if (t.inputqty == 0)
            {
                return;
            }
            t.inputqty--;
            CalculateNum();
        }



        private void CalculateNum()
        {
            // Every group is recomputed, not just the one clicked, so all descriptions stay in
            // step with the current inputs.
            foreach (var t in MustMasterDtoList)
            {
                int inputnum = t.BindingmustproductList.Sum(i => i.inputqty);
                if (t.musttype == 0)
                {
                    // With 4 guests and inputs of 1 and 2, inputnum is 3 and shouldqty is 1. With
                    // inputs totalling 5, 4-5 is negative, so 0 is shown.
                    int shouldqty = _personNum - inputnum > 0 ? _personNum - inputnum : 0;
                    t.mustviewDisplaydesc = string.Format("已选({0})种，按餐位数还需选{1}份", inputnum, shouldqty);
                }
                else
                {
                    // Any musttype other than 0 needs one portion in total across the group; with
                    // 2 chosen, 0 is still needed.
                    int shouldqty = 1 - inputnum > 0 ? 1 - inputnum : 0;
                    t.mustviewDisplaydesc = string.Format("已选({0})种，还需选{1}份", inputnum, shouldqty);
                }
            }
        }
        #region 方法

        private void CancelClick()
        {

            base.BaseClose();
        }

        private void OkClick()
        {
            // The loop returns at the first unmet group, so only one message is shown per click
            // and the dialog stays open.
            foreach (var t in MustMasterDtoList)
            {
                if (t.musttype == 0)
                {
                    int Sum = t.BindingmustproductList.Sum(i => i.inputqty);
                    // Choosing more portions than guests passes; only falling short blocks.
                    if (Sum >= _personNum)
                        continue;
                    int shouldqty = _personNum - Sum;
                    CMessageBox.Show(string.Format("“{0}”按餐位数还需选{1}份", t.name, shouldqty), 15);
                    return;
                }
                else
                {
                    int sumOne = t.BindingmustproductList.Sum(i => i.inputqty);
                    if (sumOne < 1)
                    {
                        int shouldqty = 1 - sumOne;
                        CMessageBox.Show(string.Format("“{0}”还需选{1}份", t.name, shouldqty), 15);
                        return;
                    }
                }
            }
            
            // Reached only when every group has met its count.
            base.BaseOKClose();
        }
        #endregion
    }
}
