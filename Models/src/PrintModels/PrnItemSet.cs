/*
 * Describes how one item of a printed form is laid out: which store, terminal and report it
 * belongs to, the item's name and value, and its position, size, font, alignment, wrapping and
 * print order on paper. Every property follows one pattern: a backing field with a default, a
 * virtual get/set pair, and a setter that stores the value and then calls RaisePropertyChanged.
 * The numeric settings are nullable ints with no range checks, so any value, including null or a
 * negative number, is stored and announced as given.
 */
using Models.PrintBase;
using System;

namespace Models.PrintModels
{
    /// <summary>
    /// With binary serialization the private backing fields are what gets written, and on
    /// deserialization the field initializers below do not run, so these defaults apply only to
    /// instances created with new.
    /// </summary>
    [Serializable]
    public class PrnItemSet : NotificationObject
    {
        #region Property  
        /// <summary>
        /// Has no initializer, so a new instance starts at 0.
        /// </summary>
        private long _iPrintItemSetID;
        /// <summary>
        /// 打印模式ID
        /// </summary>
        public virtual long iPrintItemSetID
        {
            get { return _iPrintItemSetID; }
            set
            {
                // The field is written before RaisePropertyChanged runs, so a handler that reads
                // the property during the notification already sees the new value; every setter
                // below keeps this order.
                _iPrintItemSetID = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(1211420009 >> 4 ^ 75725672));
            }
        }
        /// <summary>
        /// Unlike the other string fields, which start empty, this one starts with a value returned
        /// by JwA8IZe2npe, computed again for each new instance.
        /// </summary>
        private string _sStoreID = G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(434997628 ^ 434997398);
        /// <summary>
        /// 门店代码ID
        /// </summary>
        
        public virtual string sStoreID
        {
            get { return _sStoreID; }
            set
            {
                _sStoreID = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(-921180648 ^ -921185800));
            }
        }
        /// <summary>
        /// Initialized the same way as sStoreID, by its own call at construction; assigning either
        /// property replaces that starting value and raises a notification.
        /// </summary>
        private string _sTerminalNo = G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(-1407081341 ^ -1407081111);
        /// <summary>
        /// 终端代号
        /// </summary>
        
        public virtual string sTerminalNo
        {
            get { return _sTerminalNo; }
            set
            {
                _sTerminalNo = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(-849667580 ^ -849662480));
            }
        }
        /// <summary>
        /// Starts as the empty string rather than null, so code reading a fresh instance can
        /// concatenate or measure it without a null check until someone assigns null.
        /// </summary>
        private string _sRepName = "";
        /// <summary>
        /// 报表名称
        /// </summary>
        
        public virtual string sRepName
        {
            get { return _sRepName; }
            set
            {
                _sRepName = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(1602672763 ^ 1602674805));
            }
        }
        private string _sItemName = "";
        /// <summary>
        /// 项目名称
        /// </summary>
        
        public virtual string sItemName
        {
            get { return _sItemName; }
            set
            {
                _sItemName = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(-1865159337 ^ -1865165451));
            }
        }
        /// <summary>
        /// Kept as a string whatever iItemValueType holds; no conversion or formatting against
        /// iItemDigits happens in this class.
        /// </summary>
        private string _sItemValue = "";
        /// <summary>
        /// 项目值
        /// </summary>
        
        public virtual string sItemValue
        {
            get { return _sItemValue; }
            set
            {
                _sItemValue = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(-1543300427 ^ -1543298419));
            }
        }
        /// <summary>
        /// Defaults to 2; being nullable, it can also be cleared to null, which a reader must treat
        /// separately from 0.
        /// </summary>
        private int? _iItemDigits = 2;
        /// <summary>
        /// 项目值的位数
        /// </summary>
        
        public virtual int? iItemDigits
        {
            get { return _iItemDigits; }
            set
            {
                _iItemDigits = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(238832037 ^ 238842357));
            }
        }
        private int? _iItemValueType = 0;
        /// <summary>
        /// 项目值的类型
        /// </summary>
        
        public virtual int? iItemValueType
        {
            get { return _iItemValueType; }
            set
            {
                _iItemValueType = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(987839859 ^ 987825433));
            }
        }
        /// <summary>
        /// A nullable int used as a yes/no flag, starting at 0; values other than 0 and 1 are
        /// accepted without complaint.
        /// </summary>
        private int? _iItemNamePrnYN = 0;
        /// <summary>
        /// 项目名称是否打印
        /// </summary>
        
        public virtual int? iItemNamePrnYN
        {
            get { return _iItemNamePrnYN; }
            set
            {
                _iItemNamePrnYN = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(1692260050 ^ 1692266072));
            }
        }
        private string _sItemOtherName = "";
        /// <summary>
        /// 项目其他名称
        /// </summary>
        
        public virtual string sItemOtherName
        {
            get { return _sItemOtherName; }
            set
            {
                _sItemOtherName = value; 
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(unchecked(287905469 - 399140844) ^ -111241605));
            }
        }
        private string _sUserDefStr = "";
        /// <summary>
        /// 自定义说明
        /// </summary>
        
        public virtual string sUserDefStr
        {
            get { return _sUserDefStr; }
            set
            {
                _sUserDefStr = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(431475777 ^ 431486091));
            }
        }
        /// <summary>
        /// Starts at 3 while iPrnType starts at 1; both are plain integer codes with no enum or
        /// validation in this class.
        /// </summary>
        private int? _iRepType = 3;
        /// <summary>
        /// 报表类型
        /// </summary>
        
        public virtual int? iRepType
        {
            get { return _iRepType; }
            set
            {
                _iRepType = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(1592297173 ^ 1592311345));
            }
        }
        private int? _iPrnType = 1;
        /// <summary>
        /// 打印方式
        /// </summary>
        
        public virtual int? iPrnType
        {
            get { return _iPrnType; }
            set
            {
                _iPrnType = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(1234792309 ^ 1234786189));
            }
        }
        /// <summary>
        /// With the defaults, the form width of 30 is less than the paper width of 40 in iRepWidth;
        /// nothing here enforces that ordering when either one is changed.
        /// </summary>
        private int? _iSumWidth = 30;
        /// <summary>
        /// 单据宽度
        /// </summary>
        
        public virtual int? iSumWidth
        {
            get { return _iSumWidth; }
            set
            {
                _iSumWidth = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(205351483 ^ 205345591));
            }
        }
        private int? _iRepWidth = 40;
        /// <summary>
        /// 纸张宽度
        /// </summary>
        public virtual int? iRepWidth
        {
            get { return _iRepWidth; }
            set
            {
                _iRepWidth = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(-1750640364 ^ -1750638538));
            }
        }
        /// <summary>
        /// Defaults to 30, the same number as iSumWidth, but the two are independent fields and
        /// changing one never updates the other.
        /// </summary>
        private int? _iRepHeight = 30;
        /// <summary>
        /// 纸张高度
        /// </summary>
        public virtual int? iRepHeight
        {
            get { return _iRepHeight; }
            set
            {
                _iRepHeight = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(unchecked(352927675 + 1733594756) ^ 2086532871));
            }
        }
        /// <summary>
        /// Every new item starts at 1, so several items created without setting it share order
        /// value 1, and this field alone does not separate them.
        /// </summary>
        private int? _iPrnSortNo = 1;
        /// <summary>
        /// 打印顺序
        /// </summary>
        
        public virtual int? iPrnSortNo
        {
            get { return _iPrnSortNo; }
            set
            {
                _iPrnSortNo = value; 
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(893741503 ^ 893735151));
            }
        }
        /// <summary>
        /// Together with iPrnSumItems this starts at 1, giving a one-line, one-column grid; neither
        /// is checked against iPrnItemRow or iPrnItemCol.
        /// </summary>
        private int? _iPrnSumLines = 1;
        /// <summary>
        /// 打印总行数
        /// </summary>
        
        public virtual int? iPrnSumLines
        {
            get { return _iPrnSumLines; }
            set
            {
                _iPrnSumLines = value; 
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(-1785827862 ^ -508095947 ^ 1949910711));
            }
        }
        private int? _iPrnSumItems = 1;
        /// <summary>
        /// 打印总列数
        /// </summary>
        
        public virtual int? iPrnSumItems
        {
            get { return _iPrnSumItems; }
            set
            {
                _iPrnSumItems = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(52761169 ^ 52767701));
            }
        }
        /// <summary>
        /// Starts at 1, as does iPrnItemCol, with no lower bound, so a 0 or negative position is
        /// stored if assigned.
        /// </summary>
        private int? _iPrnItemRow = 1;
        /// <summary>
        /// 打印起始行
        /// </summary>
        
        public virtual int? iPrnItemRow
        {
            get { return _iPrnItemRow; }
            set
            {
                _iPrnItemRow = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(2137048806 ^ 1713422332 ^ 423641274));
            }
        }
        private int? _iPrnItemCol = 1;
        /// <summary>
        /// 打印起始列
        /// </summary>
        
        public virtual int? iPrnItemCol
        {
            get { return _iPrnItemCol; }
            set
            {
                _iPrnItemCol = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(-1128916250 ^ -1128914084));
            }
        }
        /// <summary>
        /// Starts at 1 while iLineHeight starts at 30; neither is checked against iRepHeight, so a
        /// separator can be placed past the paper height.
        /// </summary>
        private int? _iLinePosY = 1;
        /// <summary>
        /// 分隔条Y坐标
        /// </summary>
        
        public virtual int? iLinePosY
        {
            get { return _iLinePosY; }
            set
            {
                _iLinePosY = value; 
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(1829400480 ^ 1829394036));
            }
        }
        private int? _iLineHeight = 30;
        /// <summary>
        /// 分隔条高度
        /// </summary>
        
        public virtual int? iLineHeight
        {
            get { return _iLineHeight; }
            set
            {
                _iLineHeight = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(unchecked(-(1438322542)) ^ -1438332552));
            }
        }
        /// <summary>
        /// An int code starting at 8; no lookup from this number to a font happens in this class.
        /// </summary>
        private int? _iPrnFontNo = 8;
        /// <summary>
        /// 字体名称
        /// </summary>
        
        public virtual int? iPrnFontNo
        {
            get { return _iPrnFontNo; }
            set
            {
                _iPrnFontNo = value; 
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(1829400480 ^ 1829393828));
            }
        }
        /// <summary>
        /// Starts at 0 and, like the other spacing values, accepts negative numbers because no
        /// range is enforced.
        /// </summary>
        private int? _iSolid = 0;
        /// <summary>
        /// 项目左右固实水平距
        /// </summary>
        
        public virtual int? iSolid
        {
            get { return _iSolid; }
            set
            {
                _iSolid = value; 
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(1692260050 ^ 1692265678));
            }
        }
        /// <summary>
        /// Starts at 0 while iWidthTimes starts at 1; the two factors are separate, and neither is
        /// limited to positive values.
        /// </summary>
        private int? _iHeigtTimes = 0;
        /// <summary>
        /// 项目高度放大倍数
        /// </summary>
        
        public virtual int? iHeigtTimes
        {
            get { return _iHeigtTimes; }
            set
            {
                _iHeigtTimes = value; 
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(-726653260 ^ -726655848));
            }
        }
        private int? _iWidthTimes = 1;
        /// <summary>
        /// 项目宽度放大倍数
        /// </summary>
        
        public virtual int? iWidthTimes
        {
            get { return _iWidthTimes; }
            set
            {
                _iWidthTimes = value; 
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(-868445159 ^ -868438433));
            }
        }
        /// <summary>
        /// Starts at 0; like the other nullable codes it accepts any integer, so alignment values
        /// are not restricted to a known set here.
        /// </summary>
        private int? _iPrnAlign = 0;
        /// <summary>
        /// 项目左右对齐方式
        /// </summary>
        
        public virtual int? iPrnAlign
        {
            get { return _iPrnAlign; }
            set
            {
                _iPrnAlign = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(238832037 ^ 238842821));
            }
        }
        /// <summary>
        /// Defaults to 8; it is neither capped by nor checked against the default paper width of 40
        /// in iRepWidth.
        /// </summary>
        private int? _iItemWidth = 8;
        /// <summary>
        /// 项目宽度
        /// </summary>
        
        public virtual int? iItemWidth
        {
            get { return _iItemWidth; }
            set
            {
                _iItemWidth = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(1067833832 >> 6 ^ 16690449));
            }
        }
        private int? _iOverWidth = 1;
        /// <summary>
        /// 项目间宽度
        /// </summary>
        
        public virtual int? iOverWidth
        {
            get { return _iOverWidth; }
            set
            {
                _iOverWidth = value;
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(1069091559 ^ 1069101161));
            }
        }
        /// <summary>
        /// Starts at 1 for every item, just as iPrnSortNo does, so items in different areas are not
        /// ordered by default.
        /// </summary>
        private int? _iAreaSort = 1;
        /// <summary>
        /// 区域排序
        /// </summary>
        
        public virtual int? iAreaSort
        {
            get { return _iAreaSort; }
            set
            {
                _iAreaSort = value; 
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(-130768858 ^ -130770304));
            }
        }
        /// <summary>
        /// A nullable int flag starting at 0 rather than a bool, so null, 0 and other values are
        /// all distinct states that a reader must handle.
        /// </summary>
        private int? _iAutoWordrap = 0;
        /// <summary>
        /// 是否自动换行
        /// </summary>
        
        public virtual int? iAutoWordrap
        {
            get { return _iAutoWordrap; }
            set
            {
                _iAutoWordrap = value; 
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(501959223 ^ 501969035));
            }
        }
        /// <summary>
        /// Starts at 1 and, like every other setter here, is only stored and announced; nothing in
        /// this class advances it after printing.
        /// </summary>
        private int? _iPrnCurrentItem = 1;
        /// <summary>
        /// 最后打印项
        /// </summary>
        
        public virtual int? iPrnCurrentItem
        {
            get { return _iPrnCurrentItem; }
            set
            {
                _iPrnCurrentItem = value; 
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(unchecked(1626420551 - -1359527282) ^ -1309030303));
            }
        }
        /// <summary>
        /// Follows the same store-then-notify pattern; it starts empty and accepts null.
        /// </summary>
        private string _sMemo = "";
        /// <summary>
        /// 备注
        /// </summary>
        
        public virtual string sMemo
        {
            get { return _sMemo; }
            set
            {
                _sMemo = value; 
                this.RaisePropertyChanged(G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(unchecked(-(1438322542)) ^ -1438332312));
            }
        }
        #endregion
    }
}
