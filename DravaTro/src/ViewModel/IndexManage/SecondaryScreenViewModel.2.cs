/*
 * Drives a customer-facing secondary screen. A one-second timer refreshes time, date and weekday
 * text, and a second timer cycles images at the configured interval. A messenger registration
 * receives order updates. Operte copies the detail list, table and settlement from each message
 * and shows the image of the last detail line. Init collapses the detail panel when prderdisplay
 * is 0 and loads carousel paths from the comma-separated imgs string. The image timer reads
 * ProductDetailImgList when prderdisplay is 2 and CarouselMapImgList otherwise, both stepped by
 * the shared imgIndex.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Models.ClientModels;
using Models.DtoModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace DravaTro.ViewModel.IndexManage
{
    /// <summary>
    /// 副屏
    /// </summary>
    public class SecondaryScreenViewModel : BaseViewModel
    {
        #region 变量
        /// <summary>
        /// Starts empty so bindings have a collection before the first message arrives.
        /// </summary>
        private ObservableCollection<t_sale_detail_tmpDto> _detailList = new ObservableCollection<t_sale_detail_tmpDto>();
        /// <summary>
        /// 菜品列表
        /// </summary>
        public ObservableCollection<t_sale_detail_tmpDto> DetailList
        {
            get { return _detailList; }
            set
            {
                _detailList = value;
                this.RaisePropertyChanged(() => DetailList);
            }
        }

        private SettleAmtDto _settleAmtInfo;
        /// <summary>
        /// 结算信息
        /// </summary>
        public SettleAmtDto SettleAmtInfo
        {
            get { return _settleAmtInfo; }
            set
            {
                _settleAmtInfo = value;
                this.RaisePropertyChanged(() => SettleAmtInfo);
            }
        }

        private tableMasterTmpDto _currentTable;
        /// <summary>
        /// 当前选中桌台
        /// </summary>
        public tableMasterTmpDto CurrentTable
        {
            get { return _currentTable; }
            set
            {
                _currentTable = value;
                this.RaisePropertyChanged(() => CurrentTable);
            }
        }

        private string _storeName;
        /// <summary>
        /// 店铺名
        /// </summary>
        public string StoreName
        {
            get { return _storeName; }
            // This setter raises no change notification, so only the value set in the constructor
            // reaches bindings that read it afterwards.
            set
            { _storeName = value; }
        }

        private string _dateTimeShorttimeText;
        /// <summary>
        /// 时间
        /// </summary>
        public string DateTimeShorttimeText
        {
            get { return _dateTimeShorttimeText; }
            set
            {
                _dateTimeShorttimeText = value;
                this.RaisePropertyChanged("DateTimeShorttimeText");
            }
        }

        private string _dateTimeShortDateText;
        /// <summary>
        /// 日期
        /// </summary>
        public string DateTimeShortDateText
        {
            get { return _dateTimeShortDateText; }
            set
            {
                _dateTimeShortDateText = value;
                this.RaisePropertyChanged("DateTimeShortDateText");
            }
        }

        private string _dateTimeWeekText;
        /// <summary>
        /// 星期
        /// </summary>
        public string DateTimeWeekText
        {
            get { return _dateTimeWeekText; }
            set
            {
                _dateTimeWeekText = value;
                this.RaisePropertyChanged("DateTimeWeekText");
            }
        }

        private t_bi_secondaryscreen_parameterDto _secondaryScreen;
        /// <summary>
        /// 副屏信息
        /// </summary>
        public t_bi_secondaryscreen_parameterDto SecondaryScreen
        {
            get { return _secondaryScreen; }
            set
            {
                _secondaryScreen = value;
                this.RaisePropertyChanged("SecondaryScreen");
            }
        }

        /// <summary>
        /// Defaults are 5 here and 426 for DetailWidth; Init sets both to 0 when prderdisplay is 0,
        /// collapsing the detail part and its divider.
        /// </summary>
        private int _marginWidth = 5;
        /// <summary>
        /// 分割线宽度
        /// </summary>
        public int MarginWidth
        {
            get { return _marginWidth; }
            set
            {
                _marginWidth = value;
                this.RaisePropertyChanged("MarginWidth");
            }
        }

        private int _detailWidth = 426;
        /// <summary>
        /// 商品信息part宽度
        /// </summary>
        public int DetailWidth
        {
            get { return _detailWidth; }
            set
            {
                _detailWidth = value;
                this.RaisePropertyChanged("DetailWidth");
            }
        }

        private ObservableCollection<string> _carouselMapImgList = new ObservableCollection<string>();
        /// <summary>
        /// 图片轮播列表
        /// </summary>
        public ObservableCollection<string> CarouselMapImgList
        {
            get { return _carouselMapImgList; }
            set
            {
                _carouselMapImgList = value;
                this.RaisePropertyChanged(() => CarouselMapImgList);
            }
        }

        /// <summary>
        /// Refresh reads this list only when prderdisplay is 2; while it is null or empty the image
        /// is not changed.
        /// </summary>
        private ObservableCollection<string> _productDetailImgList = new ObservableCollection<string>();
        /// <summary>
        /// 商品详情轮播列表
        /// </summary>
        public ObservableCollection<string> ProductDetailImgList
        {
            get { return _productDetailImgList; }
            set
            {
                _productDetailImgList = value;
                this.RaisePropertyChanged(() => ProductDetailImgList);
            }
        }

        /// <summary>
        /// Both Operte and Refresh set this, so the most recent of the two decides the image shown.
        /// </summary>
        private BitmapImage _currentImg;
        /// <summary>
        /// 当前图片
        /// </summary>
        public BitmapImage CurrentImg
        {
            get { return _currentImg; }
            set
            {
                _currentImg = value;
                this.RaisePropertyChanged(() => CurrentImg);
            }
        }
        #endregion 变量

        #region 计时器相关
        /// <summary>
        /// 计时器
        /// </summary>
        DispatcherTimer timer = new DispatcherTimer();

        private int num = 0;
        #endregion 计时器相关
        public SecondaryScreenViewModel(t_bi_secondaryscreen_parameterDto secondaryscreen)
        {
            // StoreInfo must already be set in the shared system parameters, or this line throws.
            StoreName = CommBusiness.systemParam.StoreInfo.name;
            SecondaryScreen = secondaryscreen;
            timer.Tick += new EventHandler(ShowTimeText);
            // DispatcherTimer ticks run on the UI dispatcher, so ShowTimeText can set bound
            // properties directly.
            timer.Interval = new TimeSpan(0, 0, 1);
            timer.Start();

            tim = new DispatcherTimer();
            // interval is taken as whole seconds; for example, 5 changes the image every five
            // seconds.
            tim.Interval = TimeSpan.FromSeconds((double)SecondaryScreen.interval);
            tim.Tick += new EventHandler(Refresh);
            tim.Start();
            // Only messages sent with the RefreshSecondaryScreen token reach Operte, and this
            // instance is registered as the recipient.
            Messenger.Default.Register<SecondaryScreenRefreshDto>(this, Constants.RefreshSecondaryScreen, Operte);
            // Init must run after SecondaryScreen is assigned, because it reads prderdisplay and
            // imgs from it.
            Init();
        }

        /// <summary>
        /// 初始必须内容
        /// </summary>
        private void Init()
        {
            if (SecondaryScreen.prderdisplay == 0)
            {
                DetailWidth = 0;
                MarginWidth = 0;
            }
            if (SecondaryScreen.imgs != null)
            {
                // Split does not trim, so "a.jpg, b.jpg" keeps a leading space in the second path.
                string[] pullListArray = SecondaryScreen.imgs.Split(',');
                CarouselMapImgList = BaseHelper.ToObservableCollection(pullListArray);
            }
        }

        /// <summary>
        /// 刷新操作
        /// </summary>
        /// <param name="data"></param>
        private void Operte(SecondaryScreenRefreshDto data)
        {
            // data.DetailList must be non-null, because LastOrDefault is called on it below.
            DetailList = data.DetailList;
            CurrentTable = data.CurrentTable;
            SettleAmtInfo = data.SettleAmtInfo;
            var temp = data.DetailList.LastOrDefault();
            // Only the last detail line's image is shown. An empty list or a null imageurl leaves
            // CurrentImg unchanged, and ProductInfo must be non-null.
            if (temp != null && temp.ProductInfo.imageurl != null)
            {
                // Forward slashes become backslashes so the relative path joins the download
                // folder; for example, "p/1.jpg" resolves to DownImgURI + "\p\1.jpg".
                var img = temp.ProductInfo.imageurl.ToString().Replace('/', '\\');
                var VideoURi = Constants.DownImgURI + "\\" + img.ToString();
                CurrentImg = new BitmapImage(new Uri(VideoURi, UriKind.RelativeOrAbsolute));
            }
        }

        /// <summary>
        /// 计时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowTimeText(object sender, EventArgs e)
        {
            num++;
            DateTimeShorttimeText = DateTime.Now.ToLongTimeString(); //时间
            // The date is shown as eight digits with no separators.
            DateTimeShortDateText = DateTime.Now.ToString("yyyyMMdd");//日期
            string weekText = ""; //星期
            // DayOfWeek.ToString returns the English enum name whatever the culture, which is what
            // each case matches.
            switch (DateTime.Now.DayOfWeek.ToString())
            {
                case "Monday":
                    weekText = "星期一";
                    break;
                case "Tuesday":
                    weekText = "星期二";
                    break;
                case "Wednesday":
                    weekText = "星期三";
                    break;
                case "Thursday":
                    weekText = "星期四";
                    break;
                case "Friday":
                    weekText = "星期五";
                    break;
                case "Saturday":
                    weekText = "星期六";
                    break;
                case "Sunday":
                    weekText = "星期日";
                    break;
                default:
                    break;
            }
            DateTimeWeekText = weekText;
            // The match runs on the formatted time, so each tick from 23:59:50 to 23:59:59 sets
            // the flag; this method only ever sets it to true.
            if (DateTime.Now.ToString("HH:mm:ss").Contains("23:59:5"))
            {
                CommBusiness.bHasAcrossDay = true;
            }
        }

        #region 菜品图片/视频轮播计时器
        DispatcherTimer tim;

        private int imgIndex = 0;

        private void Refresh(object sender, EventArgs e)
        {
            // Value 2 rotates product images under DownImgURI; any other value rotates carousel
            // images under the application base directory.
            if (SecondaryScreen.prderdisplay == 2)
            {
                if (ProductDetailImgList == null || ProductDetailImgList.Count == 0)
                    return;
                // The index moves before use, so the first tick shows index 1. With 3 images,
                // ticks show 1, 2, 0, 1 and so on, and a single image stays at 0.
                imgIndex++;
                if (imgIndex >= ProductDetailImgList.Count)
                {
                    imgIndex = 0;
                }
                var img = ProductDetailImgList[imgIndex].ToString().Replace('/', '\\');
                var VideoURi = Constants.DownImgURI + "\\" + img.ToString();
                CurrentImg = new BitmapImage(new Uri(VideoURi, UriKind.RelativeOrAbsolute));
            }
            else
            {
                if (CarouselMapImgList == null || CarouselMapImgList.Count == 0)
                    return;
                imgIndex++;
                if (imgIndex >= CarouselMapImgList.Count)
                {
                    imgIndex = 0;
                }
                var img = CarouselMapImgList[imgIndex].ToString().Replace('/', '\\');
                var VideoURi = AppDomain.CurrentDomain.BaseDirectory + "\\" + img;
                CurrentImg = new BitmapImage(new Uri(VideoURi, UriKind.RelativeOrAbsolute));
            }
        }
        #endregion
    }
}
