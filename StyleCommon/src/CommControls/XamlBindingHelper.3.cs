/*
 * Holds app-wide display settings for the table-card and dish-card screens as static properties
 * that XAML can bind to. Each setter stores the value, then raises StaticPropertyChanged with the
 * property name and a null sender, so bound views refresh. Init copies the five text-valued card
 * settings from two parameter objects. SystemStyle, StoreModel and the four item sizes keep their
 * defaults until they are assigned directly.
 */
using System;
using System.ComponentModel;
using Models.SetModels;


namespace StyleCommon.CommControls
{
    /// <summary>
    /// Xaml控件帮助类
    /// </summary>
    public class XamlBindingHelper
    {
        #region Static property changed

        /// <summary>
        /// Private backing delegate; callers subscribe through the StaticPropertyChanged accessors,
        /// and only this class can raise it.
        /// </summary>
        static event EventHandler<PropertyChangedEventArgs> staticPropertyChanged;

        /// <summary>
        /// The name and the EventHandler&lt;PropertyChangedEventArgs&gt; signature follow the
        /// pattern WPF looks for when binding to static properties.
        /// </summary>
        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged
        {
            add { staticPropertyChanged += value; }
            remove { staticPropertyChanged -= value; }
        }

        #endregion

        private static int _SystemStyle = 1;

        /// <summary>
        /// 系统枱面风格(1默认  2=&gt;扇形)
        /// </summary>
        public static int SystemStyle
        {
            get { return _SystemStyle; }
            set
            {
                _SystemStyle = value;
                // Raised on every assignment, even when the value is unchanged. The
                // null-conditional call skips it when nothing is subscribed, and the sender is
                // null because there is no instance.
                staticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(SystemStyle)));
            }
        }

        /// <summary>
        /// Starts null until Init or a direct assignment gives it a value, as does
        /// TableCardShowTime; these flags are kept as strings rather than parsed.
        /// </summary>
        private static string _TableCardShowUser;

        /// <summary>
        /// 餐台卡显示用餐人数(1需要显示  0不显示)
        /// </summary>
        public static string TableCardShowUser
        {
            get { return _TableCardShowUser; }
            set
            {
                _TableCardShowUser = value;
                staticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(TableCardShowUser)));
            }
        }

        private static string _TableCardShowTime;

        /// <summary>
        /// 餐台卡显示下单时间(1需要显示  0不显示)
        /// </summary>
        public static string TableCardShowTime
        {
            get { return _TableCardShowTime; }
            set
            {
                _TableCardShowTime = value;
                staticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(TableCardShowTime)));
            }
        }

        /// <summary>
        /// The font size is held as text ("16" by default), not as a number.
        /// </summary>
        private static string _TableShowFontSize = "16";

        /// <summary>
        /// 餐台卡显示字体大小
        /// </summary>
        public static string TableShowFontSize
        {
            get { return _TableShowFontSize; }
            set
            {
                _TableShowFontSize = value;
                staticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(TableShowFontSize)));
            }
        }

        /// <summary>
        /// The width and height pairs default to 145 by 117 for both table and dish cards, and Init
        /// does not change them.
        /// </summary>
        private static double _TableListItemWidth = 145;

        /// <summary>
        /// 餐台卡列表模块：宽度
        /// </summary>
        public static double TableListItemWidth
        {
            get { return _TableListItemWidth; }
            set
            {
                _TableListItemWidth = value;
                staticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(TableListItemWidth)));
            }
        }


        private static double _TableListItemHeight = 117;

        /// <summary>
        /// 餐台卡列表模块：高度
        /// </summary>
        public static double TableListItemHeight
        {
            get { return _TableListItemHeight; }
            set
            {
                _TableListItemHeight = value;
                staticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(TableListItemHeight)));
            }
        }

        /// <summary>
        /// Unlike the table-card time flag, this one starts with a value rather than null.
        /// </summary>
        private static string _ProCardShowTime = "0";

        /// <summary>
        /// 点菜界面  点菜菜品卡下单时间显示
        /// </summary>
        public static string ProCardShowTime
        {
            get { return _ProCardShowTime; }
            set
            {
                _ProCardShowTime = value;
                staticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(ProCardShowTime)));
            }
        }

        private static double _ProductListItemWidth = 145;

        /// <summary>
        /// 菜品卡列表模块：宽度
        /// </summary>
        public static double ProductListItemWidth
        {
            get { return _ProductListItemWidth; }
            set
            {
                _ProductListItemWidth = value;
                staticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(ProductListItemWidth)));
            }
        }

        private static double _ProductListItemHeight = 117;

        /// <summary>
        /// 菜品卡列表模块：高度
        /// </summary>
        public static double ProductListItemHeight
        {
            get { return _ProductListItemHeight; }
            set
            {
                _ProductListItemHeight = value;
                staticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(ProductListItemHeight)));
            }
        }

        private static string _ProTableShowFontSize = "22";

        /// <summary>
        /// 点菜界面  菜品卡显示字体大小
        /// </summary>
        public static string ProTableShowFontSize
        {
            get { return _ProTableShowFontSize; }
            set
            {
                _ProTableShowFontSize = value;
                staticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(ProTableShowFontSize)));
            }
        }

        /// <summary>
        /// The business mode is an int code; Init leaves it at 1.
        /// </summary>
        private static int _StoreModel = 1;

        /// <summary>
        /// 当前门店业务方式(1堂食 0快餐)
        /// </summary>
        public static int StoreModel
        {
            get { return _StoreModel; }
            set
            {
                _StoreModel = value;
                staticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(StoreModel)));
            }
        }


        /// <summary>
        /// 初始化参数
        /// </summary>
        public static void Init(TableParamDto tableParamDto, OrderDishesParamDto orderDishesParamDto)
        {
            // Assigning through the properties rather than the fields raises one change
            // notification per setting, five in all. A null tableParamDto throws a
            // NullReferenceException here, before anything is updated.
            TableCardShowUser = tableParamDto.TableCardShowUser;
            TableCardShowTime = tableParamDto.TableCardShowTime;
            TableShowFontSize = tableParamDto.TableShowFontSize;

            // If orderDishesParamDto is null, the three table settings above are already applied
            // and notified when this line throws.
            ProCardShowTime = orderDishesParamDto.ProCardShowTime;
            ProTableShowFontSize = orderDishesParamDto.ProTableShowFontSize;
        }

    }
}
