/*
 * Holds one member's card record: stored values kept as plain properties, plus text and figures
 * derived from them on each read. Setters of selected fields call the inherited
 * RaisePropertyChanged with their own name and with the names of properties computed from them, so
 * bound screens refresh both. Status text, expiry text, a rate-weighted balance and give/capital
 * percentages are recomputed from the current fields rather than stored. Linked-card subsidy
 * figures come from the attached ccsinfo object and fall back to 0 while none is set.
 */
using System;

namespace Models.DtoModels
{
    [Serializable]
    public class t_vip_infoDto : BaseModel
    {
        /// <summary>
        /// New records start with this sex value until one is assigned; unlike vipno or password,
        /// its setter raises no change notification.
        /// </summary>
        private string _sex = "女";
        private int _UsegivemoneyFlag = 1;//开卡是否使用充值赠送金额1使用0不使用
        private string _vipno;
        private string _password;
        private DateTime? _validdate;
        private int _overflag;
        private decimal _overmoney;
        private int _cardstatus;
        private int _birthdaytype;

        public int spid { get; set; }
        public int sid { get; set; }
        public string typeid { get; set; }
        public string vipid { get; set; }
        public string vipno
        {
            get => _vipno; set
            {
                _vipno = value;
                RaisePropertyChanged("vipno");
            }
        }
        public string vipname { get; set; }
        public string mobile { get; set; }
        public string address { get; set; }
        /// <summary>
        /// 会员密码
        /// </summary>
        public string password
        {
            get => _password; set
            {
                _password = value;
                RaisePropertyChanged("password");
            }
        }
        //会员生日（日期）
        public DateTime? birthday { get; set; }
        public DateTime? birthdaylan { get; set; }
        public string sex { get => _sex; set => _sex = value; }
        public string idcardno { get; set; }
        public string rfcardid { get; set; }
        public string jscardid { get; set; }
        public string wxopenid { get; set; }
        public int validflag { get; set; }

        /// <summary>
        /// 会员有效期
        /// </summary>
        public DateTime? validdate
        {
            // The setter also names validdateText, because that text is computed from this date on
            // every read and would otherwise stay stale on screen.
            get => _validdate; set
            {
                _validdate = value;
                RaisePropertyChanged("validdate");
                RaisePropertyChanged("validdateText");
            }
        }
        /// <summary>
        /// When validflag is 0 the card never expires and the no-limit text is shown whatever the
        /// date holds. Otherwise the date is formatted as year, month and day, and a null validdate
        /// gives null.
        /// </summary>
        public virtual string validdateText
        {
            get
            {
                if (validflag == 0) return "无限期";
                else
                {
                    return validdate?.ToString("yyyy年MM月dd日");
                }
            }
        }
        public int overflag
        {
            get => _overflag; set
            {
                _overflag = value;
                RaisePropertyChanged("overflag");
            }
        }
        /// <summary>
        /// 欠款金额
        /// </summary>
        public decimal overmoney
        {
            get => _overmoney; set
            {
                _overmoney = value;
                RaisePropertyChanged("overmoney");
            }
        }
        public decimal nowpoint { get; set; }
        public decimal nowmoney { get; set; }
        public decimal capitalmoney { get; set; }
        public decimal givemoney { get; set; }
        public decimal salecapitalmoney { get; set; }
        public decimal salegivemoney { get; set; }
        public decimal alladdmoney { get; set; }
        public decimal allsalemoney { get; set; }
        public decimal pocketmoney { get; set; }
        public DateTime? usedate { get; set; }
        public DateTime? refunddate { get; set; }
        public DateTime? lastsaledate { get; set; }
        public int cardstatus
        {
            get => _cardstatus; set
            {
                _cardstatus = value;
                RaisePropertyChanged("cardstatus");
                // cardstatusText is derived from cardstatus, so it is announced together with it.
                RaisePropertyChanged("cardstatusText");
            }
        }
        public virtual string cardstatusText
        {
            get
            {
                // Status 1 splits on expiry: a true isValidFlag gives the expired text, otherwise
                // the valid text. Values outside 0 to 3 give an empty string.
                switch (cardstatus)
                {
                    case 0: return "正常";
                    case 1:
                        if (isValidFlag)
                            return "过期";
                        return "有效";
                    case 2: return "冻结";
                    case 3: return "退卡";
                    default:
                        return "";
                }
            }
        }
        /// <summary>
        /// 当前设置是否过期
        /// </summary>
        public virtual bool isValidFlag
        {
            get
            {
                // True only when expiry is enabled and the date lies before today, comparing dates
                // without their time part. A card expiring today still counts as current, and a
                // null validdate makes the lifted comparison false.
                if (validflag == 1 && validdate?.Date < DateTime.Now.Date)
                {
                    return true;
                }
                return false;
            }
        }
        public int cardstissuesidatus { get; set; }
        public string memo { get; set; }
        public string imageurl { get; set; }
        public int usecardflag { get; set; }
        //会员生日是否提醒过（0未提醒1已提醒）
        public int birthdayednum { get; set; }
        public string thirdvipid { get; set; }
        public string helpcode { get; set; }

        //会员类型
        public int regtype { get; set; }
        public string nickname { get; set; }
        public string faceid { get; set; }

        public decimal arrearages { get; set; }
        public string typename { get; set; }
        public int favcount { get; set; }

        public int salelimittype { get; set; }//1折扣2值金额3值赠送金额
        public decimal salelimitamt { get; set; }//额度或者折扣
        public decimal capitalrate { get; set; }
        /// <summary>
        /// nowmoneynew below treats capitalrate and giverate as percentages. Each balance part is
        /// scaled by its rate when that rate is above 0 and counted in full otherwise, then the sum
        /// is rounded to 2 places. Example: capitalmoney 100 at capitalrate 80 gives 80, and
        /// givemoney 50 with giverate 0 stays 50, for 130.00.
        /// </summary>
        public decimal giverate { get; set; }
        //余额(按比例化后余额)
        public decimal nowmoneynew { get { return Math.Round((capitalrate > 0 ? capitalmoney * capitalrate / 100 : capitalmoney) + (giverate > 0 ? givemoney * giverate / 100 : givemoney), 2); } }


        public int birthdaytype
        {
            get => _birthdaytype; set
            {
                _birthdaytype = value;
                RaisePropertyChanged("birthdaytype");
            }
        }
        public oneCardCCSInfo ccsinfo
        {
            get => _onecardcCSInfo; set
            {
                _onecardcCSInfo = value;
                RaisePropertyChanged("ccsinfo");
                // Both subsidy figures are computed from ccsinfo, so they are announced whenever
                // it is replaced.
                RaisePropertyChanged("onecardqty");
                RaisePropertyChanged("onecardamt");
            }
        }
        private decimal _onecardqty;
        public decimal onecardqty
        {
            get
            {
                // The remaining subsidy count is subsidyqty minus xfcs; for example, 10 minus 3
                // gives 7.
                if (_onecardcCSInfo != null)
                    return _onecardcCSInfo.subsidyqty - _onecardcCSInfo.xfcs;
                return 0;
            }
            set { _onecardqty = value; RaisePropertyChanged("onecardqty"); }
        }
        private decimal _onecardamt;
        /// <summary>
        /// 补贴余额，查询get
        /// </summary>
        public decimal onecardamt
        {
            get
            {
                // Read straight from ccsinfo, or 0 when none is attached.
                if (_onecardcCSInfo != null)
                {
                    return _onecardcCSInfo.subsidyamt;
                }
                return 0;
            }
            set { _onecardamt = value; RaisePropertyChanged("onecardamt"); }
        }
        public string VipPassword { get; set; }//读卡器读到的原始密码（6位=[sid]+0+[VipPassword]）此属性只用于客户端传参，非持久数据
        public int issuesid { get; set; }
        private oneCardCCSInfo _onecardcCSInfo;

        public int usegivemoneyflag { get => _UsegivemoneyFlag; set => _UsegivemoneyFlag = value; }
        public int salerateflag { get; set; }
        public virtual int equalgiverate
        {
            get
            {
                // Gives the share of nowmoney that is give money, as a whole percent. The ratio is
                // rounded to 2 places before scaling, so givemoney 30 and nowmoney 90 give 0.33
                // and then 33.
                if (nowmoney == 0) return 0;//防止除数为0
                return (int)(Math.Round(givemoney / nowmoney, 2) * 100);
            }
        }
        public virtual int equalcapitalrate
        {
            // This is the complement of equalgiverate, so the two always sum to 100; with nowmoney
            // 0 it is 100.
            get => 100 - equalgiverate;
        }
    }
}
