/*
 * Holds one reservation's details for display and binding. Some setters fill display fields as a
 * side effect. Assigning tablelist sets displaytable, count and tableqty, and assigning
 * reserveproduct sets productdetailcount and productcount. displaystatus is recomputed from status
 * and yqmin on every read, and that read also writes StatusColor. Only some setters raise change
 * notification; rtype, name, mobile, status and most plain fields do not, so a bound view will not
 * refresh on their changes alone.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Models.DtoModels
{
    public class ResevreModelDto : BaseModel
    {

		private string m_rtype;
		public string rtype
		{
			get { return m_rtype; }
			set
			{
				m_rtype = value;
			}
		}
		
		private string m_rtypeval;
		public string rtypeval
		{
			get { return m_rtypeval; }
			set
			{
				m_rtypeval = value;
				this.RaisePropertyChanged("rtypeval");
			}
		}
		
		private DateTime m_arrivaltime;
		public DateTime arrivaltime
		{
			get { return m_arrivaltime; }
			set
			{
				m_arrivaltime = value;
                this.RaisePropertyChanged("arrivaltime");
                // The second notification lets a binding on the name displaytimetext refresh
                // whenever arrivaltime changes.
                this.RaisePropertyChanged("displaytimetext");
			}
		}
		
		private string m_name;
		public string name
		{
			get { return m_name; }
			set
			{
				m_name = value;
			}
		}
		
		private string m_sex;
		public string sex
		{
			get { return m_sex; }
			set
			{
				m_sex = value;
			}
		}
		
		private string m_mobile;
		public string mobile
		{
			get { return m_mobile; }
			set
			{
				m_mobile = value;
			}
		}
		
		/// <summary>
		/// downpayment is held as a string and starts as "0" rather than null; mealamt has no
		/// default.
		/// </summary>
		private string m_downpayment="0";
		public string downpayment
		{
			get { return m_downpayment; }
			set
			{
				m_downpayment = value;
                this.RaisePropertyChanged("downpayment");
			}
		}
		
		private string m_mealamt;
		public string mealamt
		{
			get { return m_mealamt; }
			set
			{
				m_mealamt = value;
			}
		}

        private DateTime m_remindtime;
        public DateTime remindtime
        {
            get { return this.m_remindtime; }
            set { this.m_remindtime = value; this.RaisePropertyChanged("remindtime"); }
        }

        private string m_arrivalmin;
        public string arrivalmin
        {
            get { return this.m_arrivalmin; }
            set { this.m_arrivalmin = value; }
        }

        private string m_arrivaltype;
        public string arrivaltype
        {
            get { return this.m_arrivaltype; }
            set { this.m_arrivaltype = value; }
        }
		
		private string m_saleid;
		public string saleid
		{
			get { return m_saleid; }
			set
			{
				m_saleid = value;
			}
		}
		
		private string m_salename;
		public string salename
		{
			get { return m_salename; }
			set
			{
				m_salename = value;
			}
		}
		
		private string m_remark;
		public string remark
		{
			get { return m_remark; }
			set
			{
				m_remark = value;
			}
		}
		
		private int m_tableqty;
		public int tableqty
		{
			get { return m_tableqty; }
			set
			{
				m_tableqty = value;
			}
		}
		
		private int m_productdetailcount;
		public int productdetailcount
		{
			get { return m_productdetailcount; }
			set
			{
				m_productdetailcount = value;
			}
		}
		
		private string m_person;
		public string person
		{
			get { return m_person; }
			set
			{
				m_person = value;
			}
		}
		
		private string m_payid;
		public string payid
		{
			get { return m_payid; }
			set
			{
				m_payid = value;
			}
		}
		
		private string m_auth_code;
		public string auth_code
		{
			get { return m_auth_code; }
			set
			{
				m_auth_code = value;
			}
		}

        private List<t_sale_detail_tmpDto> m_productlist;
        public List<t_sale_detail_tmpDto> productlist
        {
            get { return this.m_productlist; }
            set
            {
                this.m_productlist = value;
            }
        }

        private ObservableCollection<t_sale_detail_tmpDto> m_reserveproduct;
        /// <summary>
        /// The counts are taken once, when the collection is assigned; items added or removed later
        /// do not update productdetailcount or productcount. Assigning null keeps the previous
        /// counts. For example, a collection of 3 items gives productdetailcount 3 and productcount
        /// "3款菜品".
        /// </summary>
        public ObservableCollection<t_sale_detail_tmpDto> reserveproduct
        { get { return this.m_reserveproduct; } set { this.m_reserveproduct = value; if (value != null) { this.productdetailcount = value.Count; this.productcount = string.Format("{0}款菜品", value.Count); } } }

        private List<tableMasterTmpDto> m_reservetable;
        /// <summary>
        /// reservetable holds the same element type as tablelist, but only tablelist fills the
        /// display fields.
        /// </summary>
        public List<tableMasterTmpDto> reservetable
        { get { return this.m_reservetable; } set { this.m_reservetable = value; } }

        private List<tableMasterTmpDto> m_tablelist;
        /// <summary>
        /// For two entries named A and B, displaytable becomes "A、B", count becomes "桌台2台" and
        /// tableqty becomes 2. Assigning null leaves all three as they were.
        /// </summary>
        public List<tableMasterTmpDto> tablelist
        { get { return this.m_tablelist; } set { this.m_tablelist = value; if (value != null) { this.displaytable = string.Join("、", value.Select(i => i.name)); this.count = "桌台" + value.Count.ToString() + "台"; this.tableqty = value.Count; } } }

        private string m_displaytable;
        public string displaytable
        {
            get { return this.m_displaytable; }
            set
            {
                this.m_displaytable = value;
                this.RaisePropertyChanged("displaytable");
            }
        }

        private string m_count;
        public string count
        {
            get { return this.m_count; }
            set
            {
                this.m_count = value;
                this.RaisePropertyChanged("count");
            }
        }

        private string m_productcount = "";
        public string productcount
        {
            get { return this.m_productcount; }
            set
            {
                this.m_productcount = value;
                this.RaisePropertyChanged("productcount");
            }
        }

        private int m_yqmin;
        public int yqmin
        {
            get { return this.m_yqmin; }
            set { this.m_yqmin = value; }
        }

        private string m_rtypename;
        public string rtypename
        {
            get { return this.m_rtypename; }
            set { this.m_rtypename = value; }
        }

        /// <summary>
        /// Statuses 0, 1 and 2 all return the same "[预约成功]" text and differ only in the color
        /// written to StatusColor. The delay note is added only for status 0 with yqmin above 0;
        /// for example, yqmin 15 gives "[预约成功][延期15分钟]". Any other status returns "" and leaves
        /// StatusColor unchanged. Because each read sets StatusColor, every read also raises its
        /// notification.
        /// </summary>
        public string displaystatus
        {
            get
            {
                string minmsg = "";
                if (this.yqmin > 0 && this.status == 0)
                {
                    minmsg = "[延期" + this.yqmin.ToString() + "分钟]";
                }
                if (this.status == 0)
                {
                    this.StatusColor = "#F00";
                    return "[预约成功]" + minmsg;
                }
                else if (this.status == 1)
                {
                    this.StatusColor = "#93A501";
                    return "[预约成功]" + minmsg;
                }
                else if (this.status == 2)
                {
                    this.StatusColor = "#92D400";
                    return "[预约成功]" + minmsg;
                }
                return "";
            }
            // The assigned value is discarded. Setting any value only asks bound views to read the
            // getter again, which recomputes the text and color.
            set { this.RaisePropertyChanged("displaystatus"); }
        }

        private string m_StatusColor;
        public string StatusColor
        {
            get { return this.m_StatusColor; }
            set { this.m_StatusColor = value; this.RaisePropertyChanged("StatusColor"); }
        }

        private string m_billid;
        public string billid
        {
            get { return this.m_billid; }
            set { this.m_billid = value; }
        }

        private string m_billno;
        public string billno
        {
            get { return this.m_billno; }
            set { this.m_billno = value; }
        }

        private string m_tablenames;
        public string tablenames
        {
            get { return this.m_tablenames; }
            set { this.m_tablenames = value; }
        }

        /// <summary>
        /// Changing status raises no notification, so assign displaystatus afterwards to refresh
        /// the shown text and color.
        /// </summary>
        private int m_status;
        //预约单状态(0未下定金,1已下定金,2已到店,3超时或取消)
        public int status
        {
            get { return this.m_status; }
            set { this.m_status = value; }
        }

        private int m_ResevrePrintFlag;
        public int ResevrePrintFlag
        {
            get { return this.m_ResevrePrintFlag; }
            set { this.m_ResevrePrintFlag = value; }
        }
    }
}
