/*
 * A summary row for one loan bill, with bindable customer, salesperson and remark fields and its
 * product list, that derives a status label and an ARGB colour from opertype and the due date. The
 * status is worked out only inside the validate setter, so opertype has to be set before validate.
 * Changing opertype afterwards leaves the label and colour as they were.
 */
using System;
using System.Collections.Generic;

namespace Models.DtoModels.Leave
{
    public class LeaveInfoDto : BaseModel
    {
        private string _mobile;
        public string mobile
        {
            get{return _mobile;}
            set {
                _mobile = value;
                RaisePropertyChanged("mobile");
            }
        }
        private string _name;
        public string name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("name");
            }
        }
        private string _remark;
        public string remark
        {
            get { return _remark; }
            set
            {
                _remark = value;
                RaisePropertyChanged("remark");
            }
        }
        private string _memo;

        public string memo
        {
            get { return _memo; }
            set
            {
                _memo = value;
                RaisePropertyChanged("memo");
            }
        }
        /// <summary>
        /// Until validate is assigned, the due date is today's date in compact yyyyMMdd form and no
        /// status label is set.
        /// </summary>
        private string _validate= DateTime.Now.ToString("yyyyMMdd");

        public string validate
        {
            get { return _validate; }
            set {
                // Blank input is stored unchanged; any other text is parsed with the current
                // culture and normalised to yyyy-MM-dd, so text that is not a date throws
                // FormatException.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    _validate = DateTime.Parse(value).ToString("yyyy-MM-dd");
                }
                else
                    _validate = value;
                // A date-only value parses to midnight, so from the start of the due day onward
                // Now is later and an opertype 1 bill shows the overdue label.
                if ((this.opertype == 1) && !string.IsNullOrWhiteSpace(value) && (DateTime.Now<=DateTime.Parse(value)))
                {
                    this.displayopertype = "进行中";
                    this.displayopertypecolor = "#ff009877";
                }
                else if ((this.opertype == 1) && !string.IsNullOrWhiteSpace(value) && (DateTime.Now > DateTime.Parse(value)))
                {
                    this.displayopertype = "逾期";
                    this.displayopertypecolor = "#ffff3333";
                }
                else  if (this.opertype == 2)
                {
                    this.displayopertype = "已完成";
                    this.displayopertypecolor = "#ff555555";
                }
                else if (this.opertype == 3)
                {
                    this.displayopertype = "已退回";
                    this.displayopertypecolor = "#ff009877";
                }
                
                RaisePropertyChanged("validate");
            }
        }
        private string _billno;
        public string billno
        {
            get { return _billno; }
            set
            {
                _billno = value;
                RaisePropertyChanged("billno");
            }
        }
        public List<LeaveProductDto> prolist { get; set; }
        private string _saleid;
        public string saleid
        {
            get { return _saleid; }
            set
            {
                _saleid = value;
                RaisePropertyChanged("saleid");
            }
        }
        private string _salename;
        public string salename
        {
            get { return _salename; }
            set
            {
                _salename = value;
                RaisePropertyChanged("salename");
            }
        }

        private int _opertype;
        public int opertype
        {
            get { return _opertype; }
            set
            {
                _opertype = value;
            }
        }

        /// <summary>
        /// These raise no change notification of their own, and only the validate setter assigns
        /// them.
        /// </summary>
        public string displayopertype { get; set; } 
        public string displayopertypecolor { get; set; }
    }
}
