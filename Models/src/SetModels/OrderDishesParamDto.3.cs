/*
 * Holds the ordering-screen settings as bindable strings, each setter storing the value and then
 * calling RaisePropertyChanged with the property's name. Newtonsoft.Json is imported only for
 * [JsonIgnore], which splits the settings in two. The behaviour options are written and read by
 * the JSON serializer. The four display-layout options (grid columns and cells, font size and
 * product image mode) are skipped, so they keep their field defaults after deserialization unless
 * set in code.
 */
using Newtonsoft.Json;

namespace Models.SetModels
{
    /// <summary>
    /// 点菜设置 2018-07-16 11:04:45
    /// </summary>
    public class OrderDishesParamDto : NotificationObject
    {
        public virtual string AutoAddQty
        {
            get { return _AutoAddQty; }
            set { _AutoAddQty = value; RaisePropertyChanged("AutoAddQty"); }
        }
        /// <summary>
        /// 点餐时下单弹窗显示时间
        /// </summary>
        public virtual string ProCardShowTime
        {
            // The default "5" is stored as text and is not parsed or range-checked here.
            get { return _ProCardShowTime; }
            set { _ProCardShowTime = value; RaisePropertyChanged("ProCardShowTime"); }
        }
        /// <summary>
        ///商品选中是否带出猜你喜欢
        /// </summary>
        public virtual string SelectLike
        {
            get { return _SelectLike; }
            set { _SelectLike = value; RaisePropertyChanged("SelectLike"); }
        }
        /// <summary>
        /// 热销商品开发前端显示商品最终排序 = 自动获取最热销的菜品，距离上一次判断大于等于1小时且判断时间在7至20点内（未开启下单页面左侧公告牌）
        /// </summary>
        public virtual string HotSalePro
        {
            get { return _HotSalePro; }
            set { _HotSalePro = value; RaisePropertyChanged("HotSalePro"); }
        }
        /// <summary>
        /// 选中商品时是否带出做法(弹窗显示做法)
        /// </summary>
        public virtual string SelectProPractice
        {
            get { return _SelectProPractice; }
            set { _SelectProPractice = value; RaisePropertyChanged("SelectProPractice"); }
        }
        public virtual string ShowReturnPro
        {
            get { return _ShowReturnPro; }
            set { _ShowReturnPro = value; RaisePropertyChanged("ShowReturnPro"); }
        }
        /// <summary>
        /// 前端点菜界面九宫格样式
        /// </summary>
        [JsonIgnore]
        public virtual string ProShowStyleClo
        {
            // Because of [JsonIgnore] this value is neither written to nor read from JSON. A value
            // such as "4" set before saving is therefore lost on reload, and the default "3" comes
            // back.
            get { return _ProShowStyleClo; }
            set { _ProShowStyleClo = value; RaisePropertyChanged("ProShowStyleClo"); }
        }
        /// <summary>
        /// 前端点菜界面九宫格样式
        /// </summary>
        [JsonIgnore]
        public virtual string ProShowStyleCell
        {
            get { return _ProShowStyleCell; }
            set { _ProShowStyleCell = value; RaisePropertyChanged("ProShowStyleCell"); }
        }
        public virtual string SellProByZeroType
        {
            get { return _SellProByZeroType; }
            set { _SellProByZeroType = value; RaisePropertyChanged("SellProByZeroType"); }
        }
        /// <summary>
        /// 菜品字号
        /// </summary>
       [JsonIgnore]
        public virtual string ProTableShowFontSize
        {
            get { return _ProTableShowFontSize; }
            set { _ProTableShowFontSize = value; RaisePropertyChanged("ProTableShowFontSize"); }
        }
        /// <summary>
        /// 1:原图展示模式(高度：116 宽度：95)  2：商品图 (高度：116 宽度：130)
        /// </summary>
       [JsonIgnore]
        public virtual string ProductShowType
        {
            get { return _ProductShowType; }
            set { _ProductShowType = value; RaisePropertyChanged("ProductShowType"); }
        }
        /// <summary>
        /// All defaults are set on the fields, so a fresh or deserialized instance starts with them
        /// without raising any change notification. The serializer then calls the setters only for
        /// properties present in the JSON.
        /// </summary>
        private string _AutoAddQty = "1";
        private string _ProCardShowTime="5";
        private string _SelectLike="0";
        private string _HotSalePro = "0";
        private string _SelectProPractice = "0";
        private string _ShowReturnPro = "0";
        private string _ProShowStyleClo = "3";
        private string _ProShowStyleCell = "3";

        private string _SellProByZeroType = "1";
        /// <summary>
        /// The font size is held as the text "16" and is not converted here; any parsing to a
        /// number happens where it is read.
        /// </summary>
        private string _ProTableShowFontSize = "16";
        private string _ProductShowType = "1"; 
    }
}
