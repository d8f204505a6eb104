/*
 * Holds the customer-facing second screen settings: on or off, size, scrolling text and its
 * interval, slideshow images and an order setting. The display settings raise a change
 * notification through BaseModel on every set, so a bound settings view refreshes as they change.
 * sid and spid are plain fields that notify nothing. Defaults give a new object an enabled 1366 by
 * 768 screen with empty scrolling text.
 */
using Models.Attributes;
using Models.DtoModels;

namespace Models.DtoModels
{
    /// <summary>
    /// 副屏设置表
    /// </summary>
    public class t_bi_secondaryscreen_parameterDto : BaseModel
    {
        private int _sid;
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }
        private int _spid;
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }
        /// <summary>
        /// 是否启用（是/否）
        /// </summary>
        private string _isenable = "是";
        /// <summary>
        /// The enabled state is text rather than a bool, so code testing it must compare strings; a
        /// new object starts as 是.
        /// </summary>
        public string isenable
        {
            get { return _isenable; }
            set { _isenable = value; RaisePropertyChanged("isenable"); }
        }
        /// <summary>
        /// 副屏的宽度
        /// </summary>
        private double _width = 1366;
        public double width
        {
            get { return _width; }
            set { _width = value; RaisePropertyChanged("width"); }
        }

        /// <summary>
        /// 副屏的高度
        /// </summary>
        private double _height = 768;
        public double height
        {
            get { return _height; }
            set { _height = value; RaisePropertyChanged("height"); }
        }
        /// <summary>
        /// 滚动文字
        /// </summary>
        private string _rollcountent="";
        /// <summary>
        /// Starts as an empty string rather than null, unlike imgs, so a new object can be
        /// displayed without a null check.
        /// </summary>
        public string rollcountent
        {
            get { return _rollcountent; }
            set { _rollcountent = value; RaisePropertyChanged("rollcountent"); }
        }
        /// <summary>
        /// 滚动间隔时间
        /// </summary>
        private int _interval = 2;
        public int interval
        {
            get { return _interval; }
            set { _interval = value; RaisePropertyChanged("interval"); }
        }
        /// <summary>
        /// 轮播图片
        /// </summary>
        private string _imgs;
        /// <summary>
        /// Has no default and stays null until set; how several images are packed into this one
        /// string is decided by the code that fills it.
        /// </summary>
        public string imgs
        {
            get { return _imgs; }
            set { _imgs = value; RaisePropertyChanged("imgs"); }
        }
        /// <summary>
        /// 班次排序方式（0-升序，1-降序）
        /// </summary>
        private int _prderdisplay = 2;
        /// <summary>
        /// Like every display setter here, it raises the notification even when the new value
        /// equals the old one.
        /// </summary>
        public int prderdisplay
        {
            get { return _prderdisplay; }
            set { _prderdisplay = value; RaisePropertyChanged("prderdisplay"); }
        }
    }
}
