/*
 * Holds one line of a member card transaction report and exposes display text for binding, so it
 * derives from NotificationObject and is marked Serializable. Most properties store their values
 * without notifying. The setters of opertype, decmoney and addmoney call RaisePropertyChanged for
 * the computed properties that read them. opertypeText turns the one-letter operation code into a
 * label, opermoney subtracts decmoney from addmoney, and opermoneyText formats that difference as
 * a signed currency string. Changing either amount therefore refreshes both computed values.
 */
using System;
using Newtonsoft.Json;

namespace Models.ReportModels
{
    [Serializable]
    public class VipSalePayDetailReportModel : NotificationObject
    {
        //门店名称
        private string _storename;
        public string storename
        {
            get
            {
                return this._storename;
            }
            set
            {
                this._storename = value;
            }
        }
        //会员卡号
        private string _vipno;
        public string vipno
        {
            get
            {
                return this._vipno;
            }
            set
            {
                this._vipno = value;
            }
        }
        //会员姓名
        private string _vipname;
        public string vipname
        {
            get
            {
                return this._vipname;
            }
            set
            {
                this._vipname = value;
            }
        }
        //手机号码
        private string _mobile;
        public string mobile
        {
            get
            {
                return this._mobile;
            }
            set
            {
                this._mobile = value;
            }
        }
        //会员卡类型
        private string _typename;
        public string typename
        {
            get
            {
                return this._typename;
            }
            set
            {
                this._typename = value;
            }
        }
        //操作类型
        private string _opertype;
        public string opertype
        {
            get
            {
                return this._opertype;
            }
            set
            {
                this._opertype = value;
                // The notice is raised after the field is stored, so a listener that re-reads
                // opertypeText sees the new code.
                this.RaisePropertyChanged("opertypeText");
                this.RaisePropertyChanged("opermoneyText");
            }
        }
        //操作类型
        public virtual string opertypeText
        {
            get 
            {
                // A null or unknown code falls to default and shows an empty label instead of
                // throwing. The match is exact and case sensitive, so a lower-case "o" also gives
                // an empty string.
                switch (this._opertype)
                {
                    case "O":
                        return "开卡";
                    case "R":
                        return "充值";
                    case "P":
                        return "消费";
                    case "V":
                        return "退货";
                    case "A":
                        return "调整";
                    default:
                        return "";
                }
            }
        }
        //支付方式
        private string _payname;
        public string payname
        {
            get
            {
                return this._payname;
            }
            set
            {
                this._payname = value;
            }
        }
        //开卡金额
        private decimal _decmoney;
        public decimal decmoney
        {
            get
            {
                return this._decmoney;
            }
            set
            {
                this._decmoney = value;
                // The notices go out after the store, because opermoney and opermoneyText read the
                // field at the moment a listener asks for them.
                this.RaisePropertyChanged("opermoneyText");
                this.RaisePropertyChanged("opermoney");
                this.RaisePropertyChanged("decmoneyText");
            }
        }
        //充值金额
        private decimal _addmoney;
        public decimal addmoney
        {
            get
            {
                return this._addmoney;
            }
            set
            {
                this._addmoney = value;
                this.RaisePropertyChanged("opermoneyText");
                this.RaisePropertyChanged("opermoney");
                this.RaisePropertyChanged("addmoneyText");
            }
        }
        //操作金额
        public decimal opermoney
        {
            // This is recomputed on each read rather than stored, so it has no field and cannot go
            // stale. addmoney 100 and decmoney 30 give 70, while addmoney 0 and decmoney 30 give
            // -30.
            get { return this.addmoney - this.decmoney; }
        }
        //操作明细
        public string opermoneyText
        {
            get
            {
                string prefix = "";
                // The sign is taken off and put before the currency symbol, so -30 becomes
                // "-￥30.00" rather than "￥-30.00". Zero takes no sign and prints "￥0.00".
                if (this.opermoney < 0)
                {
                    prefix = "-";
                }
                // The "f2" format rounds to two decimals and uses the current culture's decimal
                // separator, so 12.345 shows as 12.35 where the culture uses a dot.
                return prefix + "￥" + Math.Abs(this.opermoney).ToString("f2");
            }
        }
        //金额
        private decimal _returnmoney;
        /// <summary>
        /// returnmoney, givemoney and endmoney are stored as given and raise no change notice.
        /// opermoney does not include them.
        /// </summary>
        public decimal returnmoney
        {
            get
            {
                return this._returnmoney;
            }
            set
            {
                this._returnmoney = value;
            }
        }
        //赠送金额
        private decimal _givemoney;
        public decimal givemoney
        {
            get
            {
                return this._givemoney;
            }
            set
            {
                this._givemoney = value;
            }
        }
        //余额
        private decimal _endmoney;
        public decimal endmoney
        {
            get
            {
                return this._endmoney;
            }
            set
            {
                this._endmoney = value;
            }
        }
        //操作人
        private string _salename;
        public string salename
        {
            get
            {
                return this._salename;
            }
            set
            {
                this._salename = value;
            }
        }
        //终端机号
        private string _clienttype;
        public string clienttype
        {
            get
            {
                return this._clienttype;
            }
            set
            {
                this._clienttype = value;
            }
        }
        //单据号
        private string _billno;
        public string billno
        {
            get
            {
                return this._billno;
            }
            set
            {
                this._billno = value;
            }
        }
        //创建时间
        private string _createtime;
        /// <summary>
        /// This is kept as text rather than DateTime, so it is neither parsed nor validated and
        /// sorts as a string.
        /// </summary>
        public string createtime
        {
            get
            {
                return this._createtime;
            }
            set
            {
                this._createtime = value;
            }
        }
        //备注
        private string _memo;
        public string memo
        {
            get
            {
                return this._memo;
            }
            set
            {
                this._memo = value;
            }
        }
    }
}
