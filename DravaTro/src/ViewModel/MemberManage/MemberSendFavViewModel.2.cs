/*
 * Lets the user pick coupons from a server list that is loaded page by page and give them to one
 * member. The constructor sets a page size of 4 and loads page 1 through FavListData, which asks
 * couponBus for a page, replaces FavList and, on page 1 only, refreshes the row and page counts in
 * FavListFooter. The selection and quantity commands change IsSelected and qty directly on the
 * coupon objects, and the selectSingle flag is shared between ActionSelectFav and ActionAddQty. OK
 * gathers the selected coupons from the page now shown, checks their quantities and sends them
 * with Member through MemberSendFav.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.ReportModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace DravaTro.ViewModel.MemberManage
{
    public class MemberSendFavViewModel : BaseViewModel
    {
        /// <summary>
        /// One business object per view model serves both the page queries and the final send.
        /// </summary>
        IApiCouponBusiness couponBus = new ApiCouponBusiness();

        private t_vip_infoDto _Member;
        public t_vip_infoDto Member
        {
            get { return _Member; }
            set { _Member = value; RaisePropertyChanged(() => Member); }
        }

        private ObservableCollection<t_favourable_infoDto> _FavList = new ObservableCollection<t_favourable_infoDto>();
        /// <summary>
        /// 优惠券列表
        /// </summary>
        public ObservableCollection<t_favourable_infoDto> FavList
        {
            get { return _FavList; }
            set { _FavList = value; RaisePropertyChanged(() => FavList); }
        }
        private t_favourable_infoDto _SelectFav;
        public t_favourable_infoDto SelectFav
        {
            get { return _SelectFav; }
            set { _SelectFav = value; RaisePropertyChanged(() => SelectFav); }
        }

        private PageFooterModel _FavListFooter;

        /// <summary>
        /// 优惠券分页信息
        /// </summary>
        public PageFooterModel FavListFooter
        {
            get { return _FavListFooter; }
            set { _FavListFooter = value; RaisePropertyChanged(() => FavListFooter); }
        }



        /// <summary>
        /// 取消命令
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand(ActionCancel); }
        }
        /// <summary>
        /// 确定命令
        /// </summary>
        public ICommand OkCommand
        {
            get { return new RelayCommand(ActionOk); }
        }

        /// <summary>
        /// 选中赠送优惠券
        /// </summary>
        public ICommand SelectFavCommand
        {
            get { return new RelayCommand<object>(ActionSelectFav); }
        }
        /// <summary>
        /// 优惠券显示详情
        /// </summary>
        public ICommand VipFavShowDetailCommand
        {
            get { return new RelayCommand<object>(ActionShowDetail); }
        }

        /// <summary>
        /// 减少数量命令
        /// </summary>
        public ICommand DecQtyCommand
        {
            get { return new RelayCommand<object>(ActionDecQty); }
        }

        /// <summary>
        /// 增加数量命令
        /// </summary>
        public ICommand AddQtyCommand
        {
            get { return new RelayCommand<object>(ActionAddQty); }
        }

        /// <summary>
        /// 优惠券上一页
        /// </summary>
        public ICommand FavListPageUpCommand
        {
            get { return new RelayCommand(ActionFavListPageUp); }
        }

        /// <summary>
        /// 优惠券下一页
        /// </summary>
        public ICommand FavListPageDownCommand
        {
            get { return new RelayCommand(ActionFavListPageDown); }
        }


        /// <summary>
        /// Set only when a selection click raised a coupon's qty from 0 to 1. While it is set,
        /// ActionAddQty changes nothing on any coupon. Only the next ActionSelectFav call clears
        /// it.
        /// </summary>
        private bool selectSingle = false;

        public MemberSendFavViewModel(t_vip_infoDto member)
        {
            Member = member;

            FavListFooter = new PageFooterModel();
            // The page size must be set before the first load, because FavListData passes it to
            // GetFavList.
            FavListFooter.PageSize = 4;

            // If the app is offline or the query fails, a message is shown, FavList stays empty
            // and the footer page is not updated.
            FavListData(1);
        }

        /// <summary>
        /// 选中优惠券
        /// </summary>
        public void ActionSelectFav(object obj)
        {
            if (obj == null)
            {
                return;
            }
            SelectFav = (t_favourable_infoDto)obj;
            // Deselecting keeps the current qty. For example, a coupon deselected at qty 2 is
            // reselected at qty 2, since the 0-to-1 step below applies only when qty is 0.
            SelectFav.IsSelected = !SelectFav.IsSelected;
            selectSingle = false;
            if (SelectFav.IsSelected && SelectFav.qty == 0)
            {
                SelectFav.qty = 1;
                selectSingle = true;
            }
        }

        /// <summary>
        /// 优惠券上一页
        /// </summary>
        private void ActionFavListPageUp()
        {
            if (FavListFooter == null)
            {
                return;
            }
            // Going back is possible only from page 2 or later, so page 1 is the floor.
            if (FavListFooter.CurrentPage > 1)
            {
                FavListData(FavListFooter.CurrentPage - 1);
            }
        }
        /// <summary>
        /// 优惠券下一页
        /// </summary>
        private void ActionFavListPageDown()
        {
            if (FavListFooter == null)
            {
                return;
            }
            // PageCount is filled only when page 1 loads. If it is 0, paging down is blocked.
            if (FavListFooter.CurrentPage < FavListFooter.PageCount)
            {
                FavListData(FavListFooter.CurrentPage + 1);
            }
        }

        /// <summary>
        /// 装载优惠券列表
        /// </summary>
        private void FavListData(int pageIndex)
        {
            // The offline check comes before any request, so no query is made while offline.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning);
                return;
            }
            var res = couponBus.GetFavList(FavListFooter.PageSize, pageIndex);
            if (!res.Success)
            {
                CMessageBox.Show(res.Message);
                return;
            }
            // CurrentPage moves only after a successful query, so a failed page change leaves the
            // footer on the old page.
            FavListFooter.CurrentPage = pageIndex;
            //---------将查询的数据赋值给页面绑定的列表----------
            if (res.ArrayData == null)
            {
                return;
            }
            // The totals are read only when page 1 loads, and later pages reuse them.
            if (pageIndex == 1)
            {
                FavListFooter.RowCount = 0;
                // ArrayData is read as an object array indexed by e_QueryIndex. A null entry
                // leaves the count at 0.
                if (((object[])res.ArrayData)[(int)e_QueryIndex.RowCount] != null)
                {
                    FavListFooter.RowCount = Convert.ToInt32(((object[])res.ArrayData)[(int)e_QueryIndex.RowCount]);
                }

                FavListFooter.PageCount = 0;
                if (((object[])res.ArrayData)[(int)e_QueryIndex.PageCount] != null)
                {
                    FavListFooter.PageCount = Convert.ToInt32(((object[])res.ArrayData)[(int)e_QueryIndex.PageCount]);
                }
            }
            //查询数据赋值给页面显示的绑定区（优惠券列表）
            FavList = (ObservableCollection<t_favourable_infoDto>)((object[])res.ArrayData)[(int)e_QueryIndex.DataList];
        }

        /// <summary>
        /// 显示优惠券详情
        /// </summary>
        private void ActionShowDetail(object obj)
        {
            if (obj == null)
            {
                return;
            }
            t_favourable_infoDto fav = (t_favourable_infoDto)obj;
            if (fav != null)
            {
                // Flips the flag between 1 and 0. Any value other than 1 becomes 1.
                fav.showdetailflag = (fav.showdetailflag == 1 ? 0 : 1);
            }
        }

        /// <summary>
        /// 优惠券数量减
        /// </summary>
        private void ActionDecQty(object a)
        {
            if (a == null)
            {
                return;
            }
            SelectFav = (t_favourable_infoDto)a;
            if (SelectFav != null)
            {
                // qty never drops below 0.
                if (SelectFav.qty > 0)
                {
                    SelectFav.qty--;
                }
                // Selection follows quantity, so going from qty 1 to 0 also deselects the coupon.
                SelectFav.IsSelected = (SelectFav.qty > 0 ? true : false);
            }
        }

        /// <summary>
        /// 优惠券数量加
        /// </summary>
        private void ActionAddQty(object a)
        {
            if (a == null)
            {
                return;
            }
            // SelectFav is updated even when the selectSingle check below returns early.
            SelectFav = (t_favourable_infoDto)a;
            if (selectSingle)
            {
                return;
            }
            // The increase is capped at favqty. For example, with favqty 3 and qty 3, nothing
            // changes.
            if (SelectFav != null && SelectFav.qty < SelectFav.favqty)
            {
                SelectFav.qty++;
                SelectFav.IsSelected = true;
            }
        }

        /// <summary>
        /// 取消窗体
        /// </summary>
        private void ActionCancel()
        {
            BaseClose();
        }

        /// <summary>
        /// 会员赠送优惠券
        /// </summary>
        private void ActionOk()
        {
            // Only coupons on the page now shown are considered, because FavList holds a single
            // page.
            List<t_favourable_infoDto> favList = FavList.ToList().FindAll(c => c.IsSelected);
            if (favList == null || favList.Count <= 0)
            {
                CMessageBox.Show("请先选择需赠送的优惠券");
                return;
            }
            // One selected coupon with qty 0 or less blocks the whole send.
            if (favList.Any(c => c.qty <= 0))
            {
                CMessageBox.Show("优惠券的张数必须大于0");
                return;
            }

            // On failure the message is shown and the dialog stays open with the selections kept.
            var res = couponBus.MemberSendFav(Member, favList);
            if (!res.Success)
            {
                CMessageBox.Show(res.Message);
                return;
            }
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully);
            BaseOKClose();
        }
    }
}
