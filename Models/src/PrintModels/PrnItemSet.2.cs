/*
 * Holds the settings of one print item as a mutable model: identifiers, name and value texts, and
 * integer layout options such as widths, height, row, column, font number, alignment and sort
 * order. Each public property is a virtual wrapper around a private backing field with its own
 * initializer, so a new object already carries a full set of values. Every setter stores the value
 * and then calls the inherited RaisePropertyChanged with a lambda naming the property. No setter
 * validates input or reads another property, so properties can be set in any order.
 */
using System;
using Models;

namespace Models.PrintModels
{
    //打印项目相关内容
    [Serializable]//序列化在内存中处理后可转换为字符串
    public class PrnItemSet : NotificationObject
    {
        /// <summary>
        /// Has no body of its own; the defaults below come from the field initializers, which run
        /// before this body, so values such as 2 digits and width 40 are present right after
        /// construction.
        /// </summary>
        public PrnItemSet()
        {
        }

        /// <summary>
        /// The item set key is the only field without an initializer, so it stays 0 until assigned.
        /// </summary>
        public virtual long iPrintItemSetID
        {
            get { return _iPrintItemSetID; }
            set
            {
                // The value is stored before the notification, so a listener that reads the
                // property during the notification sees the new value; swapping the two lines
                // would hand it the old one.
                _iPrintItemSetID = value;
                // The lambda names the property without a string literal, so renaming the property
                // through refactoring keeps the notification on the same member. Old and new
                // values are not compared, so assigning an equal value still notifies.
                this.RaisePropertyChanged(()=>this.iPrintItemSetID);
            }
        }
        private long _iPrintItemSetID;

        public virtual string sStoreID
        {
            get { return _sStoreID; }
            set
            {
                _sStoreID = value;
                this.RaisePropertyChanged(()=>this.sStoreID);
            }
        }
        /// <summary>
        /// Store and terminal identifiers start with fixed text instead of null, so a new object is
        /// usable before they are set; the setters accept null or any string without checks.
        /// </summary>
        private string _sStoreID="10025";//默认
        public virtual string sTerminalNo
        {
            get { return _sTerminalNo; }
            set
            {
                _sTerminalNo = value;
                this.RaisePropertyChanged(()=>this.sTerminalNo);
            }
        }
        private string _sTerminalNo="888888";//默认

        public virtual string sRepName
        {
            get { return _sRepName; }
            set
            {
                _sRepName = value;
                this.RaisePropertyChanged(()=>this.sRepName);
            }
        }
        /// <summary>
        /// Text fields start as empty strings rather than null, so reading the name, value or memo
        /// texts of a new object gives an empty string until something is assigned.
        /// </summary>
        private string _sRepName = "";
        public virtual string sItemName
        {
            get { return _sItemName; }
            set
            {
                _sItemName = value;
                this.RaisePropertyChanged(()=>this.sItemName);
            }
        }
        private string _sItemName = "";
        public virtual string sItemValue
        {
            get { return _sItemValue; }
            set
            {
                _sItemValue = value;
                this.RaisePropertyChanged(()=>this.sItemValue);
            }
        }
        private string _sItemValue = "";
        public virtual int? iItemDigits
        {
            get { return _iItemDigits; }
            set
            {
                _iItemDigits = value;
                this.RaisePropertyChanged(()=>this.iItemDigits);
            }
        }
        /// <summary>
        /// These nullable integers start with concrete values, but the setters accept null, so
        /// readers must allow for it; setting iItemDigits to null replaces the default 2 with no
        /// value.
        /// </summary>
        private int? _iItemDigits = 2;
        public virtual int? iItemValueType
        {
            get { return _iItemValueType; }
            set
            {
                _iItemValueType = value;
                this.RaisePropertyChanged(()=>this.iItemValueType);
            }
        }
        private int? _iItemValueType = 0;
        public virtual int? iItemNamePrnYN
        {
            get { return _iItemNamePrnYN; }
            set
            {
                _iItemNamePrnYN = value;
                this.RaisePropertyChanged(()=>this.iItemNamePrnYN);
            }
        }
        private int? _iItemNamePrnYN = 0;
        public virtual string sItemOtherName
        {
            get { return _sItemOtherName; }
            set
            {
                _sItemOtherName = value;
                this.RaisePropertyChanged(()=>this.sItemOtherName);
            }
        }
        private string _sItemOtherName = "";
        public virtual string sUserDefStr
        {
            get { return _sUserDefStr; }
            set
            {
                _sUserDefStr = value;
                this.RaisePropertyChanged(()=>this.sUserDefStr);
            }
        }
        private string _sUserDefStr = "";
        public virtual int? iRepType
        {
            get { return _iRepType; }
            set
            {
                _iRepType = value;
                this.RaisePropertyChanged(()=>this.iRepType);
            }
        }
        private int? _iRepType = 3;//默认小票
        /// <summary>
        /// iRepType starts at 3 and iPrnType at 1; nothing here ties them together or limits their
        /// range, so any int or null is stored as given.
        /// </summary>
        public virtual int? iPrnType
        {
            get { return _iPrnType; }
            set
            {
                _iPrnType = value;
                this.RaisePropertyChanged(()=>this.iPrnType);
            }
        }
        private int? _iPrnType = 1;
        public virtual int? iSumWidth
        {
            get { return _iSumWidth; }
            set
            {
                _iSumWidth = value;
                this.RaisePropertyChanged(()=>this.iSumWidth);
            }
        }
        /// <summary>
        /// Width defaults are independent: iSumWidth 30, iRepWidth 40, iRepHeight 30. No setter
        /// checks that one fits inside another, so an item width above the report width is stored
        /// unchanged.
        /// </summary>
        private int? _iSumWidth = 30;
        public virtual int? iRepWidth
        {
            get { return _iRepWidth; }
            set
            {
                _iRepWidth = value;
                this.RaisePropertyChanged(()=>this.iRepWidth);
            }
        }
        private int? _iRepWidth = 40;
        public virtual int? iRepHeight
        {
            get { return _iRepHeight; }
            set
            {
                _iRepHeight = value;
                this.RaisePropertyChanged(()=>this.iRepHeight);
            }
        }
        private int? _iRepHeight = 30;
        public virtual int? iPrnSortNo
        {
            get { return _iPrnSortNo; }
            set
            {
                _iPrnSortNo = value;
                this.RaisePropertyChanged(()=>this.iPrnSortNo);
            }
        }
        private int? _iPrnSortNo = 1;
        public virtual int? iPrnSumLines
        {
            get { return _iPrnSumLines; }
            set
            {
                _iPrnSumLines = value;
                this.RaisePropertyChanged(()=>this.iPrnSumLines);
            }
        }
        private int? _iPrnSumLines = 1;
        public virtual int? iPrnSumItems
        {
            get { return _iPrnSumItems; }
            set
            {
                _iPrnSumItems = value;
                this.RaisePropertyChanged(()=>this.iPrnSumItems);
            }
        }
        private int? _iPrnSumItems = 1;
        public virtual int? iPrnItemRow
        {
            get { return _iPrnItemRow; }
            set
            {
                _iPrnItemRow = value;
                this.RaisePropertyChanged(()=>this.iPrnItemRow);
            }
        }
        /// <summary>
        /// Row and column both start at 1, as do iLinePosY, the sort fields and the sum counters,
        /// so a new item defaults to the first position rather than 0.
        /// </summary>
        private int? _iPrnItemRow = 1;
        public virtual int? iPrnItemCol
        {
            get { return _iPrnItemCol; }
            set
            {
                _iPrnItemCol = value;
                this.RaisePropertyChanged(()=>this.iPrnItemCol);
            }
        }
        private int? _iPrnItemCol = 1;
        public virtual int? iLinePosY
        {
            get { return _iLinePosY; }
            set
            {
                _iLinePosY = value;
                this.RaisePropertyChanged(()=>this.iLinePosY);
            }
        }
        private int? _iLinePosY = 1;
        public virtual int? iLineHeight
        {
            get { return _iLineHeight; }
            set
            {
                _iLineHeight = value;
                this.RaisePropertyChanged(()=>this.iLineHeight);
            }
        }
        private int? _iLineHeight = 30;
        public virtual int? iPrnFontNo
        {
            get { return _iPrnFontNo; }
            set
            {
                _iPrnFontNo = value;
                this.RaisePropertyChanged(()=>this.iPrnFontNo);
            }
        }
        private int? _iPrnFontNo = 8;
        public virtual int? iSolid
        {
            get { return _iSolid; }
            set
            {
                _iSolid = value;
                this.RaisePropertyChanged(()=>this.iSolid);
            }
        }
        /// <summary>
        /// iSolid and iHeigtTimes start at 0 while iWidthTimes starts at 1; nothing here relates
        /// the two multipliers to each other.
        /// </summary>
        private int? _iSolid = 0;
        public virtual int? iHeigtTimes
        {
            get { return _iHeigtTimes; }
            set
            {
                _iHeigtTimes = value;
                this.RaisePropertyChanged(()=>this.iHeigtTimes);
            }
        }
        private int? _iHeigtTimes = 0;
        public virtual int? iWidthTimes
        {
            get { return _iWidthTimes; }
            set
            {
                _iWidthTimes = value;
                this.RaisePropertyChanged(()=>this.iWidthTimes);
            }
        }
        private int? _iWidthTimes = 1;
        public virtual int? iPrnAlign
        {
            get { return _iPrnAlign; }
            set
            {
                _iPrnAlign = value;
                this.RaisePropertyChanged(()=>this.iPrnAlign);
            }
        }
        private int? _iPrnAlign = 0;
        public virtual int? iItemWidth
        {
            get { return _iItemWidth; }
            set
            {
                _iItemWidth = value;
                this.RaisePropertyChanged(()=>this.iItemWidth);
            }
        }
        /// <summary>
        /// iItemWidth starts at 8 and iOverWidth at 1; neither setter compares them with each other
        /// or with iRepWidth.
        /// </summary>
        private int? _iItemWidth = 8;
        public virtual int? iOverWidth
        {
            get { return _iOverWidth; }
            set
            {
                _iOverWidth = value;
                this.RaisePropertyChanged(()=>this.iOverWidth);
            }
        }
        private int? _iOverWidth = 1;
        public virtual int? iAreaSort
        {
            get { return _iAreaSort; }
            set
            {
                _iAreaSort = value;
                this.RaisePropertyChanged(()=>this.iAreaSort);
            }
        }
        private int? _iAreaSort = 1;
        public virtual int? iAutoWordrap
        {
            get { return _iAutoWordrap; }
            set
            {
                _iAutoWordrap = value;
                this.RaisePropertyChanged(()=>this.iAutoWordrap);
            }
        }
        private int? _iAutoWordrap = 0;
        public virtual int? iPrnCurrentItem
        {
            get { return _iPrnCurrentItem; }
            set
            {
                _iPrnCurrentItem = value;
                this.RaisePropertyChanged(()=>this.iPrnCurrentItem);
            }
        }
        /// <summary>
        /// iPrnCurrentItem starts at 1 like most position fields, while iAutoWordrap, iPrnAlign and
        /// iItemNamePrnYN start at 0.
        /// </summary>
        private int? _iPrnCurrentItem = 1;
        public virtual string sMemo
        {
            get { return _sMemo; }
            set
            {
                _sMemo = value;
                this.RaisePropertyChanged(()=>this.sMemo);
            }
        }
        /// <summary>
        /// Like the other text fields, the memo starts empty and is stored exactly as given,
        /// including null.
        /// </summary>
        private string _sMemo = "";
    }
}
