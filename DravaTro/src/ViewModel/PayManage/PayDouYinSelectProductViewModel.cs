/*
 * Drives the voucher choice dialog: the constructor takes a DouYinFavourableModel, picks the
 * window title from its businesstype and copies into ProductGroups only the groups that need a
 * choice. Item clicks go to SelectProductInfoCommand, which keeps one IsSelected item per group.
 * OkCommand closes the dialog as confirmed only when every listed group has a selected item, while
 * CancelCommand closes it without checking.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace DravaTro.ViewModel.PayManage
{
    public class PayDouYinSelectProductViewModel : BaseViewModel
    {
        /// <summary>
        /// 选择的商品团
        /// </summary>
        public DouYinProdInfoSignDetailModel SelectProductInfo
        {
            get { return _SelectProductInfo; }
            set
            {
                _SelectProductInfo = value;
                this.RaisePropertyChanged(UiResx.Instance().GZGOHCZM);
            }
        }
        private DouYinProdInfoSignDetailModel _SelectProductInfo;

        /// <summary>
        /// 团套餐列表
        /// </summary>
        public ObservableCollection<DouYinProdInfoModel> ProductGroups
        {
            get { return _ProductGroups; }
            set
            {
                _ProductGroups = value;
                this.RaisePropertyChanged(UiResx.Instance().PDGXKCEE);
            }
        }
        private ObservableCollection<DouYinProdInfoModel> _ProductGroups = new ObservableCollection<DouYinProdInfoModel>();

        /// <summary>
        /// 选中套餐团
        /// </summary>
        public DouYinProdInfoModel SelectGroup
        {
            get { return _SelectGroup; }
            set
            {
                _SelectGroup = value;
                this.RaisePropertyChanged(UiResx.Instance().KIAJEFK);
            }
        }
        private DouYinProdInfoModel _SelectGroup;

        /// <summary>
        /// 总套数
        /// </summary>
        public int GroupCount
        {
            get { return _GroupCount; }
            set
            {
                _GroupCount = value;
                this.RaisePropertyChanged(UiResx.Instance().EGAEMCF);
            }

        }
        /// <summary>
        /// Set once in the constructor; for example, three prolist entries of which two pass the
        /// filter give 2.
        /// </summary>
        private int _GroupCount;

        private DouYinFavourableModel _DouYinFavourable;

        /// <summary>
        /// 取消
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // Each read of the property builds a new RelayCommand around the same handler.
                return new RelayCommand(CloseCancel);
            }
        }

        /// <summary>
        /// 确定
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(ActionOk);
            }
        }

        /// <summary>
        /// 选中子项
        /// </summary>
        public ICommand SelectProductInfoCommand
        {
            get
            {
                return new RelayCommand<object>(ActionSelectProductInfo);
            }
        }

        public PayDouYinSelectProductViewModel(DouYinFavourableModel douYinFavourable)
        {
            _DouYinFavourable = douYinFavourable;

            int val = douYinFavourable.businesstype;
            // Only businesstype 1 and 2 have resource titles; any other value falls back to the
            // literal "×".
            switch (val)
            {
                case 1:
                    WinTitle = UiResx.Instance().WFEBFBBJ;
                    break;
                case 2:
                    WinTitle = UiResx.Instance().FHOCDAJK;
                    break;
                default:
                    WinTitle = "×";
                    break;
            }
            foreach (var item in douYinFavourable.prolist)
            {
                // A group is listed only when signtype is 1 and SaleDetailCount is above 1, so a
                // group with SaleDetailCount 1 is left out and never checked by ActionOk.
                if (item.signtype == 1 && item.SaleDetailCount > 1)
                {
                    ProductGroups.Add(item);
                }
            }
            GroupCount = ProductGroups.Count();

        }

        void ActionSelectProductInfo(object obj)
        {
            // A null parameter is ignored; a non-null value of another type makes the cast below
            // throw.
            if (obj == null) return; 
            var selectitem = (DouYinProdInfoSignDetailModel)obj;
            // Clearing every flag in the group with the same productgroupid before marking the
            // clicked item keeps at most one choice per group.
            var groupItem = ProductGroups.FirstOrDefault(c => c.productgroupid == selectitem.productgroupid);
            if (groupItem != null)
            {
                foreach (var pgitem in groupItem.detail)
                {
                    pgitem.IsSelected = false;
                }
            }

            // Runs even when no listed group matches, and then marks the item without clearing
            // anything.
            selectitem.IsSelected = true;
        }
        /// <summary>
        /// 确定按钮
        /// </summary>
        public void ActionOk()
        {
            // Groups are checked in list order, and the first group with no selection stops the
            // loop, so only that group's name is shown; with no listed groups the dialog closes at
            // once.
            foreach (var item in ProductGroups)
            {
                if (!item.detail.Any(c => c.IsSelected))
                {
                    CMessageBox.Show(UiResx.Instance().UOFZQXSB + item.productgroupname + UiResx.Instance().BKLKOTIE, 3);
                    return;
                }
            }
            BaseOKClose();
        }

        private void CloseCancel()
        {
            // Uses BaseClose rather than the BaseOKClose used by ActionOk, and performs no
            // selection check.
            BaseClose();
        }
    }
}
