/*
 * Carries one leave request: applicant, salesperson, bill number, item list and a validity time.
 * The validate setter normalizes the time text and derives a status label and colour from opertype
 * and the current clock. Most setters notify through RaisePropertyChanged from BaseModel. prolist,
 * opertype, displayopertype and displayopertypecolor change silently. Because the status is worked
 * out only inside validate, opertype must be set first, and validate must be set again to refresh
 * the status.
 */
using System;
using System.Collections.Generic;

namespace Models.DtoModels.Leave
{
    /// <summary>
    /// 请假信息
    /// </summary>
    public class LeaveInfoDto : BaseModel
    {
        private String _mobile;
        private String _name;
        private String _remark;
        private String _billno;
        private List<LeaveProductDto> _prolist;
        private String _saleid;
        private String _salename;
        private int _opertype;
        private String _displayopertype;
        private String _displayopertypecolor;

        /// <summary>
        /// 手机
        /// </summary>
        public String mobile
        {
            get
            {
                return _mobile;
            }
            set
            {
                _mobile = value;
                this.RaisePropertyChanged("mobile");
            }
        }
        /// <summary>
        /// 申请人
        /// </summary>
        public String name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                this.RaisePropertyChanged("name");
            }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public String remark
        {
            get
            {
                return _remark;
            }
            set
            {
                _remark = value;
                this.RaisePropertyChanged("remark");
            }
        }

        /// <summary>
        /// The initial value never goes through the setter, so displayopertype and
        /// displayopertypecolor stay null until validate is assigned.
        /// </summary>
        private String _validate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        /// <summary>
        /// 有效期
        /// </summary>
        public String validate
        {
            get
            {
                return _validate;
            }
            set
            {
                // Non-blank text is parsed and rewritten in the fixed yyyy-MM-dd HH:mm:ss form.
                // Text that DateTime.Parse cannot read throws before _validate is touched. Null or
                // blank input is stored as given.
                if (!String.IsNullOrWhiteSpace(value))
                {
                    _validate = DateTime.Parse(value).ToString("yyyy-MM-dd HH:mm:ss");
                }
                else
                {

                    _validate = value;
                }
                // For opertype 1, the status comes from comparing the current time with the parsed
                // value. If the value is still in the future or equal to now, the label means in
                // progress and the colour is green. Once the value has passed, the label means
                // finished and the colour is gray.
                if (this.opertype == 1 && !String.IsNullOrWhiteSpace(value) && DateTime.Now <= DateTime.Parse(value))
                {
                    this.displayopertype = "请假ing";
                    this.displayopertypecolor = "#FF53E15E";

                }
                else if (this.opertype == 1 && !String.IsNullOrWhiteSpace(value) && DateTime.Now > DateTime.Parse(value))
                {
                    this.displayopertype = "请假完成";
                    this.displayopertypecolor = "gray";

                }
                else if (this.opertype == 2)
                {
                    this.displayopertype = "续假ing";
                    this.displayopertypecolor = "#FFFF9800";
                }
                else if (this.opertype == 3)
                {
                    this.displayopertype = "销假";
                    this.displayopertypecolor = "#FF03A9F4";
                }
                // Only validate is announced, even when the label and colour have changed above.
                this.RaisePropertyChanged("validate");

            }
        }
        /// <summary>
        /// 销假单号
        /// </summary>
        public String billno
        {
            get
            {
                return _billno;
            }
            set
            {
                _billno = value;
                this.RaisePropertyChanged("billno");
            }
        }
        /// <summary>
        /// 物料明细
        /// </summary>
        public List<LeaveProductDto> prolist
        {
            // The list is handed over by reference and raises no change notification.
            get
            {
                return _prolist;
            }
            set
            {
                _prolist = value;
            }
        }
        /// <summary>
        /// 销售员ID
        /// </summary>
        public String saleid
        {
            get
            {
                return _saleid;
            }
            set
            {
                _saleid = value;
                this.RaisePropertyChanged("saleid");
            }
        }
        /// <summary>
        /// 销售员名称
        /// </summary>   
        public String salename
        {
            get
            {
                return _salename;
            }
            set
            {
                _salename = value;
                this.RaisePropertyChanged("salename");
            }
        }
        /// <summary>
        /// 1请假2续假3销假
        /// </summary>
        public int opertype
        {
            get
            {
                return _opertype;
            }
            // Storing the code does not recompute the display label or colour.
            set
            {
                _opertype = value;
            }
        }

        /// <summary>
        /// 请假状态显示文本
        /// </summary>
        public String displayopertype
        {
            get
            {
                return _displayopertype;
            }
            set
            {
                _displayopertype = value;
            }
        }
        /// <summary>
        /// 请假状态显示颜色
        /// </summary>
        public String displayopertypecolor
        {
            get
            {
                return _displayopertypecolor;
            }
            set
            {
                _displayopertypecolor = value;
            }
        }


    }
}
