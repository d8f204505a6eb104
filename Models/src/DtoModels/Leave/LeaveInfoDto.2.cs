/*
 * A visit record bound to the screen, and every editable field announces its changes. Setting
 * validate rewrites the time as "yyyy-MM-dd HH:mm:ss" and works out a status label and colour from
 * opertype. With opertype 1 the status depends on whether that time has passed. opertype must
 * therefore be set before validate, and a later change to opertype has no effect until validate is
 * set again. The status label and colour raise no change notice of their own; they reach the
 * screen through the "validate" notice.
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
            get { return _mobile; }
            set
            {
                _mobile = value;
                this.RaisePropertyChanged("mobile");
            }
        }
        private string _name;
        public string name
        {
            get { return _name; }
            set
            {
                _name = value;
                this.RaisePropertyChanged("name");
            }
        }
        private string _remark;
        public string remark
        {
            get { return _remark; }
            set
            {
                _remark = value;
                this.RaisePropertyChanged("remark");
            }
        }
        /// <summary>
        /// Starts as the current time, so a new record is due now until a time is given.
        /// </summary>
        private string _validate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        public string validate
        {
            get { return _validate; }
            set
            {
                // Empty or whitespace input is stored unchanged; anything else must be a time that
                // DateTime.Parse accepts.
                if (!string.IsNullOrWhiteSpace(value))
                    _validate = DateTime.Parse(value).ToString("yyyy-MM-dd HH:mm:ss");
                else
                    _validate = value;

                // With opertype 1, a time of tomorrow gives the not-signed-in label in grey, and a
                // time of yesterday gives the overdue label in pink. Type 2 gives signed in and
                // type 3 gives left. Any other type keeps the earlier label and colour.
                if (opertype == 1 && !string.IsNullOrWhiteSpace(value) && DateTime.Now <= DateTime.Parse(value))
                {
                    displayopertype = "未签到";
                    displayopertypecolor = "#979797";
                }
                else if (opertype == 1 && !string.IsNullOrWhiteSpace(value) && DateTime.Now > DateTime.Parse(value))
                {
                    displayopertype = "已超时";

                    displayopertypecolor = "#F376A0";
                }
                else if (opertype == 2)
                {
                    displayopertype = "已签到";

                    displayopertypecolor = "#9EDDFB";
                }
                else if (opertype == 3)
                {
                    displayopertype = "已离司";

                    displayopertypecolor = "#CDCD9A";
                }
                this.RaisePropertyChanged("validate");

            }
        }


        private string _billno;
        public string billno
        {
            get { return _billno; }
            set
            {
                _billno = value;
                this.RaisePropertyChanged("billno");
            }
        }
        /// <summary>
        /// Product lines for this visit; replacing the list raises no change notice.
        /// </summary>
        public List<Models.DtoModels.Leave.LeaveProductDto> prolist { get; set; }

        private string _saleid;
        public string saleid
        {
            get { return _saleid; }
            set
            {
                _saleid = value;
                this.RaisePropertyChanged("saleid");
            }
        }
        private string _salename;
        public string salename
        {
            get { return _salename; }
            set
            {
                _salename = value;
                this.RaisePropertyChanged("salename");
            }
        }

        public int opertype { get; set; }
        public string displayopertype
        {
            get; set;
        }
        public string displayopertypecolor
        {
            get; set;
        }

    }
}
