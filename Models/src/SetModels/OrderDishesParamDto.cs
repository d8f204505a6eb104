/*
 * Holds the ordering-screen options as string codes, each backed by a private field that starts as
 * an empty string. Every setter writes its field and then calls RaisePropertyChanged with the
 * property's name. There is no equality check, so assigning the same value twice announces it
 * twice. Newtonsoft.Json skips the properties marked JsonIgnore both when writing and when
 * reading, so only the unmarked ones survive a JSON round trip. No setter touches another
 * property, so they can be assigned in any order.
 */
namespace Models.SetModels
{
    /// <summary>
    /// 点菜参数设置Dto
    /// </summary>
    public class OrderDishesParamDto : NotificationObject
    {
        #region //点菜明细表

        /// <summary>
        /// 启用加料, false-不启用(默认),true-启用
        /// </summary>
        private string _AutoAddQty = "";
        /// <summary>
        /// Serialized under its own name; when Newtonsoft.Json reads a stored object it assigns
        /// through this setter, so the notification also fires during deserialization.
        /// </summary>
        public virtual string AutoAddQty
        {
            get { return this._AutoAddQty; }

            set
            {
                // The field is written before the notification so that a listener reading
                // AutoAddQty from its handler already sees the new value; every setter below keeps
                // the same order.
                this._AutoAddQty = value;
                // The name is a string literal and must match the property name exactly; after a
                // rename that leaves it unchanged, listeners that look up the changed property by
                // name would miss the change.
                this.RaisePropertyChanged("AutoAddQty");
            }
        }

        /// <summary>
        /// 菜品鼠标悬浮时显示数量，0-关闭(默认),1-开启
        /// </summary>
        private string _ProCardShowTime = "";
        /// <summary>
        /// Any string is accepted, null included, so after ProCardShowTime = null the getter
        /// returns null instead of the initial empty string.
        /// </summary>
        public virtual string ProCardShowTime
        {
            get { return this._ProCardShowTime; }

            set
            {
                this._ProCardShowTime = value;
                this.RaisePropertyChanged("ProCardShowTime");
            }
        }

        /// <summary>
        /// 启用菜品模糊查询(1启用，0不启用)
        /// </summary>
        private string _SelectLike = "";
        public virtual string SelectLike
        {
            get { return this._SelectLike; }

            set
            {
                this._SelectLike = value;
                this.RaisePropertyChanged("SelectLike");
            }
        }

        /// <summary>
        /// 直通点菜打印，0-仅2点菜打印机打印(默认),1-判断菜品分单方式，2-打印菜品分单方式
        /// </summary>
        private string _ZtPrintDetailFlag = "";
        /// <summary>
        /// Three codes, "0", "1" and "2", are documented, but the setter does no range check: "3"
        /// or "abc" is stored and announced just the same.
        /// </summary>
        public virtual string ZtPrintDetailFlag
        {
            get { return this._ZtPrintDetailFlag; }

            set
            {
                this._ZtPrintDetailFlag = value;
                this.RaisePropertyChanged("ZtPrintDetailFlag");
            }
        }

        /// <summary>
        /// 启用菜品销量ABC分类(0不启用，1启用)
        /// </summary>
        private string _HotSalePro = "";
        public virtual string HotSalePro
        {
            get { return this._HotSalePro; }

            set
            {
                this._HotSalePro = value;
                this.RaisePropertyChanged("HotSalePro");
            }
        }

        /// <summary>
        /// 启用加做法金额，0-关闭(默认),1-开启
        /// </summary>
        private string _SelectProPractice = "";
        public virtual string SelectProPractice
        {
            get { return this._SelectProPractice; }

            set
            {
                this._SelectProPractice = value;
                this.RaisePropertyChanged("SelectProPractice");
            }
        }

        /// <summary>
        /// 退菜原因，0-显示退菜原因(默认),1-显示退 菜原因而且退菜只允许选择一个原因
        /// </summary>
        private string _ShowReturnPro = "";
        public virtual string ShowReturnPro
        {
            get { return this._ShowReturnPro; }

            set
            {
                this._ShowReturnPro = value;
                this.RaisePropertyChanged("ShowReturnPro");
            }
        }

        /// <summary>
        /// 点菜界面下方菜品布局类型：0矩阵，1单列
        /// </summary>
        private string _ProShowStyleClo = "";
        /// <summary>
        /// JsonIgnore keeps this layout choice out of the JSON both ways: it is not written, and
        /// after reading it still holds "" unless code assigns it.
        /// </summary>
        [Newtonsoft.Json.JsonIgnoreAttribute]
        public virtual string ProShowStyleClo
        {
            get { return this._ProShowStyleClo; }

            set
            {
                this._ProShowStyleClo = value;
                this.RaisePropertyChanged("ProShowStyleClo");
            }
        }

        /// <summary>
        /// 点菜界面菜品单元格样式：0显示菜品名称及价格，1显示菜品缩略图、名称及价格
        /// </summary>
        private string _ProShowStyleCell = "";
        [Newtonsoft.Json.JsonIgnoreAttribute]
        public virtual string ProShowStyleCell
        {
            get { return this._ProShowStyleCell; }

            set
            {
                this._ProShowStyleCell = value;
                this.RaisePropertyChanged("ProShowStyleCell");
            }
        }

        /// <summary>
        /// 启用菜品显示控制，1-全部开启，2-有余量提醒沽清，3-不启用售罄菜品，4-前两点
        /// </summary>
        private string _SellProByZeroType = "";
        /// <summary>
        /// Code "4" stands for the first two options together as one text value, so a comparison
        /// against "1" or "2" alone does not match it.
        /// </summary>
        public virtual string SellProByZeroType
        {
            get { return this._SellProByZeroType; }

            set
            {
                this._SellProByZeroType = value;
                this.RaisePropertyChanged("SellProByZeroType");
            }
        }

        /// <summary>
        /// 菜品名称字体，0-24(默认)
        /// </summary>
        private string _ProTableShowFontSize = "";
        /// <summary>
        /// The size is kept as text such as "24"; nothing here parses it or checks the range, so
        /// "-5" is stored as given.
        /// </summary>
        [Newtonsoft.Json.JsonIgnoreAttribute]
        public virtual string ProTableShowFontSize
        {
            get { return this._ProTableShowFontSize; }

            set
            {
                this._ProTableShowFontSize = value;
                this.RaisePropertyChanged("ProTableShowFontSize");
            }
        }

        /// <summary>
        /// 开启菜品缩略图模式，1-开启
        /// </summary>
        private string _ProductShowType = "";
        [Newtonsoft.Json.JsonIgnoreAttribute]
        public virtual string ProductShowType
        {
            get { return this._ProductShowType; }

            set
            {
                this._ProductShowType = value;
                this.RaisePropertyChanged("ProductShowType");
            }
        }

        /// <summary>
        /// 小票打印语言：0中文,1英语,2泰语
        /// </summary>
        private string _TicketLanguageType = "";
        /// <summary>
        /// The language codes "0", "1" and "2" are plain text; because the property is JsonIgnore,
        /// the choice is not carried in serialized settings.
        /// </summary>
        [Newtonsoft.Json.JsonIgnoreAttribute]
        public virtual string TicketLanguageType
        {
            get { return this._TicketLanguageType; }

            set
            {
                this._TicketLanguageType = value;
                this.RaisePropertyChanged("TicketLanguageType");
            }
        }

        /// <summary>
        /// 菜品分类界面样式：0矩阵，1单列
        /// </summary>
        private string _ProTypeShowStyleRow = "";
        [Newtonsoft.Json.JsonIgnoreAttribute]
        public virtual string ProTypeShowStyleRow
        {
            get { return this._ProTypeShowStyleRow; }

            set
            {
                this._ProTypeShowStyleRow = value;
                this.RaisePropertyChanged("ProTypeShowStyleRow");
            }
        }


        /// <summary>
        /// 菜品分类界面排版方式：0配合背景图，1菜谱风格，2电商风格（先期）
        /// </summary>
        private string _ProTypeShowStyleCell = "";
        /// <summary>
        /// Code "2" is one of three layouts; like the other display options in this class it is
        /// JsonIgnore and starts as "", which matches none of "0", "1" or "2".
        /// </summary>
        [Newtonsoft.Json.JsonIgnoreAttribute]
        public virtual string ProTypeShowStyleCell
        {
            get { return this._ProTypeShowStyleCell; }

            set
            {
                this._ProTypeShowStyleCell = value;
                this.RaisePropertyChanged("ProTypeShowStyleCell");
            }
        }

        /// <summary>
        /// 菜品分类字体：0-24(默认)
        /// </summary>
        private string _ProTypeShowFontSize = "";
        [Newtonsoft.Json.JsonIgnoreAttribute]
        public virtual string ProTypeShowFontSize
        {
            get { return this._ProTypeShowFontSize; }

            set
            {
                this._ProTypeShowFontSize = value;
                this.RaisePropertyChanged("ProTypeShowFontSize");
            }
        }

        /// <summary>
        /// 必选菜单,0-不启用(默认),1-启用
        /// </summary>
        private string _mustTypes = "";
        /// <summary>
        /// No JsonProperty attribute renames it, so the JSON key is the lower-case name;
        /// Newtonsoft.Json matches names case-insensitively when reading, so a "MustTypes" key also
        /// fills it.
        /// </summary>
        public virtual string mustTypes
        {
            get { return this._mustTypes; }

            set
            {
                this._mustTypes = value;
                this.RaisePropertyChanged("mustTypes");
            }
        }

        /// <summary>
        /// 菜品弹出预警库存，0-不预警(默认),1-预警
        /// </summary>
        private string _warncheck = "";
        /// <summary>
        /// Serialized under its lower-case name like mustTypes; an unset value is "", which is
        /// neither the documented "0" nor "1".
        /// </summary>
        public virtual string warncheck
        {
            get { return this._warncheck; }

            set
            {
                this._warncheck = value;
                this.RaisePropertyChanged("warncheck");
            }
        }

        /// <summary>
        /// 快速点菜厨房打印方式，0-展开式，1-单列式
        /// </summary>
        private string _FastSelectCook = "";
        [Newtonsoft.Json.JsonIgnoreAttribute]
        public virtual string FastSelectCook
        {
            get { return this._FastSelectCook; }

            set
            {
                this._FastSelectCook = value;
                this.RaisePropertyChanged("FastSelectCook");
            }
        }

        /// <summary>
        /// 快速点菜界面菜品显示风格：0-矩阵式，1-单行式
        /// </summary>
        private string _FastSelectCookRow = "";
        [Newtonsoft.Json.JsonIgnoreAttribute]
        public virtual string FastSelectCookRow
        {
            get { return this._FastSelectCookRow; }

            set
            {
                this._FastSelectCookRow = value;
                this.RaisePropertyChanged("FastSelectCookRow");
            }
        }

        /// <summary>
        /// 快速点菜启用方式，0-不启用(默认),1-单一菜品快速点菜，2-多个菜品快速点菜
        /// </summary>
        private string _FastSelectCookColumn = "";
        /// <summary>
        /// Until assigned, the value is "" rather than the documented default "0", so a test for
        /// "0" to detect the disabled state does not match an untouched object.
        /// </summary>
        [Newtonsoft.Json.JsonIgnoreAttribute]
        public virtual string FastSelectCookColumn
        {
            get { return this._FastSelectCookColumn; }

            set
            {
                this._FastSelectCookColumn = value;
                this.RaisePropertyChanged("FastSelectCookColumn");
            }
        }

        /// <summary>
        /// 点菜完成后，自动加菜，大厅开启此参数后，结完账再点菜后提交会自动加菜到新的订单
        /// </summary>
        private string _tableOrderedAutoCommit = "";
        /// <summary>
        /// JsonIgnore, so this lower-case flag is not part of the serialized settings and still
        /// holds "" after deserialization unless code assigns it.
        /// </summary>
        [Newtonsoft.Json.JsonIgnoreAttribute]
        public virtual string tableOrderedAutoCommit
        {
            get { return this._tableOrderedAutoCommit; }

            set
            {
                this._tableOrderedAutoCommit = value;
                this.RaisePropertyChanged("tableOrderedAutoCommit");
            }
        }

        /// <summary>
        /// 点菜界面显示服务员名字（线上点单)，0-显示(默认),1-不显示
        /// </summary>
        private string _ProCardShowOperName = "";
        /// <summary>
        /// Here "0" means the name is shown and "1" means it is hidden, the reverse of most flags
        /// in this class, so a test for "1" detects the hidden state.
        /// </summary>
        public virtual string ProCardShowOperName
        {
            get { return this._ProCardShowOperName; }

            set
            {
                this._ProCardShowOperName = value;
                this.RaisePropertyChanged("ProCardShowOperName");
            }
        }
        #endregion

    }
}
