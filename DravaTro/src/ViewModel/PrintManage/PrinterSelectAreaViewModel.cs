/*
 * Loads every table and fast-food area into a bindable list, marks the ones the given print label
 * already covers, and keeps a select-all flag in step with those marks. The constructor reads the
 * label's comma-separated areaids. The FastFood.DISHPRINTER003 value selects every area; otherwise
 * each area whose id appears in the list is selected. The view toggles IsSelected on the area
 * items directly and then fires CheckBoxAreaCommand so bCheckAll is recomputed. OK and Cancel only
 * close the dialog, and the chosen areas remain as IsSelected flags on BindTableAreaList.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Models.DtoModels;
using Models.PrintModels;
using DravaTro.ViewModelHelper;
using GalaSoft.MvvmLight.Command;
using System;


namespace DravaTro.ViewModel.PrintManage
{
    /// <summary>选择区域页面对应的视图数据类</summary>
    public class PrinterSelectAreaViewModel : BaseViewModel
    {
        #region 变量
        private IProductBusiness productBusiness = new ProductBusiness();
        private ITableBusiness tableBusiness = new TableBusiness();

        /// <summary>
        /// Starts as an empty collection, but the constructor replaces it and sets it to null when
        /// the area query returns null, which is why every later use checks for null.
        /// </summary>
        private ObservableCollection<t_table_areaDto> bindTableAreaList = new ObservableCollection<t_table_areaDto>();
        #endregion

        #region 属性

        ///<summary>绑定区域列表</summary>
        public ObservableCollection<t_table_areaDto> BindTableAreaList
        {
            get { return bindTableAreaList; }
            set
            {
                bindTableAreaList = value;
                RaisePropertyChanged(() => BindTableAreaList);
            }
        }
        private Print_SignDto currPrintSign;
        ///<summary>当前打印标签</summary>
        public Print_SignDto CurrPrintSign
        {
            get { return currPrintSign; }
            set
            {
                currPrintSign = value;
                RaisePropertyChanged(() => CurrPrintSign);
            }
        }
        /// <summary>全选标识</summary>
        private bool checkAll;
        /// <summary>全选标识</summary>
        public bool bCheckAll
        {
            set { checkAll = value; RaisePropertyChanged(() => bCheckAll); }

            get { return checkAll; }
        }

        #endregion

        #region 命令

        /// <summary>取消选择区域命令</summary>
        public ICommand CancelCommand
        {
            get
            {
                // A new RelayCommand is built on every read of the property; it has no CanExecute
                // check, so the bound button is always enabled.
                return new RelayCommand(CancelCommandExecute);
            }
        }

        /// <summary>确定选择区域命令</summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(OkCommandExecute);
            }
        }

        /// <summary>
        /// 单选列表
        /// </summary>
        public ICommand CheckBoxAreaCommand
        {
            get
            {
                return new RelayCommand(CheckBoxAreaCommandExecute);
            }
        }
        #endregion

        #region 构造函数

        /// <summary>构造函数 </summary>
        /// <param name="operstatu">操作状态（新增、修改）</param>
        /// <param name="CurrPrint_SignDto">当前操作的打印标签</param>
        public PrinterSelectAreaViewModel(EnumOperateStatus operstatu
            , Print_SignDto CurrPrint_SignDto)
        {
            //获取所有区域
            var list = tableBusiness.QueryTableAndFastFoodAreaList();
            BindTableAreaList = list == null ? null : list.ToObservableCollection();
            string areaids = CurrPrint_SignDto?.areaids;
            //判断是有全部区域
            if (!string.IsNullOrWhiteSpace(areaids))
            {
                // An areaids value equal to FastFood.DISHPRINTER003 stands for all areas instead
                // of a list of ids, so every area is marked without parsing.
                if (areaids == FastFood.DISHPRINTER003)
                {
                    //全选
                    if (BindTableAreaList != null)
                    {
                        foreach (var items in BindTableAreaList)
                        {
                            items.IsSelected = true;
                        }
                        //并且选中全部框
                        this.bCheckAll = true;
                    }
                }
                else
                {
                    // Ids are matched as exact strings: each areaid goes through Convert.ToString
                    // and is looked up among the comma-split tokens, so with areaids "2,5" only
                    // areas 2 and 5 are marked, and a token with spaces such as " 5" matches
                    // nothing.
                    string[] areaArray = areaids.Split(new[] { ',' });
                    //循环获取全部的区域
                    if (BindTableAreaList != null)
                    {
                        // After marking, bCheckAll is true only when every area ended up selected,
                        // e.g. 4 of 5 selected gives false; an empty or blank areaids skips all of
                        // this and leaves bCheckAll false.
                        foreach (var areas in BindTableAreaList)
                        {
                            if (areaArray != null)
                            {
                                if (areaArray.ToList()?.IndexOf(Convert.ToString(areas.areaid)) >= 0)
                                {
                                    areas.IsSelected = true;
                                }
                            }
                        }

                        //选中列表
                        if (
                            BindTableAreaList.Where(c => c.IsSelected == true).Count() ==
                            BindTableAreaList.Count())
                        {
                            //并且选中全部框
                            this.bCheckAll = true;
                        }
                        else
                        {
                            this.bCheckAll = false;
                        }
                    }
                }
            }


        }


        #endregion

        # region 操作

        /// <summary>
        /// Runs after the user ticks or unticks a single area and recounts selected items against
        /// the total: with 5 areas all selected bCheckAll turns true, and an empty list also counts
        /// as all selected because 0 equals 0.
        /// </summary>
        private void CheckBoxAreaCommandExecute()
        {
            if (BindTableAreaList != null)
            {
                if (BindTableAreaList.Where(c => c.IsSelected == true).Count()
                    == BindTableAreaList.Count())
                {
                    this.bCheckAll = true;
                }
                else
                {
                    this.bCheckAll = false;
                }
            }
        }

        /// <summary>取消选择区域</summary>
        private void CancelCommandExecute()
        {
            // Cancel does not revert any IsSelected flags the user changed.
            this.BaseClose();
        }

        /// <summary>确定选择区域</summary>
        private void OkCommandExecute()
        {
            this.BaseOKClose();
        }

        #endregion
    }
}
