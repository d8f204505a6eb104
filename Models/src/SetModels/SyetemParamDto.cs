/*
 * Holds the general system options as string codes that start empty and announce their names after
 * each store. Two setters reach across properties. TableAutoBillNo and MasterSelectTable switch
 * each other to "0", and ScreenlockTime resets RemainingTime to "0" when locking is off or blank.
 * In those setters the setter's own field is written first and the other property is then assigned
 * through its setter. As a result, the other property's notification goes out before the one for
 * the property being set.
 */
namespace Models.SetModels
{
    /// <summary>
    /// 系统参数设置Dto
    /// </summary>
    public class SyetemParamDto : NotificationObject
    {
        #region //大厅大类参数

        /// <summary>
        /// 零售启用自动生成单据编号，1-启用(1的时候，程序正式开桌后自动把流水单编号号码生成按预览单据编号)
        /// </summary>
        private string _TableAutoBillNo = "";
        /// <summary>
        /// Example: with MasterSelectTable at "1", setting TableAutoBillNo = "1" stores "1" and
        /// calls the MasterSelectTable setter with "0", which does not call back because its value
        /// is not "1". It then announces TableAutoBillNo, so whichever of the two was last set to
        /// "1" keeps it.
        /// </summary>
        public virtual string TableAutoBillNo
        {
            get { return this._TableAutoBillNo; }

            set
            {
                this._TableAutoBillNo = value;
                // Only an exact "1" triggers the switch, so " 1" or "true" leaves
                // MasterSelectTable as it is, and setting "0" here never turns MasterSelectTable
                // back on.
                if (value == "1" && this.MasterSelectTable == "1")
                {
                    // Assigned through the property rather than the field, so MasterSelectTable's
                    // own notification is raised and a subclass override sees the change.
                    this.MasterSelectTable = "0";
                }
                this.RaisePropertyChanged("TableAutoBillNo");
            }
        }


        /// <summary>
        /// 零售启用大小写，1-大写(默认),0-小写
        /// </summary>
        private string _SaleBillNoCase = "";
        /// <summary>
        /// Not virtual, unlike most properties here, so a subclass cannot override it;
        /// NotPopUpMemberPay and PrintDriverName are the other two.
        /// </summary>
        public string SaleBillNoCase
        {
            get { return this._SaleBillNoCase; }

            set
            {
                this._SaleBillNoCase = value;
                this.RaisePropertyChanged("SaleBillNoCase");
            }
        }


        /// <summary>
        /// 启用大厅主数据缓存，0-启用(默认),1-不启用
        /// </summary>
        private string _MasterSelectTable = "";
        /// <summary>
        /// When JSON holds both this and TableAutoBillNo as "1", Newtonsoft.Json assigns them in
        /// key order, so the later key stays "1" and the earlier one ends as "0".
        /// </summary>
        public virtual string MasterSelectTable
        {
            get { return this._MasterSelectTable; }

            set
            {
                this._MasterSelectTable = value;
                // There is no endless back-and-forth: the nested TableAutoBillNo setter receives
                // "0", so its own check fails and it leaves this property alone.
                if (value == "1" && this.TableAutoBillNo == "1")
                {
                    this.TableAutoBillNo = "0";
                }
                this.RaisePropertyChanged("MasterSelectTable");
            }
        }
        #endregion

        #region //大厅界面参数

        /// <summary>
        /// 餐厅打印样式，0-不合并大金额，100-合并大于100合并，按设置进行合并，000-全不合并
        /// </summary>
        private string _SaleTotalTypePrint = "";
        /// <summary>
        /// "0" and "000" are different strings and the setter does not normalize them, so a stored
        /// "000" does not equal "0" in any text comparison.
        /// </summary>
        public virtual string SaleTotalTypePrint
        {
            get { return this._SaleTotalTypePrint; }

            set
            {
                this._SaleTotalTypePrint = value;
                this.RaisePropertyChanged("SaleTotalTypePrint");
            }
        }
        #endregion

        #region //桌台参数

        /// <summary>
        /// 新 语音类型,sapi-微软语音引擎,zztts-思必驰SDK
        /// </summary>
        private string _NewVoiceType = "";
        /// <summary>
        /// Engine names are stored exactly as given, so "SAPI" is a different value from the
        /// lower-case "sapi".
        /// </summary>
        public virtual string NewVoiceType
        {
            get { return this._NewVoiceType; }

            set
            {
                this._NewVoiceType = value;
                this.RaisePropertyChanged("NewVoiceType");
            }
        }

        /// <summary>
        /// 启用快捷键，0-不启用，1-启用快捷键，2-启用密度提示快捷键
        /// </summary>
        private string _ShowQuickKey = "";
        public virtual string ShowQuickKey
        {
            get { return this._ShowQuickKey; }

            set
            {
                this._ShowQuickKey = value;
                this.RaisePropertyChanged("ShowQuickKey");
            }
        }

        /// <summary>
        /// 快捷键控制，0-关闭(默认)
        /// </summary>
        private string _KeyAllShow = "";
        public virtual string KeyAllShow
        {
            get { return this._KeyAllShow; }

            set
            {
                this._KeyAllShow = value;
                this.RaisePropertyChanged("KeyAllShow");
            }
        }

        /// <summary>
        /// 开启桌台号筛选，1-开启字母筛选，2-开启数字筛选，3-开启范围筛选，4-开启范围+字母筛选，5-下拉筛选
        /// </summary>
        private string _FilterTableType = "";
        /// <summary>
        /// Code "4" relies on FilterTableStart and FilterTableEnd, but this setter checks neither
        /// that they are filled nor that the start is below the end.
        /// </summary>
        public virtual string FilterTableType
        {
            get { return this._FilterTableType; }

            set
            {
                this._FilterTableType = value;
                this.RaisePropertyChanged("FilterTableType");
            }
        }

        /// <summary>
        /// 开启桌台号筛选起始值，4-开启范围+字母筛选，需要配置
        /// </summary>
        private string _FilterTableStart = "";
        public virtual string FilterTableStart
        {
            get { return this._FilterTableStart; }

            set
            {
                this._FilterTableStart = value;
                this.RaisePropertyChanged("FilterTableStart");
            }
        }

        /// <summary>
        /// 开启桌台号筛选终止值，4-开启范围+字母筛选，需要配置
        /// </summary>
        private string _FilterTableEnd = "";
        public virtual string FilterTableEnd
        {
            get { return this._FilterTableEnd; }

            set
            {
                this._FilterTableEnd = value;
                this.RaisePropertyChanged("FilterTableEnd");
            }
        }

        /// <summary>
        /// 零售不弹出会员支付，1-不弹出
        /// </summary>
        private string _NotPopUpMemberPay = "";
        /// <summary>
        /// Only "1" is documented; an untouched object holds "", so a test for "1" does not match
        /// it.
        /// </summary>
        public string NotPopUpMemberPay
        {
            get { return this._NotPopUpMemberPay; }

            set
            {
                this._NotPopUpMemberPay = value;
                this.RaisePropertyChanged("NotPopUpMemberPay");
            }
        }

        /// <summary>
        /// 自助点餐模式,0-打开店内二维码，1-打开外卖模式，2-打开预约点单模式
        /// </summary>
        private string _StartBoLiMealOrder = "";
        public virtual string StartBoLiMealOrder
        {
            get { return this._StartBoLiMealOrder; }

            set
            {
                this._StartBoLiMealOrder = value;
                this.RaisePropertyChanged("StartBoLiMealOrder");
            }
        }

        /// <summary>
        /// 开启大厅背景图，0不显示(默认)，1显示
        /// </summary>
        private string _ShowMainBGImg = "";
        public virtual string ShowMainBGImg
        {
            get { return this._ShowMainBGImg; }

            set
            {
                this._ShowMainBGImg = value;
                this.RaisePropertyChanged("ShowMainBGImg");
            }
        }

        /// <summary>
        /// 本地打印驱动名称
        /// </summary>
        private string _PrintDriverName = "";
        /// <summary>
        /// Free text rather than a code, so the setter stores names with spaces or any casing
        /// unchanged.
        /// </summary>
        public string PrintDriverName
        {
            get { return this._PrintDriverName; }

            set
            {
                this._PrintDriverName = value;
                this.RaisePropertyChanged("PrintDriverName");
            }
        }

        /// <summary>
        /// 点菜后直接弹出退菜界面，用于烟草场景省级点击点赞菜品再退菜操作，开启1启用
        /// </summary>
        private string _SaleOrderPrintReturnPro = "";
        public virtual string SaleOrderPrintReturnPro
        {
            get { return this._SaleOrderPrintReturnPro; }

            set
            {
                this._SaleOrderPrintReturnPro = value;
                this.RaisePropertyChanged("SaleOrderPrintReturnPro");
            }
        }

        /// <summary>
        /// 启用自动锁屏，1-启用
        /// </summary>
        private string _ScreenlockTime = "";
        /// <summary>
        /// Example: setting "0", "", "   " or null stores the value and first sets RemainingTime to
        /// "0", raising that notification. "00" and " 0" do not match, and non-zero values such as
        /// "30" leave RemainingTime unchanged.
        /// </summary>
        public virtual string ScreenlockTime
        {
            get { return this._ScreenlockTime; }

            set
            {
                this._ScreenlockTime = value;
                // string.IsNullOrWhiteSpace covers null, empty and spaces-only text, so clearing
                // the lock setting also clears the countdown.
                if(value =="0" || string.IsNullOrWhiteSpace(value))
                {
                    // Only RemainingTime is reset; ScreenlockTimeType and RemainingTimeType keep
                    // their units.
                    this.RemainingTime = "0";
                }
                this.RaisePropertyChanged("ScreenlockTime");
            }
        }

        /// <summary>
        /// 自动锁屏时间类型，mm-分钟，ss-秒(默认)
        /// </summary>
        private string _ScreenlockTimeType = "";
        /// <summary>
        /// A number in ScreenlockTime means different durations under "mm" and "ss", for example
        /// "30" as half an hour or half a minute, yet the two are set separately and neither setter
        /// adjusts the other.
        /// </summary>
        public virtual string ScreenlockTimeType
        {
            get { return this._ScreenlockTimeType; }

            set
            {
                this._ScreenlockTimeType = value;
                this.RaisePropertyChanged("ScreenlockTimeType");
            }
        }

        /// <summary>
        /// 自动锁屏餐前倒计时
        /// </summary>
        private string _RemainingTime = "";
        /// <summary>
        /// The ScreenlockTime setter also writes this value; assigning here does not touch
        /// ScreenlockTime, so the reset runs in one direction only.
        /// </summary>
        public virtual string RemainingTime
        {
            get { return this._RemainingTime; }

            set
            {
                this._RemainingTime = value;
                this.RaisePropertyChanged("RemainingTime");
            }
        }

        /// <summary>
        /// 餐前倒计时类型，mm-分钟，ss-秒(默认)
        /// </summary>
        private string _RemainingTimeType = "";
        public virtual string RemainingTimeType
        {
            get { return this._RemainingTimeType; }

            set
            {
                this._RemainingTimeType = value;
                this.RaisePropertyChanged("RemainingTimeType");
            }
        }

        /// <summary>
        /// 启用自适应分辨率，0-关闭(默认),1-开启
        /// </summary>
        private string _AdaptiveResolution = "";
        public virtual string AdaptiveResolution
        {
            get { return this._AdaptiveResolution; }

            set
            {
                this._AdaptiveResolution = value;
                this.RaisePropertyChanged("AdaptiveResolution");
            }
        }

        /// <summary>
        /// 启用按机子打印账单，1-启用
        /// </summary>
        private string _PrnBillByMachNo = "";
        public virtual string PrnBillByMachNo
        {
            get { return this._PrnBillByMachNo; }

            set
            {
                this._PrnBillByMachNo = value;
                this.RaisePropertyChanged("PrnBillByMachNo");
            }
        }

        /// <summary>
        /// 开启是否打印套餐明细，参考点菜参数设置
        /// </summary>
        private string _PrintCombDetailFlag = "";
        /// <summary>
        /// Assigning here changes nothing in OrderDishesParamDto; the two classes share no state.
        /// </summary>
        public virtual string PrintCombDetailFlag
        {
            get { return this._PrintCombDetailFlag; }

            set
            {
                this._PrintCombDetailFlag = value;
                this.RaisePropertyChanged("PrintCombDetailFlag");
            }
        }

        /// <summary>
        /// 启用后台打印与服务器自动连接打印功能，0-不启用(默认)，1-启用
        /// </summary>
        private string _NetworkReconnection = "";
        public virtual string NetworkReconnection
        {
            get { return this._NetworkReconnection; }

            set
            {
                this._NetworkReconnection = value;
                this.RaisePropertyChanged("NetworkReconnection");
            }
        }

        /// <summary>
        /// 启用自动同步服务器时间(1启用，0不启用)
        /// </summary>
        private string _AutoSyncServerTime = "";
        public virtual string AutoSyncServerTime
        {
            get { return this._AutoSyncServerTime; }

            set
            {
                this._AutoSyncServerTime = value;
                this.RaisePropertyChanged("AutoSyncServerTime");
            }
        }

        /// <summary>
        /// 打印版浏览器主页更新频率，0-1h(默认),1-5min,2-15min,3-20min,4-30min
        /// </summary>
        private string _PrintCtrlIntervel = "";
        /// <summary>
        /// The code is an index, not a count of minutes: "3" selects 20 minutes per the documented
        /// mapping, and "" matches no entry.
        /// </summary>
        public virtual string PrintCtrlIntervel
        {
            get { return this._PrintCtrlIntervel; }

            set
            {
                this._PrintCtrlIntervel = value;
                this.RaisePropertyChanged("PrintCtrlIntervel");
            }
        }

        /// <summary>
        /// 启动扫码点单功能，0关闭(默认)，1启用扫码点单功能
        /// </summary>
        private string _ScanSaveTableFlag = "";
        public virtual string ScanSaveTableFlag
        {
            get { return this._ScanSaveTableFlag; }

            set
            {
                this._ScanSaveTableFlag = value;
                this.RaisePropertyChanged("ScanSaveTableFlag");
            }
        }

        /// <summary>
        /// 是否启用单品打印
        /// </summary>
        private string _AllPrintByOrder = "";
        /// <summary>
        /// No codes are listed; like the other flags it accepts any string and starts as "".
        /// </summary>
        public virtual string AllPrintByOrder
        {
            get { return this._AllPrintByOrder; }
            set
            {
                this._AllPrintByOrder = value;
                this.RaisePropertyChanged("AllPrintByOrder");
            }
        }

        /// <summary>
        /// 点菜是否消耗余量
        /// </summary>
        private string _LeaveProStockFlag = "";
        /// <summary>
        /// LeaveProStockFlag and StockParamDto.OverStockPerSale are independent: neither class's
        /// setters read or change the other.
        /// </summary>
        public virtual string LeaveProStockFlag
        {
            get { return this._LeaveProStockFlag; }
            set
            {
                this._LeaveProStockFlag = value;
                this.RaisePropertyChanged("LeaveProStockFlag");
            }
        }
        #endregion
    }
}
