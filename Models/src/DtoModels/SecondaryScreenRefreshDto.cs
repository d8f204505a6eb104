/*
 * Bundles what the till sends to the second screen in one refresh: the cart lines, the settlement
 * amounts and the current table. Each setter calls RaisePropertyChanged with its property name, so
 * a bound view re-reads a member when that member is replaced as a whole.
 */
using Models.ClientModels;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;

namespace Models.DtoModels
{
    /// <summary>
    /// 第二屏刷新的数据（收银端->副屏）
    /// </summary>
    public class SecondaryScreenRefreshDto:BaseModel
    {
        /// <summary>
        /// DetailList starts empty rather than null; adding to the existing collection raises its
        /// own CollectionChanged events, while swapping in a new collection goes through the
        /// setter.
        /// </summary>
        ObservableCollection<t_sale_detail_tmpDto> detailList =new ObservableCollection<t_sale_detail_tmpDto>();
        /// <summary>
        /// 刷新购物明细数据  每次加，0代表全删购物栏
        /// </summary>
        public ObservableCollection<t_sale_detail_tmpDto> DetailList { get=>detailList; set { detailList = value; RaisePropertyChanged("DetailList"); } }

        SettleAmtDto amtInfo;
        /// <summary>
        /// 应收等金额信息
        /// </summary>
        public SettleAmtDto SettleAmtInfo {get=> amtInfo; set { amtInfo = value; RaisePropertyChanged("SettleAmtInfo"); } }


        tableMasterTmpDto tableMaster;
        /// <summary>
        /// 当前桌位信息（单桌）
        /// </summary>
        public tableMasterTmpDto CurrentTable { get=>tableMaster; set { tableMaster = value; RaisePropertyChanged("CurrentTable"); } }
    }
}
