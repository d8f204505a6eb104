/*
 * Part of the ordering-screen view model that exposes its commands, pages through product
 * categories and fills the state the screen binds to. LoadBindProductList replaces BindProductList
 * with the products for the chosen category, input code and paging values. LoadProductWarnALL and
 * LoadWeighProductAI then change the items already in BindProductList, so their marks only reach
 * items present when they run. LoadTableDetail reads the table's saved lines into DetailList,
 * updates CurrentTable and recalculates totals. LoadMember reads CurrentTable afterwards. Changes
 * to bound items and collections go through App.Current.Dispatcher.Invoke so they happen on the UI
 * thread.
 */
using AutoMapper;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.AIBusiness;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using StyleCommon.CommControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.IHostBusiness;

namespace DravaTro.ViewModel.PosManage
{
    /// <summary>
    /// 点菜界面
    /// </summary>
    public partial class PosManageViewModel : BaseViewModel
    {
        /// <summary>
        /// 选中类别命令
        /// </summary>
        public ICommand SelectedProductTypeCommand
        {
            // Each getter returns a new RelayCommand wrapping the matching Action method, so
            // bindings that read the property again get a distinct command object.
            get { return new RelayCommand(ActionSelectProductType); }
        }
        /// <summary>
        /// 向上切换产品类别命令
        /// </summary>
        public ICommand ProductPageUpCommand
        {
            get { return new RelayCommand(ActionProductPageUp); }
        }
        /// <summary>
        /// 向下切换产品类别命令
        /// </summary>
        public ICommand ProductPageDownCommand
        {
            get { return new RelayCommand(ActionProductPageDown); }
        }
        /// <summary>
        /// 选择商品
        /// </summary>
        public ICommand SelectedProductCommand
        {
            get { return new RelayCommand(ActionSelectedProdcut); }
        }
        /// <summary>
        /// 使点菜界面销售单转换为新单
        /// </summary>
        public ICommand DetailSwitchToNewCheckedCommand
        {
            get { return new RelayCommand(ActionDetailSwitchToNewChecked); }
        }
        /// <summary>
        /// 使点菜界面销售单转换为旧单
        /// </summary>
        public ICommand DetailSwitchToOldCheckedCommand
        {
            get { return new RelayCommand(ActionDetailSwitchToOldChecked); }
        }
        /// <summary>
        /// 清空销售单
        /// </summary>
        public ICommand DetailDeleteALLCommand
        {
            get { return new RelayCommand(ActionDetailDeleteALL); }
        }
        /// <summary>
        /// 查询更多
        /// </summary>
        public ICommand DetailMoreCommand
        {
            get { return new RelayCommand(ActionDetailMore); }
        }
        /// <summary>
        /// 点套餐菜
        /// </summary>
        public ICommand DetailPackageCommand
        {
            get { return new RelayCommand(ActionDetailPackage); }
        }
        /// <summary>
        /// 编辑人数
        /// </summary>
        public ICommand EditPersonCommand
        {
            get { return new RelayCommand(ActionEditPerson); }
        }
        /// <summary>
        /// 单据优惠
        /// </summary>
        public ICommand BillDiscountCommand
        {
            get { return new RelayCommand(ActionBillDiscount); }
        }
        /// <summary>
        /// 添加临时菜
        /// </summary>
        public ICommand AddTempProductCommand
        {
            get { return new RelayCommand(ActionAddTempProduct); }
        }
        /// <summary>
        /// 组合菜
        /// </summary>
        public ICommand DetailSelectCombCommand
        {
            get { return new RelayCommand(ActionDetailSelectComb); }
        }
        /// <summary>
        /// 会员登录
        /// </summary>
        public ICommand MemberLoginCommand
        {
            get { return new RelayCommand(ActionMemberLogin); }
        }
        /// <summary>
        /// 输入餐台号切换命令
        /// </summary>
        public ICommand InputTableNoCommand
        {
            get { return new RelayCommand(ActionInputTableNo); }
        }
        /// <summary>
        /// 在线支付
        /// </summary>
        public ICommand OnlinePayCommand
        {
            get { return new RelayCommand(ActionOnlinePay); }
        }
        /// <summary>
        /// 显示点菜界面菜单敲键
        /// </summary>
        public ICommand ShowKeyboardCommand
        {
            get { return new RelayCommand(ActionShowKeyboard); }
        }
        /// <summary>
        /// 二类页数下翻
        /// </summary>
        public ICommand ProductTypeLevel2PageDownCommand
        {
            get { return new RelayCommand(ActionProductTypeLevel2PageDown); }
        }
        /// <summary>
        /// 二类页数上翻
        /// </summary>
        public ICommand ProductTypeLevel2PageUpCommand
        {
            get { return new RelayCommand(ActionProductTypeLevel2PageUp); }
        }
        /// <summary>
        /// 选中子类别命令
        /// </summary>
        public ICommand SelectedProductTypeLevel2Command
        {
            get { return new RelayCommand(ActionSelectProductTypeLevel2); }
        }
        /// <summary>
        /// 会员余额支付
        /// </summary>
        public ICommand MemberPayCommand
        {
            get { return new RelayCommand(ActionMemberPay); }
        }
        /// <summary>
        /// 餐厅快餐开台后直接结账
        /// </summary>
        public ICommand FastFoodFastPayCommand
        {
            // Unlike the other commands, this one passes the binding's CommandParameter to its
            // handler as an object.
            get { return new RelayCommand<object>(ActionFastFoodFastPay); }
        }
        /// <summary>
        /// 判断是否为当前所选的商品类别
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private bool IsSelectProductType(t_bi_typeDto a)
        {
            // This compares only typeid, so two category objects with the same typeid count as
            // selected. lmIqLyxa8s must not be null when this runs.
            return a.typeid == lmIqLyxa8s.typeid;
        }
        /// <summary>
        /// 上翻类别
        /// </summary>
        private void ProductPageUp()
        {
            // The step is only taken when z2sqnfjolb is between 1 and vgtqRgvhHN - 1, so the
            // result stays inside 1..vgtqRgvhHN. For example, with 2 and 3 it moves to 3, and at 3
            // it does nothing.
            if (z2sqnfjolb > 0 && z2sqnfjolb < vgtqRgvhHN)
            {
                int index = z2sqnfjolb + 1;
                SelectedProductPageIndex(index);
            }
        }
        /// <summary>
        /// 下翻类别
        /// </summary>
        private void ProductPageDown()
        {
            // This stops at index 1. From 2 it goes to 1, and at 1 or 0 nothing happens.
            if (z2sqnfjolb > 1)
            {
                int index = z2sqnfjolb - 1;
                SelectedProductPageIndex(index);
            }
        }
        /// <summary>
        /// 二类页数下翻
        /// </summary>
        private void ProductTypeLevel2PageDown()
        {
            // This uses the same bounds as the first-level paging, with KQQvdrCvy1 held below
            // eN8vilmjqQ before the increment.
            if (KQQvdrCvy1 > 0 && KQQvdrCvy1 < eN8vilmjqQ)
            {
                int index = KQQvdrCvy1 + 1;
                SelectedProductTypeLevel2PageIndex(index);
            }
        }
        /// <summary>
        /// 二类页数上翻
        /// </summary>
        private void ProductTypeLevel2PageUp()
        {
            // This stops at 1, so the second-level index never drops below the first page.
            if (KQQvdrCvy1 > 1)
            {
                int index = KQQvdrCvy1 - 1;
                SelectedProductTypeLevel2PageIndex(index);
            }
        }

        /// <summary>
        /// 选择类别搜索品项（需防止重复查询）
        /// </summary>
        private void LoadBindProductList()
        {
            // 切换产品类别后重新绑定产品列表
            t_bi_typeDto productType = SelectProductType;
            // A second-level category with an id above zero takes priority over the first-level
            // one. A null or id-0 second-level selection falls back to SelectProductType.
            if (SelectProductTypeLevel2 != null && SelectProductTypeLevel2.id > 0)
            {
                productType = SelectProductTypeLevel2;
            }

            // The AI filter flag sent to the query is 1 only when AIOperType is 2, and 0 for every
            // other mode.
            int aiFilterFlag = AIOperType == 2 ? 1 : 0;

            BusinessResult busresult = productBusiness.GetBindProductList(productType, InputCode, VAYv5qxSi1, K3nvGrr41w, aiFilterFlag);
            // On failure or a null array the method returns early, leaving the current list,
            // selection and page indexes unchanged.
            if (!busresult.Success)
            {
                return;
            }
            if ((object[])busresult.ArrayData == null)
            {
                return;
            }
            // Elements 0 and 1 of the result array are read only when K3nvGrr41w is 1. Otherwise
            // LjPvclqyQu and mxVvNHSE4A keep their earlier values. A null element resets the
            // matching value to 0.
            if (K3nvGrr41w == 1)
            {
                LjPvclqyQu = 0;
                if (((object[])busresult.ArrayData)[0] != null)
                {
                    LjPvclqyQu = Convert.ToInt32(((object[])busresult.ArrayData)[0]);
                }
                mxVvNHSE4A = 0;
                if (((object[])busresult.ArrayData)[1] != null)
                {
                    mxVvNHSE4A = Convert.ToInt32(((object[])busresult.ArrayData)[1]);
                }
            }
            // Element 2 holds the product list. Casting a null element gives a null varlist, which
            // the check inside the dispatcher block guards against.
            List<t_bi_productDto> varlist = (List<t_bi_productDto>)((object[])busresult.ArrayData)[2];

            // Invoke runs synchronously on the UI thread, so the lookup below already sees the new
            // collection. The list is cleared first, so a null product element leaves an empty
            // list rather than the previous category's products.
            App.Current.Dispatcher.Invoke(() =>
            {
                BindProductList.Clear();
                if (((object[])busresult.ArrayData)[2] != null)
                {
                    BindProductList = varlist.ToObservableCollection();
                }
            });
            // After reloading, the method reselects the product whose productid matches
            // HbbvfWMDGT. If it is not in the new list, SelectProduct keeps its previous value.
            if (HbbvfWMDGT != null)
            {
                t_bi_productDto ObjResult = BindProductList.FirstOrDefault(a => a.productid == HbbvfWMDGT.productid);
                if (ObjResult != null)
                {
                    SelectProduct = ObjResult;
                }
            }
            // Both page indexes are recalculated only after the list has been replaced.
            SelectedProductPageIndex();
            SelectDetailPageIndex();
        }
        /// <summary>
        /// 加载商品的预售预警功能
        /// </summary>
        private void LoadProductWarnALL()
        {
            BusinessResult result = WZnq4oX7kM.GetProductWarnALL(false);
            if (result.Success && result.Data != null)
            {
                // Several detail rows for one product are merged and their quantities summed. For
                // example, rows with warnqty 10 and 5 and saleqty 3 and 4 give warnqty 15 and
                // leftqty 8.
                ObservableCollection<t_sale_detail_tmpDto> tmp = (ObservableCollection<t_sale_detail_tmpDto>)result.Data;
                //标记预售预警
                var warndata = tmp.GroupBy(c => c.productid)
                   .Select(e => new { productid = e.Key, warnqty = e.Sum(q => q.warnqty), saleqty = e.Sum(q => q.saleqty) });
                // Only products that have warning data get flagged. Products without any entry
                // keep whatever productwarnflag, warnqty and leftqty they already had.
                foreach (t_bi_productDto p in BindProductList)
                {
                    var ObjResult = warndata?.FirstOrDefault(c => c.productid == p.productid);
                    if (ObjResult != null)
                    {
                        App.Current.Dispatcher.Invoke(() =>
                        {
                            p.productwarnflag = 1;
                            p.warnqty = ObjResult.warnqty;
                            // leftqty can go negative when the summed sales exceed the summed
                            // warning quantity.
                            p.leftqty = ObjResult.warnqty - ObjResult.saleqty;
                        });
                    }
                }
            }
        }

        /// <summary>
        /// 加载餐台已点菜品
        /// </summary>
        private void LoadTableDetail()
        {
            // Failure or null data returns without touching CurrentTable or DetailList.
            BusinessResult result = qShqBplYqq.GetDetailList(CurrentTable, false);
            if (!result.Success)
            {
                return;
            }
            if (result.Data == null)
            {
                return;
            }
            UpSaleMasterTmpParmDto dto = result.Data as UpSaleMasterTmpParmDto;
            // CurrentTable is replaced by the table record returned with the details. LoadMember
            // later reads its tmp.vipid.
            CurrentTable = dto.tableMaster;
            List<t_sale_detail_tmpDto> details = dto.detailList;
            if (details.Count > 0)
            {
                // When the stop-pay setting is DoNotShow and the table is still in ordering
                // status, only lines with a blank or whitespace fornowid are kept.
                if (CommBusiness.tableParam.TableStopPay == (int)TableStopPaySetting.DoNotShow)
                {
                    if (CurrentTable.tmp?.tablestatus == EnumTableStatus.点菜中
                        && details?.Count > 0)
                    {
                        details = details.FindAll(c => string.IsNullOrWhiteSpace(c.fornowid)).ToList();
                    }
                }

                // The lines are appended, so anything already in DetailList stays. Totals are
                // recalculated only after the append.
                DetailList.AddRange(details);
                CalcMasterTotal();
                // If every loaded line has a non-zero id, meaning none is new, the screen switches
                // to old-order mode on the UI thread.
                if (!DetailList.Any(c => c.id == 0))
                {
                    App.Current.Dispatcher.Invoke(() =>
                    {
                        ActionDetailSwitchToOldChecked();
                    });
                }
            }
        }

        /// <summary>
        /// 加载会员信息
        /// </summary>
        private void LoadMember()
        {
            // CurrentTable and its tmp must be non-null. The result is assigned even when the
            // lookup returns nothing.
            Member = kXlqQpWi7c.GetMemberInfo(CurrentTable.tmp.vipid);
        }
        /// <summary>
        /// 判断Id是否不为0且可操作
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private bool NotIdEqZero(t_sale_detail_tmpDto a)
        {
            // A line counts only if it is saved (id not 0), has a positive qty, has some quantity
            // not yet covered by subqty, and is not a combination line. For example, qty 3 with
            // subqty 3 returns false.
            return a.id != 0 && a.qty > 0 && a.subqty < a.qty
                && !rhMqE8RU4X.IsCombDetail(a);
        }
        /// <summary>
        /// 秤入菜初始化
        /// </summary>
        private void LoadWeighProductAI()
        {
            // The query receives a new list holding the same product objects as BindProductList.
            BusinessResult resulta = ComBusinessLayer.AIBusiness.AIFoodBusiness.QueryPluFeat(BindProductList.ToList());

            if (!resulta.Success)
            {
                return;
            }

            List<t_bi_productDto> productFeat = (List<t_bi_productDto>)resulta.Data;
            foreach (t_bi_productDto p in BindProductList)
            {
                // Results are matched by productid. Only productimage and feascore are copied, on
                // the UI thread, and products with no match keep their existing values.
                t_bi_productDto ObjResult = productFeat?.FirstOrDefault(c => c.productid == p.productid);
                if (ObjResult != null)
                {
                    App.Current.Dispatcher.Invoke(() =>
                    {
                        p.productimage = ObjResult.productimage;
                        p.feascore = ObjResult.feascore;
                    });
                }
            }
        }
    }
}
