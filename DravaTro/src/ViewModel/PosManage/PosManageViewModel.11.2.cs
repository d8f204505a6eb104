/*
 * Loads a chosen category's subcategories on a background task, puts an "all" entry first, splits
 * them into pages with previous/next marker entries, and selects the first entry of page one.
 * After that work ends, the product page is queried for the selected subcategory, falling back to
 * the level-1 category, with the banding and keyword filters applied. RefreshSortProduct then
 * rebuilds BindProductList in display order. The methods share SelectProductTypeLevel2,
 * BindProductList and the page-size fields.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer;
using ComBusinessLayer.BaseBusiness;
using GalaSoft.MvvmLight.Command;
using log4net;
using Models;
using Models.DeviceModels;
using Models.DtoModels;
using Models.PrintModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using SeviceLayer;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        /// <summary>
        /// Subcategory loading and paging run inside Task.Run, and the product query runs only
        /// after it completes, so the query sees the selection made in BindDate2Level5.
        /// </summary>
        public async void RefreshProductList(t_bi_typeDto typeDto)
        {
            await Task.Run(() =>
            {
                ProductTypeLevel2List = productBusiness.GetLevel2TypeList(typeDto.typeid);
                // A blank typeid hides the subcategory row even when the lookup returned entries,
                // and it clears both the current and last selection.
                if (ProductTypeLevel2List == null || ProductTypeLevel2List.Count <= 0 || string.IsNullOrWhiteSpace(typeDto.typeid))
                {
                    ProductTypeLevel2Visibility = Visibility.Collapsed;
                    SelectProductTypeLevel2 = null;
                    lastProductTypeLevel2 = null;
                }
                else
                {
                    ProductTypeLevel2Visibility = Visibility.Visible;
                    // The "all" entry has no typeid, so when it is selected the product query
                    // falls back to the level-1 category.
                    ProductTypeLevel2List.Insert(0,
                        new t_bi_typeDto()
                        {
                            id = 0,
                            name = $"<{Application.Current.Resources["all"]}>"
                        });
                    productTypeLevel2Count = ProductTypeLevel2List.Count;
                    //计算页码数量
                    var monthCell = productTypeLevel2PageSize - 2;
                    var yearCell = productTypeLevel2PageSize - 2;
                    var overCell = productTypeLevel2Count - monthCell;
                    // Every page is counted as holding pageSize-2 entries. For example, with a page
                    // size of 8 and 20 entries, overCell is 14, Math.Ceiling(14/6) is 3, and the
                    // result is 4 pages. With 6 or fewer entries, overCell is not positive and
                    // there is 1 page.
                    productTypeLevel2PageCount = (overCell > 0 ? (int)Math.Ceiling(overCell/ (double)yearCell) : 0) + 1;
                    //显示页码数量
                    BindDate2Level5(1);
                }
            });

            InitProductPageSize();
            RefreshProductList();
        }

        //刷新页码
        private void BindDate2Level5(int pageIndex)
        {
            // Every page takes pageSize-2 entries, which leaves two slots for the marker entries.
            // For example, with a page size of 8, page 3 skips 12 entries and takes 6.
            var beginIndex = (pageIndex - 1) * (productTypeLevel2PageSize - 2);     //开始查询数据
            var num = productTypeLevel2PageSize - 2;   //每页展示条数
            //Level2菜大品类集合
            BindProductTypeLevel2List = ProductTypeLevel2List.Skip(beginIndex).Take(num).ToObservableCollection();
            //增加'上一页'
            if (pageIndex > 1)
            {
                // Marker entries carry a flag typeid instead of a real type, and the product query
                // ignores that flag.
                BindProductTypeLevel2List.Add(new t_bi_typeDto()
                {
                    typeid = Constants.UpPageFlag,
                    name = $"<{Application.Current.Resources["uppage"]}>"
                });
            }
            //增加'下一页'
            if (pageIndex < productTypeLevel2PageCount)
            {
                BindProductTypeLevel2List.Add(new t_bi_typeDto()
                {
                    typeid = Constants.DownPageFlag,
                    name = $"<{Application.Current.Resources["nextpage"]}>"
                });
            }
            //选择默认大品类
            if (pageIndex == 1 && BindProductTypeLevel2List.Count > 0)
            {
                // Only page one picks a default, and that default is the "all" entry inserted at
                // index 0.
                SelectProductTypeLevel2 = BindProductTypeLevel2List[0];
            }
        }

        /// <summary>
        /// 查询商品列表
        /// </summary>
        async private void RefreshProductList(int pageIndex = 1)
        {
            //组装查询条件
            var typeid = string.Empty;
            // A selected previous or next marker is not a category, so in that case the level-1
            // type is used instead.
            if (SelectProductTypeLevel2 != null && !string.IsNullOrWhiteSpace(SelectProductTypeLevel2.typeid) &&
                !Constants.UpPageFlag.Equals(SelectProductTypeLevel2.typeid) &&
                !Constants.DownPageFlag.Equals(SelectProductTypeLevel2.typeid))
            {
                typeid = SelectProductTypeLevel2.typeid;
            }
            else if (SelectProductTypeLevel1 != null && !string.IsNullOrWhiteSpace(SelectProductTypeLevel1.typeid))
            {
                typeid = SelectProductTypeLevel1.typeid;
            }

            //每页显示条数
            var pagesize = productPageRows*productPageColumns;
            // The result's ArrayData is read as an object array, with the product list at index 2.
            var result = productBusiness.GetOutProductList(typeid,
                BindProductBanding == null ? string.Empty : BindProductBanding.bandingid, Query_keyword, pageIndex,
                pagesize);
            if (result == null)
            {
                // On a null result the current product list is left as it was.
                return;
            }

            BindProductList.Clear();
            if (((object[])result.ArrayData)[2] != null)
            {
                var list = (List<t_bi_productDto>)((object[])result.ArrayData)[2];
                // This assigns a new collection instead of filling the one that was just cleared.
                BindProductList = list.ToObservableCollection();
            }
        }

        /// <summary>
        /// 菜单排序
        /// </summary>
        public void RefreshSortProduct()
        {
            var productAll = new List<t_bi_productDto>();
            var classTimeOut = new List<t_bi_productDto>();
            // When this check fails, the method returns before BindProductList is touched.
            if (!CheckMenuClass4Switchflag())
            {
                return;
            }
            foreach (var dto in BindProductList)
            {
                // These products are kept aside unsorted and appended after the sorted group, so
                // they always end up at the bottom.
                if (dto.switchflag == 1 || dto.banding4flag == 1 || dto.bccpprice4flag == 1)
                {
                    classTimeOut.Add(dto);
                    continue;
                }
                // These orderby codes mark limited-quantity (3), stopped (4) and temporary (6)
                // products.
                var qtyflag = 3;
                var outofservice = 4;
                var temporaryFlag = 6;
                if (dto.orderby == temporaryFlag)
                {
                    productAll.Add(dto);
                }
                else if (dto.orderby == outofservice)//停售
                {
                    var warnqty = productBusiness.GetProductWarnqty(dto.productid);
                    // A product whose sold quantity has gone past its warning quantity is flagged.
                    // For example, saleqty 10 and warnqty 8 give 2, which sets the flag. The
                    // product is added to the list whether or not it is flagged.
                    if (warnqty != null && warnqty.saleqty - warnqty.warnqty > 0)//当日售完自动停售
                    {
                        dto.productwarnflag = 1;
                        productAll.Add(dto);
                        continue;
                    }
                    productAll.Add(dto);
                }
                else if (dto.orderby == qtyflag)//限量
                {
                    // Products with banding2flag set to 1 skip the quantity lookup and keep their
                    // existing warning fields.
                    if (dto.banding2flag != 1)
                    {
                        var temp = productBusiness.GetProductWarnqty(dto.productid);
                        if (temp != null)
                        {
                            dto.productwarnflag = 1;
                            dto.warnqty = temp.warnqty;
                            // For example, warnqty 20 and saleqty 5 leave 15.
                            dto.leftqty = temp.warnqty - temp.saleqty;
                        }
                    }
                    productAll.Add(dto);
                }
                else
                {
                    productAll.Add(dto);
                }
            }
            BindProductList.Clear();
            if (productAll.Count > 0)
            {
                // ProductSequence 1 sorts by code descending, 2 by price ascending, and 3 by price
                // descending, with ties in both price orders broken by code. Any other value sorts
                // by code ascending.
                if (ProductSequence == 1)
                {
                    productAll = productAll.OrderByDescending(p => p.productcode).ToList();
                }
                else if (ProductSequence == 2)
                {
                    productAll = productAll.OrderBy(p => p.partnerprice).ThenBy(p => p.productcode).ToList();
                }
                else if (ProductSequence == 3)
                {
                    productAll = productAll.OrderByDescending(p => p.partnerprice).ThenBy(p => p.productcode).ToList();
                }
                else
                {
                    productAll = productAll.OrderBy(p => p.productcode).ToList();
                }

                foreach (var dto in productAll)
                {
                    BindProductList.Add(dto);
                }
            }
            productAll.Clear();
            if (classTimeOut.Count > 0)
            {
                foreach (var dto in classTimeOut)
                {
                    BindProductList.Add(dto);
                }
            }
            classTimeOut.Clear();
        }
    }
}
