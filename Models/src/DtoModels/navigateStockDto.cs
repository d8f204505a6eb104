/*
 * Describes one stock item and the raw material it needs: product and spec identifiers, several
 * quantities, and the raw material's id and name. Only IsSelected raises a change notification, so
 * a list shows selection changes while quantity edits do not refresh.
 */
namespace Models.DtoModels
{
    public class navigateStockDto :NotificationObject
    {
        /// <summary>
        /// Virtual so a derived type can override selection handling; the notification is raised on
        /// every set, even when the value is unchanged.
        /// </summary>
        public virtual bool IsSelected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        public string productid
        {
            get;
            set;
        }

        public string productname
        {
            get;
            set;
        }

        public string specid
        {
            get;
            set;
        }

        public string specname
        {
            get;
            set;
        }

        public decimal qty
        {
            get;
            set;
        }

        public decimal rawstockqty
        {
            get;
            set;
        }

        public decimal newqty
        {
            get;
            set;
        }

        public decimal rawqty
        {
            get;
            set;
        }

        public string rawid
        {
            get;
            set;
        }

        public string rawname
        {
            get;
            set;
        }



        #region 自定义变量
        private bool _selected;
        #endregion
    }
}
