/*
 * Backs the coupon-granting window: it pages the server's coupon list four at a time, lets the
 * cashier tick coupons and set a quantity for each, and sends the ticked ones with the member to
 * MemberSendFav. IsSelected and qty live on each t_favourable_infoDto and are changed together by
 * the select, add and subtract commands. FavListFooter holds the paging state, which GetFavList
 * updates and the page commands read. Nothing is loaded while the system is offline.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.ReportModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace DravaTro.ViewModel.MemberManage
{
    public class MemberSendFavViewModel : BaseViewModel
    {
        /// <summary>
        /// 会员资料
        /// </summary>
        private t_vip_infoDto _member;
        public t_vip_infoDto Member
        {
            get { return _member; }
            set { _member = value; RaisePropertyChanged(() => Member); }
        }

        /// <summary>
        /// 免费券列表
        /// </summary>
        ObservableCollection<t_favourable_infoDto> _favList = new ObservableCollection<t_favourable_infoDto>();
        public ObservableCollection<t_favourable_infoDto> FavList
        {
            get { return _favList; }
            set { _favList = value; RaisePropertyChanged(() => FavList); }
        }
        /// <summary>
        /// 选中免费券
        /// </summary>
        private t_favourable_infoDto _selectFav;
        public t_favourable_infoDto SelectFav
        {
            get { return _selectFav; }
            set { _selectFav = value; RaisePropertyChanged(() => SelectFav); }
        }
        /// <summary>
        /// 列表底部页码
        /// </summary>
        private PageFooterModel _favListFooter;
        public PageFooterModel FavListFooter
        {
            get { return _favListFooter; }
            set { _favListFooter = value; RaisePropertyChanged(() => FavListFooter); }
        }

        /// <summary>
        /// Set by ActionSelectFav when a coupon is ticked with qty 0 and auto-set to 1; while it is
        /// true, AddQtyCommand does nothing. It is one flag for the whole view, not one per coupon,
        /// and every select toggle resets it.
        /// </summary>
        private bool isQtyBg;

        /// <summary>
        /// 取消
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(() =>
                    {
                        BaseClose();
                    });
            }
        }

        /// <summary>
        /// 确定
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(() =>
                    {
                        // Only coupons in the current FavList are considered, because paging
                        // replaces that collection.
                        var list = FavList.ToList().FindAll(c => c.IsSelected);
                        if (list == null || list.Count <= 0)
                        {
                            CMessageBox.Show("非起可用服务券，操作失败", CMessageBoxIcon.Warning, "");
                            return;
                        }
                        // A single ticked coupon with qty 0 or less rejects the whole send rather
                        // than being skipped.
                        if (list.Any(c => c.qty <= 0))
                        {
                            CMessageBox.Show("选择服务券数量大于0，操作失败", CMessageBoxIcon.Warning, "");
                            return;
                        }

                        // On failure the server's message is shown and the window stays open with
                        // its ticks kept for another try.
                        BusinessResult result = webApiCoupon.MemberSendFav(this.Member, list);

                        if (!result.Success)
                        {
                            CMessageBox.Show(result.Message, CMessageBoxIcon.Warning,"");
                            return;
                        }
                        CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", CMessageBoxIcon.Warning);
                        BaseOKClose();
                    });
            }
        }

        public ICommand SelectFavCommand
        {
            get
            { 
                return new RelayCommand<object>(ActionSelectFav);
            }
        }

        public ICommand VipFavShowDetailCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    if (obj == null)
                        return;
                    t_favourable_infoDto f = (t_favourable_infoDto)obj;
                    if (f != null)
                    {
                        // Toggles the detail flag: 1 becomes 0 and any other value becomes 1.
                        f.showdetailflag = f.showdetailflag == 1 ? 0 : 1;
                    }
                });
            }
        }

        public ICommand DecQtyCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    if (obj == null)
                        return;
                    SelectFav = (t_favourable_infoDto)obj;
                    if (SelectFav != null)
                    {
                        // qty never drops below 0, and IsSelected follows it: qty 1 goes to 0 and
                        // unticks the coupon, while qty 3 goes to 2 and stays ticked.
                        if (SelectFav.qty > 0)
                        {
                            SelectFav.qty--;
                        }
                        SelectFav.IsSelected = SelectFav.qty > 0;
                    }
                });
            }
        }

        public ICommand AddQtyCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    if (obj == null)
                        return;
                    // SelectFav is set before the isQtyBg check, so even a blocked click changes
                    // the selection.
                    SelectFav = (t_favourable_infoDto)obj;
                    //限购的项目数量不能调整
                    if (isQtyBg)
                    {
                        return;
                    }
                    if (SelectFav != null)
                    {
                        // favqty 0 means no cap. With favqty 3, qty 2 rises to 3 and then stays;
                        // with favqty 0 it keeps rising. Adding always ticks the coupon.
                        if (SelectFav.qty < SelectFav.favqty || SelectFav.favqty == 0)
                        {
                            SelectFav.qty++;
                            SelectFav.IsSelected = true;
                        }
                    }
                });
            }
        }

        public ICommand FavListPageUpCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    if (FavListFooter == null)
                        return;
                    // Page moves stay within 1 and PageCount; with PageCount 0, as after missing
                    // totals, page down never fires.
                    if (FavListFooter.CurrentPage > 1)
                    {
                        GetFavList(FavListFooter.CurrentPage - 1);
                    }
                });
            }
        }

        public ICommand FavListPageDownCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    if (FavListFooter == null)
                        return;
                    if (FavListFooter.CurrentPage < FavListFooter.PageCount)
                    {
                        GetFavList(FavListFooter.CurrentPage + 1);
                    }
                });
            }
        }

        IApiCouponBusiness webApiCoupon = new ApiCouponBusiness();

        public MemberSendFavViewModel(t_vip_infoDto member)
        {
            this.Member = member;

            FavListFooter = new PageFooterModel();
            // The page size must be set before the first GetFavList, which sends it to the server.
            FavListFooter.PageSize = 4;
            GetFavList(1);
        }

        /// <summary>
        /// Ticks or unticks the clicked coupon. Ticking one whose qty is 0 sets qty to 1 and raises
        /// isQtyBg, so it is sent as a single unit; unticking leaves qty as it is.
        /// </summary>
        public void ActionSelectFav(object obj)
        {
            if (obj == null)
                return;
            SelectFav = (t_favourable_infoDto)obj;

            SelectFav.IsSelected = !SelectFav.IsSelected;
            
            //特殊处理 限购的服务券只能选择一个，改为直接可用
            isQtyBg = false;
            if (SelectFav.IsSelected && SelectFav.qty == 0)
            {
                SelectFav.qty = 1;
                isQtyBg = true;
            }  
        }

        /// <summary>
        /// 加载免费券列表
        /// </summary>
        void GetFavList(int index)
        {
            // While offline, the list and the page number are left as they are.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxIcon.Warning, "");
                return;
            }

            var result = webApiCoupon.GetFavList(FavListFooter.PageSize, index);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, CMessageBoxIcon.Warning, "");
                return;
            }
            // CurrentPage changes before ArrayData is checked, so a successful call with no data
            // moves the page number while FavList keeps the old rows.
            FavListFooter.CurrentPage = index;
            if (result.ArrayData == null)
            {
                return;
            }
            // ArrayData holds the row count, the page count and the coupon collection at indexes
            // 0, 1 and 2. Totals are read only for page 1 and later pages keep them; a null total
            // counts as 0.
            if (index == 1)
            {
                FavListFooter.RowCount = 0;
                if (result.ArrayData[0] != null)
                {
                    FavListFooter.RowCount = Convert.ToInt32(result.ArrayData[0]);
                }
                FavListFooter.PageCount = 0;
                if (result.ArrayData[1] != null)
                {
                    FavListFooter.PageCount = Convert.ToInt32(result.ArrayData[1]);
                }
            }

            // Each new page replaces FavList, so ticks and quantities on earlier pages are no
            // longer part of what OK sends.
            FavList = (ObservableCollection<t_favourable_infoDto>)result.ArrayData[2];
        }
    }
}
