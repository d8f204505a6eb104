/*
 * Backs a dialog for choosing which table areas a print sign covers. The constructor loads the
 * area list from the table business layer and marks areas as selected from the sign's
 * comma-separated areaids, or marks every area when areaids equals FastFood.DISHPRINTER003.
 * bCheckAll is set when every area is selected, and CheckBoxAreaCommand recomputes it after the
 * view changes selections. Cancel and OK both close through the base view model.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using Models.PrintModels;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using System;
using DravaTro.ViewModelHelper;

namespace DravaTro.ViewModel.PrintManage
{
    public class PrinterSelectAreaViewModel : BaseViewModel
    {
        private IProductBusiness _ProductBusiness = new ProductBusiness();
        private ITableBusiness _TableBusiness = new TableBusiness();

        private ObservableCollection<t_table_areaDto> _BindTableAreaList = new ObservableCollection<t_table_areaDto>();
        public ObservableCollection<t_table_areaDto> BindTableAreaList
        {
            get { return _BindTableAreaList; }
            set
            {
                _BindTableAreaList = value;
                base.RaisePropertyChanged(() => BindTableAreaList);
            }
        }


        private Print_SignDto _CurrPrintSign;
        public Print_SignDto CurrPrintSign
        {
            get { return this._CurrPrintSign; }
            set
            {
                this._CurrPrintSign = value;
                base.RaisePropertyChanged(() => CurrPrintSign);
            }
        }


        private bool _bCheckAll;
        public bool bCheckAll
        {
            get { return this._bCheckAll; }
            set
            {
                this._bCheckAll = value;
                base.RaisePropertyChanged(() => bCheckAll);
            }
        }



        public PrinterSelectAreaViewModel(EnumOperateStatus operstatu, Print_SignDto CurrPrint_SignDto)
        {
            // If the query returns null, the ?. leaves BindTableAreaList null, which is why every
            // later use checks it.
            BindTableAreaList = _TableBusiness.QueryTableAndFastFoodAreaList()?.ToObservableCollection();

            //获取厨打信息
            string sarearange = CurrPrint_SignDto?.areaids;
            // A null sign or blank areaids selects no area and leaves bCheckAll at its default
            // false.
            if (!string.IsNullOrWhiteSpace(sarearange))  //如果包含部分指定区域
            {
                if (sarearange == FastFood.DISHPRINTER003) //如果包含所有区域
                {
                    if (BindTableAreaList != null)
                    {
                        foreach (var s in BindTableAreaList)
                        {
                            s.IsSelected = true;

                        }
                        bCheckAll = true;
                    }
                }
                else
                {
                    // Matching compares each area's areaid, converted to text, with the split
                    // pieces exactly, so "1,3" selects only the areas with ids 1 and 3.
                    string[] sTypeArrary = sarearange.Split(',');
                    if (BindTableAreaList != null)
                    {
                        foreach (var s in BindTableAreaList)
                        {
                            if (sTypeArrary != null)
                            {
                                if (sTypeArrary?.ToList()?.IndexOf(Convert.ToString(s.areaid)) >= 0)
                                {
                                    s.IsSelected = true;
                                }

                            }
                        }
                        // With an empty area list both counts are 0, so bCheckAll becomes true.
                        if (BindTableAreaList.Where(c => c.IsSelected).Count() == BindTableAreaList.Count())
                        {
                            bCheckAll = true;
                        }
                        else
                        {
                            bCheckAll = false;
                        }
                    }
                }
            }
        }
        #region 选择全部
        public ICommand CheckBoxAreaCommand
        {
            get { return new RelayCommand(CheckBoxAreaCm); }
        }
        /// <summary>
        /// Only derives bCheckAll from the items' current IsSelected values and never changes the
        /// items themselves.
        /// </summary>
        private void CheckBoxAreaCm()
        {
            if (BindTableAreaList != null)
            {
                if (BindTableAreaList.Where(c => c.IsSelected).Count() == BindTableAreaList.Count())
                {
                    bCheckAll = true;
                }
                else
                {
                    bCheckAll = false;
                }
            }
        }


        #endregion

        #region 取消
        public ICommand CancelCommand
        {
            get { return new RelayCommand(CancelCommand_Method); }
        }

        private void CancelCommand_Method()
        {
            // Closes through BaseClose, whereas OkCommand uses BaseOKClose.
            BaseClose();

        }
        #endregion

        #region 确定事件
        public ICommand OkCommand
        {
            get { return new RelayCommand(OkCommand_Method); }
        }
        private void OkCommand_Method()
        {
            BaseOKClose();
        }
        #endregion


    }
}
