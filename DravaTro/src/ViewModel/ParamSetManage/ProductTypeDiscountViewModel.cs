/*
 * Loads the product type list once, when the object is built, through
 * ProductBusiness.QueryProductTypeList and exposes it as a bindable collection. The OK command
 * only calls _OkcloseAction. No code here saves changes made to the items.
 */
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using DravaTro.ViewModelHelper;
using ComBusinessLayer;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models;
using Models.DtoModels;
using System.Collections.ObjectModel;

namespace DravaTro.ViewModel.ParamSetManage
{
    /// <summary>
    /// 商品类别折扣类
    /// </summary>
    public class ProductTypeDiscountViewModel : BaseViewModel
    {
        /// <summary>
        /// 商品业务处理
        /// </summary>
        private IProductBusiness ProductImp = new ProductBusiness();

        /// <summary>
        /// Starts as an empty collection, but the constructor replaces it, possibly with null.
        /// </summary>
        private ObservableCollection<t_bi_typeDto> typeList= new ObservableCollection<t_bi_typeDto>();
        /// <summary>
        /// 商品类别列表
        /// </summary>
        public ObservableCollection<t_bi_typeDto> TypeList
        {
            get
            {
                return typeList;
            }
            set
            {
                typeList = value;
                this.RaisePropertyChanged(() => TypeList);
            }
        }
        /// <summary>
        /// 确定按钮
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(OkCommandProcess);
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ProductTypeDiscountViewModel()
        {
            // Field initializers run before the constructor body, so ProductImp is already set
            // here; the null-conditional call means a null query result leaves TypeList null
            // rather than empty.
            TypeList = ProductImp.QueryProductTypeList()?.ToObservableCollection();
        }

        /// <summary>
        /// 确定按钮命令方法
        /// </summary>
        private void OkCommandProcess()
        {
            // OK calls nothing but _OkcloseAction; changes to TypeList items are not saved by any
            // code here.
            this._OkcloseAction();
        }
    }
}
