/*
 * Holds what a secondary screen refresh needs in one bindable object: the sale line items, the
 * settlement amounts and the current table. Each setter raises a change notification through
 * BaseModel, so bound views refresh when a value is replaced.
 */
using Models.ClientModels;
using System.Collections.ObjectModel;

namespace Models.DtoModels
{
    public class SecondaryScreenRefreshDto : BaseModel
    {
        /// <summary>
        /// Starts as an empty collection, so DetailList is not null unless a caller assigns null.
        /// </summary>
        private ObservableCollection<t_sale_detail_tmpDto> _detailList = new ObservableCollection<t_sale_detail_tmpDto>();
        public ObservableCollection<t_sale_detail_tmpDto> DetailList
        {
            get { return _detailList; }
            set { _detailList = value; RaisePropertyChanged(() => DetailList); }
        }

        private SettleAmtDto _settleAmtInfo;
        public SettleAmtDto SettleAmtInfo
        {
            get { return _settleAmtInfo; }
            set { _settleAmtInfo = value; RaisePropertyChanged(() => SettleAmtInfo); }
        }

        private tableMasterTmpDto _currentTable;
        public tableMasterTmpDto CurrentTable
        {
            get { return _currentTable; }
            set { _currentTable = value; RaisePropertyChanged(() => CurrentTable); }
        }
    }
}
