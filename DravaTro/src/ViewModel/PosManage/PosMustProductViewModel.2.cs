/*
 * Backs a dialog in which staff must order enough dishes from each required category before they
 * can confirm. The constructor loads each category's products by id and sets its caption. The add
 * and minus commands change one product's inputqty, and then ChangeUI recounts every category.
 * OkCommandFunc checks the same totals and closes only when every category is met. A musttype of 0
 * needs at least personnum portions, and any other musttype needs at least one.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.BusinessApp;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.Singleton;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows.Input;

namespace DravaTro.ViewModel.PosManage
{
    public class PosMustProductViewModel : BaseViewModel
    {


        private ObservableCollection<t_must_masterDto> mustMasterDtoList;
        /// <summary>
        /// 要求必点菜色列表
        /// </summary>
        public ObservableCollection<t_must_masterDto> MustMasterDtoList
        {
            get { return mustMasterDtoList; }
            set { mustMasterDtoList = value; }
        }

        /// <summary>
        /// 就餐人数
        /// </summary>
        private int personnum;

        /// <summary>
        /// personnum is stored first because the musttype 0 caption and every later count use it.
        /// Categories with a null mustproductList are left unchanged here.
        /// </summary>
        public PosMustProductViewModel(List<t_must_masterDto> mustMasterDtoList, int personnum)
        {
            this.personnum = personnum;

            foreach (t_must_masterDto item in mustMasterDtoList)
            {
                if (item.mustproductList != null)
                {
                    var productIds = item.mustproductList.Select(i => i.productid);
                    // Product details are fetched by the category's product ids and mapped to
                    // t_must_productDto, so the dialog binds to these rows rather than to the
                    // mustproductList entries.
                    var mustdetail = DtoMapper.Convert<t_bi_productDto, t_must_productDto>(productBusiness.QueryProductListByProductIds(productIds));
                    item.BindingmustproductList = mustdetail.ToObservableCollection();

                    if (item.musttype == 0)
                    {
                        item.mustviewDisplaydesc = string.Format("必点餐类（满{0}份自动扣数）", personnum);
                    }
                    else
                    {
                        item.mustviewDisplaydesc = "必点餐类（自动扣数）";
                    }

                }
            }
            MustMasterDtoList = mustMasterDtoList.ToObservableCollection();
        }

        /// <summary>
        /// Field initializers run before the constructor body, so productBusiness is ready when the
        /// constructor queries products.
        /// </summary>
        private IProductBusiness productBusiness = new ProductBusiness();

        #region Command

        /// <summary>
        /// 取消Command
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand(CancelCommandFunc); }
        }

        /// <summary>
        /// 确定Command
        /// </summary>
        public ICommand OkCommand
        {
            get { return new RelayCommand(OkCommandFunc); }
        }

        /// <summary>
        /// 自动增加Command
        /// </summary>
        public ICommand MustDetailNumAddCommand
        {
            get { return new RelayCommand<t_must_productDto>(MustDetailNumAddCommandCommandFunc); }
        }

        /// <summary>
        /// 自动扣除Command
        /// </summary>
        public ICommand MustDetailNumMinusCommand
        {
            get { return new RelayCommand<t_must_productDto>(MustDetailNumMinusCommandCommandFunc); }
        }

        #region 方法

        private void MustDetailNumAddCommandCommandFunc(t_must_productDto item)
        {
            if (item == null)
            {
                return;
            }
            item.inputqty = item.inputqty + 1;
            ChangeUI();
        }

        private void MustDetailNumMinusCommandCommandFunc(t_must_productDto item)
        {
            if (item == null)
            {
                return;
            }
            // inputqty never goes below zero through this command; at zero it returns without
            // recounting.
            if (item.inputqty == 0)
            {
                return;
            }
            item.inputqty = item.inputqty - 1;
            ChangeUI();
        }

        /// <summary>
        /// 其他TextBox更改后刷新
        /// </summary>
        private void ChangeUI()
        {

            // Every category is recounted, not just the changed one, so each caption shows how
            // many were ordered and how many are still needed.
            foreach (var item in MustMasterDtoList)
            {
                int totalqty = item.BindingmustproductList.Sum(i => i.inputqty);

                if (item.musttype == 0)
                {
                    // The remaining count is clamped at zero: with personnum 4 and 3 ordered it
                    // shows 1, and with 6 ordered it shows 0 rather than -2.
                    int num = personnum - totalqty <= 0 ? 0 : personnum - totalqty;
                    item.mustviewDisplaydesc = string.Format("必点餐类（已点{0}份，该类还需点{1}份）", totalqty, num);
                }
                else
                {
                    // Other musttypes need a single portion, so 0 ordered leaves 1 and any higher
                    // count leaves 0.
                    int num = 1 - totalqty <= 0 ? 0 : 1 - totalqty;
                    item.mustviewDisplaydesc = string.Format("必点餐类（已点{0}份，该类还需点{1}份）", totalqty, num);
                }

            }
        }

        private void CancelCommandFunc()
        {
            BaseClose();
        }

        /// <summary>
        /// 确定Command
        /// </summary>
        private void OkCommandFunc()
        {

            // Categories are checked in list order, and the first short one shows a message and
            // returns, so the dialog stays open. For example, personnum 3 with 1 ordered in a
            // musttype 0 category asks for 2 more.
            foreach (t_must_masterDto item in MustMasterDtoList)
            {
                if (item.musttype == 0)
                {
                    int num = item.BindingmustproductList.Sum(i => i.inputqty);
                    if (num < personnum)
                    {
                        int num2 = personnum - num;
                        CMessageBox.Show(string.Format("{0}未达到系统设置的必点餐类份数，系统需强制点{1}份", item.name, num2), 15);
                        return;
                    }
                }
                else
                {
                    int num = item.BindingmustproductList.Sum(i => i.inputqty);
                    if (num < 1)
                    {
                        int num2 = 1 - num;
                        CMessageBox.Show(string.Format("{0}未达到系统设置的必点餐类份数，系统需强制点{1}份", item.name, num2), 15);
                        return;
                    }
                }
            }

            // Reached only when every category meets its minimum.
            BaseOKClose();
        }

        #endregion
        #endregion

    }
}
