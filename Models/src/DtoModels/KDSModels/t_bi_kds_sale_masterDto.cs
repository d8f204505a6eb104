/*
 * A kitchen-display order header holding table, order type, take code, bill time and remark, plus
 * its dish lines and a grouped view of them for binding. Both collection setters replace the whole
 * reference and then call RaisePropertyChanged, so a bound screen sees reassignment. Additions or
 * removals inside the list are reported by ObservableCollection itself, not by these setters.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace Models.DtoModels.KDSModels
{
    /// <summary>
    /// t_bi_kds_sale_master的dto类
    /// </summary>
    public class t_bi_kds_sale_masterDto : BaseModel
    {
        /// <summary>
        /// 门店id
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// 门店平台id
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 销售单id
        /// </summary>
        public string saleid { get; set; }

        /// <summary>
        /// kdssaleid
        /// </summary>
        public string kdssaleid { get; set; }

        /// <summary>
        /// 餐桌id
        /// </summary>
        public string tableid { get; set; }

        /// <summary>
        /// 餐桌名称
        /// </summary>
        public string tablename { get; set; }

        /// <summary>
        /// 订单类型 0.堂食 1.外卖
        /// </summary>
        public int ordertype { get; set; }

        /// <summary>
        /// 取餐码
        /// </summary>
        public string takecode { get; set; }

        /// <summary>
        /// 点菜时间
        /// </summary>
        public DateTime billtime { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        private ObservableCollection<t_bi_kds_sale_detailDto> detailsList;

        /// <summary>
        /// 明细列表
        /// </summary>
        public ObservableCollection<t_bi_kds_sale_detailDto> detailList 
        {
            get { return detailsList; }
            set
            {
                detailsList = value;
                // The lambda names the public property detailList rather than the detailsList
                // field, so the change is raised under the name bindings use.
                RaisePropertyChanged(() => detailList);
            }
        }

        /// <summary>
        /// Nothing here links this view to detailsList, so after replacing the list a caller must
        /// build and assign a new view.
        /// </summary>
        private ICollectionView groupedData;

        /// <summary>
        /// 分组数据
        /// </summary>
        public ICollectionView GroupedData
        {
            get { return groupedData; }
            set
            {
                groupedData = value;
                RaisePropertyChanged(() => GroupedData);
            }
        }
    }
}
