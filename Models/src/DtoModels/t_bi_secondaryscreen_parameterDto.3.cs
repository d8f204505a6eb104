/*
 * Holds the settings for a second display window of one store and organization: whether it is
 * enabled, the window size, a scrolling text, the image rotation interval and images, and which
 * dish name to show when ordering. Every setter except sid and spid stores the value and then
 * passes its own property name to RaisePropertyChanged from BaseModel.
 */
namespace Models.DtoModels
{
    /// <summary>
    /// 第二屏参数表<br />
    /// </summary>
    public class t_bi_secondaryscreen_parameterDto : BaseModel
    {
        private int _sid;
        private int _spid;
        /// <summary>
        /// Kept as a string flag, not a bool, so a new instance starts disabled; the setter stores
        /// any text without checking that it is "0" or "1".
        /// </summary>
        private string _isenable = "0";
        /// <summary>
        /// Until width and height are set, a new instance describes a 1366 by 768 window.
        /// </summary>
        private double _width = 1366;
        private double _height = 768;
        private string _rollcountent = "展示左屏媒体";
        private int _interval = 2;
        private int _prderdisplay = 2;
        /// <summary>
        /// Has no initializer, so imgs is null until assigned and readers must handle null.
        /// </summary>
        private string _imgs;

        /// <summary>
        /// (sid) 门店ID
        /// </summary>
        public int sid
        {
            // sid and spid store the value without raising a change notification, unlike every
            // other property in this class.
            get { return _sid; }
            set { _sid = value; }
        }

        /// <summary>
        /// (spid) 机构ID
        /// </summary>
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }

        /// <summary>
        /// (isenable) 是否启用"0"不启用"1"启用
        /// </summary>
        public string isenable
        {
            get { return _isenable; }
            set
            {
                _isenable = value;
                // The literal must match the property name exactly; it is a plain string, so
                // renaming the property does not update it.
                RaisePropertyChanged("isenable");
            }
        }

        /// <summary>
        /// (width) 窗口宽度,默认1366
        /// </summary>
        public double width
        {
            get { return _width; }
            set
            {
                _width = value;
                RaisePropertyChanged("width");
            }
        }

        /// <summary>
        /// (height) 窗口高度,默认768
        /// </summary>
        public double height
        {
            get { return _height; }
            set
            {
                _height = value;
                RaisePropertyChanged("height");
            }
        }

        /// <summary>
        /// (rollcountent) 滚动内容
        /// </summary>
        public string rollcountent
        {
            get { return _rollcountent; }
            set
            {
                _rollcountent = value;
                RaisePropertyChanged("rollcountent");
            }
        }

        /// <summary>
        /// (interval) 图片轮播间隔时间
        /// </summary>
        public int interval
        {
            get { return _interval; }
            set
            {
                _interval = value;
                RaisePropertyChanged("interval");
            }
        }

        /// <summary>
        /// (imgs) 图片轮播
        /// </summary>
        public string imgs
        {
            get { return _imgs; }
            set
            {
                _imgs = value;
                RaisePropertyChanged("imgs");
            }
        }

        /// <summary>
        /// (prderdisplay) 菜品点单显示：1商品名称，2传菜员菜品名称
        /// </summary>
        public int prderdisplay
        {
            get { return _prderdisplay; }
            set
            {
                // The setter does not limit the value to 1 or 2; the default of 2 selects the
                // runner's dish name as the summary describes.
                _prderdisplay = value;
                RaisePropertyChanged("prderdisplay");
            }
        }
    }
}
