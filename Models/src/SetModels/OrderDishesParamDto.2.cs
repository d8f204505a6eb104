/*
 * Holds the dish-ordering screen's options as string properties, each backed by a private field
 * whose initializer is the default. Every setter stores the new value and then raises a change
 * notification carrying the property's name as a literal. It does not compare against the old
 * value first, so assigning the same value still notifies. Json.NET skips the properties marked
 * JsonIgnore (the colour, background, font-size, display-type and print-language ones) when saving
 * and when loading, so an instance newly built from saved JSON keeps their initializer values. No
 * setter validates its input; null or any text is stored as given.
 */
namespace Models.SetModels
{
    /// <summary>
    /// RaisePropertyChanged is called unqualified in every setter, so it comes from the
    /// NotificationObject base.
    /// </summary>
    public class OrderDishesParamDto : NotificationObject
    {
        /// <summary>
        /// 加菜自动复制数量
        /// </summary>
        public virtual string AutoAddQty
        {
            get { return _AutoAddQty; }
            set
            {
                _AutoAddQty = value;
                // The literal must match the property name exactly, because listeners match on
                // that name; renaming the property without changing this string leaves them
                // unaware of changes.
                RaisePropertyChanged("AutoAddQty");
            }
        }
        /// <summary>
        /// The default quantity is the text 1, kept as a string; nothing in this class converts it
        /// to a number.
        /// </summary>
        private string _AutoAddQty = "1";

        /// <summary>
        /// 菜品时价使用日期时间选择牌
        /// </summary>
        public virtual string ProCardShowTime
        {
            get { return _ProCardShowTime; }
            set
            {
                _ProCardShowTime = value;
                RaisePropertyChanged("ProCardShowTime");
            }
        }
        private string _ProCardShowTime = "0";


        /// <summary>
        /// 菜品选中后1秒后自动选择相似菜
        /// </summary>
        public virtual string SelectLike
        {
            get { return _SelectLike; }
            set
            {
                _SelectLike = value;
                RaisePropertyChanged("SelectLike");
            }
        }
        private string _SelectLike = "0";

        /// <summary>
        /// 加菜响应打印账单详情
        /// </summary>
        public virtual string ZtPrintDetailFlag
        {
            get { return _ZtPrintDetailFlag; }
            set
            {
                _ZtPrintDetailFlag = value;
                RaisePropertyChanged("ZtPrintDetailFlag");
            }
        }
        private string _ZtPrintDetailFlag = "0";

        /// <summary>
        /// 热销推荐菜品默认吧台出品部门
        /// </summary>
        public virtual string HotSalePro
        {
            get { return _HotSalePro; }
            set
            {
                _HotSalePro = value;
                RaisePropertyChanged("HotSalePro");
            }
        }
        /// <summary>
        /// Starts empty, unlike its neighbours, which start at 0.
        /// </summary>
        private string _HotSalePro = "";


        /// <summary>
        /// 周边菜品默认吧台出品部门
        /// </summary>
        public virtual string SelectProPractice
        {
            get { return _SelectProPractice; }
            set
            {
                _SelectProPractice = value;
                RaisePropertyChanged("SelectProPractice");
            }
        }
        private string _SelectProPractice = "0";

        /// <summary>
        /// 加菜显示退菜菜品信息
        /// </summary>
        public virtual string ShowReturnPro
        {
            get { return _ShowReturnPro; }
            set
            {
                _ShowReturnPro = value;
                RaisePropertyChanged("ShowReturnPro");
            }
        }
        private string _ShowReturnPro = "0";

        /// <summary>
        /// 菜品显示颜色
        /// </summary>
        [Newtonsoft.Json.JsonIgnore()]
        public virtual string ProShowStyleClo
        {
            get { return _ProShowStyleClo; }
            set
            {
                _ProShowStyleClo = value;
                RaisePropertyChanged("ProShowStyleClo");
            }
        }
        /// <summary>
        /// Starts empty. Because the property is never serialized, this empty value is what a newly
        /// loaded instance holds until code assigns a colour.
        /// </summary>
        private string _ProShowStyleClo = "";

        /// <summary>
        /// 菜品显示背景色
        /// </summary>
        [Newtonsoft.Json.JsonIgnore()]
        public virtual string ProShowStyleCell
        {
            get { return _ProShowStyleCell; }
            set
            {
                _ProShowStyleCell = value;
                RaisePropertyChanged("ProShowStyleCell");
            }
        }
        private string _ProShowStyleCell = "";


        /// <summary>
        /// 售0菜失败处理
        /// </summary>
        public virtual string SellProByZeroType
        {
            get { return _SellProByZeroType; }
            set
            {
                _SellProByZeroType = value;
                RaisePropertyChanged("SellProByZeroType");
            }
        }
        private string _SellProByZeroType = "0";


        /// <summary>
        /// 列表显示字体大小
        /// </summary>
        [Newtonsoft.Json.JsonIgnore()]
        public virtual string ProTableShowFontSize
        {
            get { return _ProTableShowFontSize; }
            set
            {
                _ProTableShowFontSize = value;
                RaisePropertyChanged("ProTableShowFontSize");
            }
        }
        /// <summary>
        /// The default of 16 applies after every load, since JsonIgnore keeps any saved value from
        /// reaching this field.
        /// </summary>
        private string _ProTableShowFontSize = "16";

        /// <summary>
        /// 菜品显示类型
        /// </summary>
        [Newtonsoft.Json.JsonIgnore()]
        public virtual string ProductShowType
        {
            get { return _ProductShowType; }
            set
            {
                _ProductShowType = value;
                RaisePropertyChanged("ProductShowType");
            }
        }
        /// <summary>
        /// Also excluded from JSON, so the display type is back at 0 on each newly loaded instance.
        /// </summary>
        private string _ProductShowType = "0";


        /// <summary>
        /// 打印语言类型
        /// </summary>
        [Newtonsoft.Json.JsonIgnore()]
        public virtual string TicketLanguageType
        {
            get { return _TicketLanguageType; }
            set
            {
                _TicketLanguageType = value;
                RaisePropertyChanged("TicketLanguageType");
            }
        }
        /// <summary>
        /// The default ch-s is plain text; the setter accepts any string.
        /// </summary>
        private string _TicketLanguageType = "ch-s";



        /// <summary>
        /// 菜品分类显示颜色
        /// </summary>
        [Newtonsoft.Json.JsonIgnore()]
        public virtual string ProTypeShowStyleRow
        {
            get { return _ProTypeShowStyleRow; }
            set
            {
                _ProTypeShowStyleRow = value;
                RaisePropertyChanged("ProTypeShowStyleRow");
            }
        }
        private string _ProTypeShowStyleRow = "";

        /// <summary>
        /// 菜品分类显示背景色
        /// </summary>
        [Newtonsoft.Json.JsonIgnore()]
        public virtual string ProTypeShowStyleCell
        {
            get { return _ProTypeShowStyleCell; }
            set
            {
                _ProTypeShowStyleCell = value;
                RaisePropertyChanged("ProTypeShowStyleCell");
            }
        }
        private string _ProTypeShowStyleCell = "";


        /// <summary>
        /// 菜品分类显示字体大小
        /// </summary>
        [Newtonsoft.Json.JsonIgnore()]
        public virtual string ProTypeShowFontSize
        {
            get { return _ProTypeShowFontSize; }
            set
            {
                _ProTypeShowFontSize = value;
                RaisePropertyChanged("ProTypeShowFontSize");
            }
        }
        /// <summary>
        /// The category font default is 26, larger than the list's 16. Both are text, so nothing
        /// here guarantees they parse as numbers.
        /// </summary>
        private string _ProTypeShowFontSize = "26";
    }
}
