/*
 * Drives the customer-facing second screen. The constructor stores the screen parameters, starts a
 * one-second clock timer and a carousel timer whose period comes from SecondaryScreen.interval,
 * subscribes to refresh messages and then loads the carousel list. Order data arrives only through
 * the messenger: _RefreshSecondaryScreen replaces the detail list, table and totals, and may show
 * the last line's product picture. The carousel timer reads that same DetailList to decide whether
 * the detail column is shown (width 426, margin 5) or collapsed to zero. It also advances a shared
 * index through CarouselMapImgList to set CurrentImg. Both timers run on the UI dispatcher, so the
 * handlers share state without locking.
 */
using GalaSoft.MvvmLight.Messaging;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DravaTro.ViewModelHelper;
using System.Windows;
using SeviceLayer;
using ComBusinessLayer.BaseBusiness;
using System.Windows.Media.Imaging;
using StyleCommon.CommControls;
using StyleCommon;
using System.Windows.Threading;

namespace DravaTro.ViewModel.IndexManage
{
    // 副屏 ViewModel
    public class SecondaryScreenViewModel : BaseViewModel
    {
        /// <summary>
        /// 数据表格当前行信息
        /// </summary>
        private t_sale_detail_tmpDto _SelectDetail { get; set; }
        /// <summary>
        /// 结算信息
        /// </summary>
        private SettleAmtDto _SettleAmtInfo { get; set; }
        /// <summary>
        /// 当前餐台
        /// </summary>
        private tableMasterTmpDto _CurrentTable { get; set; }
        /// <summary>
        /// 副屏参数
        /// </summary>
        private t_bi_secondaryscreen_parameterDto _SecondaryScreen { get; set; }
        /// <summary>
        /// 轮播图片地址
        /// </summary>
        private ObservableCollection<string> _CarouselMapImgList { get; set; } = new ObservableCollection<string>();
        /// <summary>
        /// 产品详情图片地址
        /// </summary>
        private ObservableCollection<string> _ProductDetailImgList { get; set; } = new ObservableCollection<string>();
        /// <summary>
        /// 单一图片地址
        /// </summary>
        private BitmapImage _CurrentImg { get; set; }
        /// <summary>
        /// 自动轮播起始索引
        /// </summary>
        private int iAutoCarouselInitialBit { get; set; }
        /// <summary>
        /// 自动轮播结束索引
        /// </summary>
        private int iAutoCarouselEndingBit { get; set; }
        /// <summary>
        /// 秒计时器
        /// </summary>
        private DispatcherTimer _MySecondTimer { get; set; } = new DispatcherTimer();
        /// <summary>
        /// Created in the constructor; ticks every SecondaryScreen.interval seconds to advance the
        /// carousel and to toggle the detail column.
        /// </summary>
        private DispatcherTimer _WebRefreshTimer { get; set; }

        /// <summary>
        /// 消费详情列表
        /// </summary>
        public ObservableCollection<t_sale_detail_tmpDto> DetailList { get { return _DetailList; } set { _DetailList = value; RaisePropertyChanged(() => DetailList); } }
        /// <summary>
        /// 当前行信息
        /// </summary>
        public t_sale_detail_tmpDto SelectDetail { get { return _SelectDetail; } set { _SelectDetail = value; RaisePropertyChanged(() => SelectDetail); } }
        /// <summary>
        /// 结算信息
        /// </summary>
        public SettleAmtDto SettleAmtInfo { get { return _SettleAmtInfo; } set { _SettleAmtInfo = value; RaisePropertyChanged(() => SettleAmtInfo); } }
        /// <summary>
        /// 门店名称
        /// </summary>
        public string StoreName { get { return _StoreName; } set { _StoreName = value; } }
        /// <summary>
        /// 当前餐台信息
        /// </summary>
        public tableMasterTmpDto CurrentTable { get { return _CurrentTable; } set { _CurrentTable = value; RaisePropertyChanged(() => CurrentTable); } }
        /// <summary>
        /// 当前时间（17:20）
        /// </summary>
        public string DateTimeShorttimeText { get { return _DateTimeShorttimeText; } set { _DateTimeShorttimeText = value; RaisePropertyChanged(() => DateTimeShorttimeText); } }
        /// <summary>
        /// 当前日期（2016年11月10日）
        /// </summary>
        public string DateTimeShortDateText { get { return _DateTimeShortDateText; } set { _DateTimeShortDateText = value; RaisePropertyChanged(() => DateTimeShortDateText); } }
        /// <summary>
        /// 当前星期（星期四）
        /// </summary>
        public string DateTimeWeekText { get { return _DateTimeWeekText; } set { _DateTimeWeekText = value; RaisePropertyChanged(() => DateTimeWeekText); } }
        /// <summary>
        /// 副屏参数
        /// </summary>
        public t_bi_secondaryscreen_parameterDto SecondaryScreen { get { return _SecondaryScreen; } set { _SecondaryScreen = value; RaisePropertyChanged(() => SecondaryScreen); } }
        /// <summary>
        /// 左边距
        /// </summary>
        public int MarginWidth { get { return _MarginWidth; } set { _MarginWidth = value; RaisePropertyChanged(() => MarginWidth); } }
        /// <summary>
        /// 明细宽度
        /// </summary>
        public int DetailWidth { get { return _DetailWidth; } set { _DetailWidth = value; RaisePropertyChanged(() => DetailWidth); } }
        /// <summary>
        /// Holds the comma-split entries of SecondaryScreen.imgs; each entry is a file name that the
        /// carousel timer resolves in the CarouselImg folder under the application's base directory.
        /// </summary>
        public ObservableCollection<string> CarouselMapImgList { get { return _CarouselMapImgList; } set { _CarouselMapImgList = value; RaisePropertyChanged(() => CarouselMapImgList); } }
        public ObservableCollection<string> ProductDetailImgList { get { return _ProductDetailImgList; } set { _ProductDetailImgList = value; RaisePropertyChanged(() => ProductDetailImgList); } }
        /// <summary>
        /// 单一图片地址
        /// </summary>
        public BitmapImage CurrentImg { get { return _CurrentImg; } set { _CurrentImg = value; RaisePropertyChanged(() => CurrentImg); } }

        /// <summary>
        /// 消费详情列表
        /// </summary>
        private ObservableCollection<t_sale_detail_tmpDto> _DetailList = new ObservableCollection<t_sale_detail_tmpDto>();
        /// <summary>
        /// 门店名称
        /// </summary>
        private string _StoreName { get; set; }
        /// <summary>
        /// 当前时间（17:20）
        /// </summary>
        private string _DateTimeShorttimeText { get; set; }
        /// <summary>
        /// 当前日期（2016年11月10日）
        /// </summary>
        private string _DateTimeShortDateText { get; set; }
        /// <summary>
        /// 当前星期（星期四）
        /// </summary>
        private string _DateTimeWeekText { get; set; }
        /// <summary>
        /// 左边距
        /// </summary>
        private int _MarginWidth { get; set; } = 5;
        /// <summary>
        /// 明细宽度
        /// </summary>
        private int _DetailWidth { get; set; } = 426;

        /// <summary>
        /// 构造函数
        /// </summary>
        public SecondaryScreenViewModel(t_bi_secondaryscreen_parameterDto secondaryscreen)
        {
            // Read once; StoreName raises no change notification, so later changes to the store
            // info are not shown.
            StoreName = CommBusiness.systemParam.StoreInfo.name;
            // Must be set before the timer interval and LoadData below, since both read
            // SecondaryScreen; a null parameter makes the constructor throw.
            SecondaryScreen = secondaryscreen;

            //生成当前时间任务
            _MySecondTimer.Tick += _MySecondTimer_Tick;
            _MySecondTimer.Interval = new TimeSpan(0, 0, 1); //1秒触发一次
            _MySecondTimer.Start();
            //自动轮播任务
            _WebRefreshTimer = new DispatcherTimer();
            // interval is taken as seconds, e.g. 5 gives one picture change every five seconds.
            _WebRefreshTimer.Interval = TimeSpan.FromSeconds(SecondaryScreen.interval);
            _WebRefreshTimer.Tick += _WebRefreshTimer_Tick;
            _WebRefreshTimer.Start();
            //注册消息(作用：PC端刷新副平完成副屏的刷新工作)
            Messenger.Default.Register<SecondaryScreenRefreshDto>(this, Constants.RefreshSecondaryScreen, _RefreshSecondaryScreen);
            // Applies the display mode and carousel list once; later parameter changes are not
            // reloaded by this view model.
            LoadData();
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        private void LoadData()
        {
            // In any mode other than 消费信息_商品图片 the detail column starts collapsed; in 图片信息_消费图片
            // mode the carousel timer widens it again once lines exist.
            if (SecondaryScreen.prderdisplay != (int)PrdOrderDisplayType.消费信息_商品图片)
            {
                DetailWidth = 0;
                MarginWidth = 0;
            }
            //判断有没有轮播图片
            if (SecondaryScreen.imgs != null)
            {
                // Splitting on commas gives one carousel entry per listed path, e.g. "a.jpg,b.jpg"
                // gives two entries.
                string[] stemp = SecondaryScreen.imgs.Split(',');
                CarouselMapImgList = ViewModelHelper.BaseHelper.ToObservableCollection(stemp);
            }
        }
        /// <summary>
        /// Messenger callback for the RefreshSecondaryScreen token. It copies the order state from
        /// the sender and shows the last line's product picture when that line has one and the mode
        /// is 消费信息_商品图片.
        /// </summary>
        private void _RefreshSecondaryScreen(SecondaryScreenRefreshDto refreshDto)
        {
            try
            {
                // These are assigned before any picture work, so the list, table and totals still
                // update when building the image fails; a null DetailList is stored as is, and
                // both timers treat it as empty.
                DetailList = refreshDto.DetailList;
                CurrentTable = refreshDto.CurrentTable;
                SettleAmtInfo = refreshDto.SettleAmtInfo;
                // The last line is taken as the current one and becomes SelectDetail.
                var objEdit = refreshDto.DetailList?.LastOrDefault();
                if (objEdit != null)
                {
                    if (objEdit.ProductInfo?.imageurl != null)
                    {
                        // Forward slashes become backslashes and the path is placed under
                        // Constants.DownImgURI, e.g. "p/1.png" becomes DownImgURI + "\p\1.png".
                        string imageurl = objEdit.ProductInfo.imageurl.ToString().Replace('/', '\\');
                        string ImgUrl = Constants.DownImgURI + @"\" + imageurl.ToString();
                        if (SecondaryScreen.prderdisplay == (int)PrdOrderDisplayType.消费信息_商品图片)
                            CurrentImg = new BitmapImage(new Uri(ImgUrl, UriKind.RelativeOrAbsolute));
                    }
                    // SelectDetail changes even when the line has no picture, and in that case
                    // CurrentImg keeps the previous picture.
                    SelectDetail = objEdit;
                }
                else
                {
                    // An empty or null list clears the picture but leaves SelectDetail at the old
                    // line.
                    CurrentImg = null;
                }
            }
            catch (Exception ex)
            {
                // Errors such as a malformed image URI are logged and swallowed here, so they do
                // not propagate back to the message sender.
                Log4NetService.NotesToFile("_RefreshSecondaryScreen:" + ex.ToString());
            }
        }
        /// <summary>
        /// 副屏刷新定时器；刷新时间日期（定时器1秒执行一次）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _MySecondTimer_Tick(object sender, EventArgs e)
        {
            // The text uses the current culture's long time format, which includes seconds.
            DateTimeShorttimeText = DateTime.Now.ToLongTimeString();
            DateTimeShortDateText = DateTime.Now.ToString("yyyy年MM月dd日");
            // DayOfWeek.ToString gives the English enum name whatever the culture, so each case
            // maps to its Chinese weekday and the default branch is never reached.
            switch (DateTime.Now.DayOfWeek.ToString())
            {
                case "Monday":
                    DateTimeWeekText = "星期一";
                    break;
                case "Tuesday":
                    DateTimeWeekText = "星期二";
                    break;
                case "Wednesday":
                    DateTimeWeekText = "星期三";
                    break;
                case "Thursday":
                    DateTimeWeekText = "星期四";
                    break;
                case "Friday":
                    DateTimeWeekText = "星期五";
                    break;
                case "Saturday":
                    DateTimeWeekText = "星期六";
                    break;
                case "Sunday":
                    DateTimeWeekText = "星期日";
                    break;
                default:
                    break;
            }
            // With one tick per second this matches every second from 23:59:50 to 23:59:59, so the
            // flag is set up to ten times before midnight; nothing here resets it.
            if (DateTime.Now.ToString("HH:mm:ss").Contains("23:59:5"))
            {
                CommBusiness.bHasAcrossDay = true;
            }
        }
        /// <summary>
        /// 副屏刷新定时器2；自动轮播的定时器（按副屏参数的间隔执行）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _WebRefreshTimer_Tick(object sender, EventArgs e)
        {
            // In 消费信息_商品图片 mode the carousel runs only while the order is empty; once lines exist
            // the column is shown and CurrentImg keeps the product picture from the last refresh.
            if (SecondaryScreen.prderdisplay == (int)PrdOrderDisplayType.消费信息_商品图片)
            {
                if (DetailList == null || DetailList.Count == 0)
                {
                    DetailWidth = 0;
                    MarginWidth = 0;
                    if (CarouselMapImgList == null || CarouselMapImgList.Count == 0)
                        return;
                    // The index is incremented before use and wraps, so with three images it reads
                    // 1, 2, 0, 1 and so on; all three branches share this one index.
                    iAutoCarouselInitialBit++;
                    if (iAutoCarouselInitialBit >= CarouselMapImgList.Count)
                    {
                        iAutoCarouselInitialBit = 0;
                    }
                    var imageurl = CarouselMapImgList[iAutoCarouselInitialBit].ToString().Replace('/', '\\');
                    // Entries in this branch are resolved in the CarouselImg folder under the
                    // application's base directory.
                    var ImgUrl = AppDomain.CurrentDomain.BaseDirectory + "CarouselImg\\" + imageurl.ToString();
                    CurrentImg = new BitmapImage(new Uri(ImgUrl, UriKind.RelativeOrAbsolute));
                }
                else
                {
                    DetailWidth = 426;
                    MarginWidth = 5;
                }

            }
            else if (SecondaryScreen.prderdisplay == (int)PrdOrderDisplayType.图片信息_消费图片)
            {
                // In 図片信息_消费图片 mode the detail column follows the order, but the carousel keeps
                // rotating in both cases.
                if (DetailList == null || DetailList.Count == 0)
                {
                    DetailWidth = 0;
                    MarginWidth = 0;
                }
                else
                {
                    DetailWidth = 426;
                    MarginWidth = 5;
                }
                if (CarouselMapImgList == null || CarouselMapImgList.Count == 0)
                    return;
                iAutoCarouselInitialBit++;
                if (iAutoCarouselInitialBit >= CarouselMapImgList.Count)
                {
                    iAutoCarouselInitialBit = 0;
                }
                var imageurl = CarouselMapImgList[iAutoCarouselInitialBit].ToString().Replace('/', '\\');
                // As in the other two branches, entries resolve in the CarouselImg folder, where
                // the settings screen stores the uploaded images.
                var ImgUrl = AppDomain.CurrentDomain.BaseDirectory + "CarouselImg\\" + imageurl.ToString();
                CurrentImg = new BitmapImage(new Uri(ImgUrl, UriKind.RelativeOrAbsolute));

            }
            else
            {
                // The other modes never change the layout here, so the zero widths set in LoadData
                // stay.
                if (CarouselMapImgList == null || CarouselMapImgList.Count == 0)
                    return;
                iAutoCarouselInitialBit++;
                if (iAutoCarouselInitialBit >= CarouselMapImgList.Count)
                {
                    iAutoCarouselInitialBit = 0;
                }
                var imageurl = CarouselMapImgList[iAutoCarouselInitialBit].ToString().Replace('/', '\\');
                var ImgUrl = AppDomain.CurrentDomain.BaseDirectory + "CarouselImg\\" + imageurl.ToString();
                CurrentImg = new BitmapImage(new Uri(ImgUrl, UriKind.RelativeOrAbsolute));
            }
        }
    }
}
