/*
 * Holds the customer-facing second-screen settings for one store and sales point, with defaults
 * that apply until other values are assigned. Each setting has a backing field behind a property
 * whose setter stores the value and then raises a change notice under the property's own name, so
 * bound views refresh. The notice is raised on every assignment, even when the value is unchanged.
 */
using Models.Attributes;

namespace Models.DtoModels
{
    /// <summary>
    ///副屏参数 实体

    /// </summary>
    public class t_bi_secondaryscreen_parameterDto : BaseModel
    {
        /// <summary>
        ///门店编码 
        /// </summary>
       public int sid { get; set; }
        /// <summary>
        ///营业点编码 
        /// </summary>
       public int spid { get; set; }
        /// <summary>
        ///是否启用副屏幕 
        /// </summary>
        private string _isenable = "Y";

        /// <summary>
        /// Defaults to "Y". The setter accepts any string.
        /// </summary>
        public string isenable
        {
            get { return _isenable; }
            set { _isenable = value; RaisePropertyChanged("isenable"); }
        }
        /// <summary>
        ///宽度 
        /// </summary>
       private double _width = 1366;

        /// <summary>
        /// The screen size starts at 1366 by 768, together with the height below. Both are doubles
        /// with no range check, so zero or negative values pass through.
        /// </summary>
        public double width
        {
            get { return _width; }
            set { _width = value; RaisePropertyChanged("width"); }
        }
        /// <summary>
        ///高度 
        /// </summary>
       private double _height = 768;

        public double height
        {
            get { return _height; }
            set { _height = value; RaisePropertyChanged("height"); }
        }
        /// <summary>
        ///滚动内容 
        /// </summary>
        private string _rollcountent = "欢迎光临";

        public string rollcountent
        {
            get { return _rollcountent; }
            set { _rollcountent = value; RaisePropertyChanged("rollcountent"); }
        }
        /// <summary>
        ///间隔时间 
        /// </summary>
        private int _interval =2;

        public int interval
        {
            get { return _interval; }
            set { _interval = value; RaisePropertyChanged("interval"); }
        }
        /// <summary>
        ///图片文件名，多个用英文逗号分割 
        /// </summary>
        private string _imgs;

        /// <summary>
        /// Starts null, unlike the other settings, and stays null until a value is assigned.
        /// </summary>
        public string imgs
        {
            get { return _imgs; }
            set { _imgs = value; RaisePropertyChanged("imgs"); }
        }
        /// <summary>
        ///展示顺序 
        /// </summary>
        private int _prderdisplay = 2;

        public int prderdisplay
        {
            get { return _prderdisplay; }
            set { _prderdisplay = value; RaisePropertyChanged("prderdisplay"); }
        }
       
    }
}
