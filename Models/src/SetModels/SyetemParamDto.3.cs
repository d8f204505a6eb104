/*
 * Holds bindable system settings, mostly as string flags with defaults such as "Y" and "N". Each
 * setter stores its value and raises a notification. TableAutoBillNo and MasterSelectTable keep a
 * rule between them: clearing the first while the master table is "cybbSaleMasterHis" switches the
 * table to "cybbSaleMaster". Choosing "cybbSaleMaster" while the first is "autobillno" sets it to
 * "__no__". The two setters call each other, but the mutual calls end after one step: each forced
 * value fails the other setter's trigger test.
 */
using Newtonsoft.Json;

namespace Models.SetModels
{
    public class SyetemParamDto : NotificationObject
    {
        private string tableAutoBillNo = "";
        public virtual string TableAutoBillNo
        {
            get
            {
                return this.tableAutoBillNo;
            }
            set
            {
                this.tableAutoBillNo = value;
                // Example: with the default table "cybbSaleMasterHis", setting "" switches the
                // table to "cybbSaleMaster". That nested setter sees "" rather than "autobillno"
                // and changes nothing back. The final state depends on call order. Setting the
                // table to "cybbSaleMasterHis" first and then this value to "" ends on
                // "cybbSaleMaster". The reverse order ends on "cybbSaleMasterHis".
                if (value == "" && this.MasterSelectTable == "cybbSaleMasterHis")
                {
                    this.MasterSelectTable = "cybbSaleMaster";
                }
                this.RaisePropertyChanged("TableAutoBillNo");
            }
        }
        /// <summary>
        /// SaleBillNoCase is not virtual, unlike most properties here, so a subclass cannot
        /// override it. The same holds for NotPopUpMemberPay below.
        /// </summary>
        private string saleBillNoCase = "";

        public string SaleBillNoCase
        {
            get
            {
                return this.saleBillNoCase;
            }
            set
            {
                this.saleBillNoCase = value;
                this.RaisePropertyChanged("SaleBillNoCase");
            }
        }


        /// <summary>
        /// Field initializers bypass the setters, so the default pairing of "" with
        /// "cybbSaleMasterHis" stands until one of the two setters runs.
        /// </summary>
        private string masterSelectTable = "cybbSaleMasterHis";
        public virtual string MasterSelectTable
        {
            get
            {
                return this.masterSelectTable;
            }
            set
            {
                this.masterSelectTable = value;
                // The forced "__no__" is not "", so the nested TableAutoBillNo setter does not
                // switch the table again. Its notification is raised before this property's own.
                if (value == "cybbSaleMaster" && this.TableAutoBillNo == "autobillno")
                {
                    this.TableAutoBillNo = "__no__";
                }
                this.RaisePropertyChanged("MasterSelectTable");
            }
        }
        private string saleTotalTypePrint = "N";
        public virtual string SaleTotalTypePrint
        {
            get { return this.saleTotalTypePrint; }
            set
            {
                this.saleTotalTypePrint = value;
                this.RaisePropertyChanged("SaleTotalTypePrint");
            }
        }
        private string newVoiceType = "cybb";
        public virtual string NewVoiceType
        {
            get { return this.newVoiceType; }
            set
            {
                this.newVoiceType = value;
                this.RaisePropertyChanged("NewVoiceType");
            }
        }
        private string showQuickKey = "N";
        public virtual string ShowQuickKey
        {
            get { return this.showQuickKey; }
            set
            {
                this.showQuickKey = value;
                this.RaisePropertyChanged("ShowQuickKey");
            }
        }

        private string keyAllShow = "Y";
        public virtual string KeyAllShow
        {
            get { return this.keyAllShow; }
            set
            {
                this.keyAllShow = value;
                this.RaisePropertyChanged("KeyAllShow");
            }
        }
        /// <summary>
        /// FilterTableType defaults to "AA" rather than a Y/N flag.
        /// </summary>
        private string filterTableType = "AA";
        public virtual string FilterTableType
        {
            get { return this.filterTableType; }
            set
            {
                this.filterTableType = value;
                this.RaisePropertyChanged("FilterTableType");
            }
        }

        /// <summary>
        /// The start and end filter bounds are both empty by default. Nothing here checks that they
        /// are set together or that the start comes before the end.
        /// </summary>
        private string filterTableStart = "";
        public virtual string FilterTableStart
        {
            get { return this.filterTableStart; }
            set
            {
                this.filterTableStart = value;
                this.RaisePropertyChanged("FilterTableStart");
            }
        }

        private string filterTableEnd = "";
        public virtual string FilterTableEnd
        {
            get { return this.filterTableEnd; }
            set
            {
                this.filterTableEnd = value;
                this.RaisePropertyChanged("FilterTableEnd");
            }
        }

        private string notPopUpMemberPay = "Y";

        public string NotPopUpMemberPay
        {
            get { return this.notPopUpMemberPay; }
            set
            {
                this.notPopUpMemberPay = value;
                this.RaisePropertyChanged("NotPopUpMemberPay");
            }
        }

        /// <summary>
        /// StartBoLiMealOrder defaults to the same string used as a master table value, not to a
        /// Y/N flag.
        /// </summary>
        private string startBoLiMealOrder = "cybbSaleMaster";
        public virtual string StartBoLiMealOrder
        {
            get
            {
                return this.startBoLiMealOrder;
            }
            set
            {
                this.startBoLiMealOrder = value;
                this.RaisePropertyChanged("StartBoLiMealOrder");
            }
        }
        private string showMainBGImg = "N";
        public virtual string ShowMainBGImg
        {
            get
            {
                return this.showMainBGImg;
            }
            set
            {
                this.showMainBGImg = value;
                this.RaisePropertyChanged("ShowMainBGImg");
            }
        }
    }
}
