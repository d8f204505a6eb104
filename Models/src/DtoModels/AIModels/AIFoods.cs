/*
 * Represents one dish found by AI recognition: where it sits in the image as an X, Y, Width and
 * Height box, which product it matched, its price and whether the user has it selected. Every
 * value setter calls BaseModel's RaisePropertyChanged with its own property name, so an overlay or
 * list bound to these fields can follow each change. The exceptions are productDto and seq, whose
 * setters assign silently.
 */
namespace Models.DtoModels.AIModels
{
    /// <summary>
    /// AI 商品模型
    /// </summary>
    public class AIFoods:BaseModel
    {
        /// <summary>
        /// Stored as long, like TargetID, and notified under the name "AiMatchID"; the string
        /// passed must match the property name for WPF bindings to pick up the change.
        /// </summary>
        private long _AiMatchID;
        public long AiMatchID
        {
            get
            {
                return _AiMatchID;
            }
            set
            {
                _AiMatchID = value;
                RaisePropertyChanged("AiMatchID");
            }
        }

        private long _TargetID;
        /// <summary>
        /// 目标ID
        /// </summary>
        public long TargetID
        {
            get
            {
                return _TargetID;
            }
            set
            {
                _TargetID = value;
                RaisePropertyChanged("TargetID");
            }
        }

        /// <summary>
        /// Width, Height, X and Y are ints, so a fractional box value needs an explicit cast, which
        /// in C# truncates toward zero, e.g. 12.7 becomes 12.
        /// </summary>
        private int _Width;
        /// <summary>
        /// 大小(w)
        /// </summary>
        public int Width
        {
            get
            {
                return _Width;
            }
            set
            {
                _Width = value;
                RaisePropertyChanged("Width");
            }
        }

        private int _Height;
        /// <summary>
        /// 大小(h)
        /// </summary>
        public int Height
        {
            get
            {
                return _Height;
            }
            set
            {
                _Height = value;
                RaisePropertyChanged("Height");
            }
        }

        private int _Y;
        /// <summary>
        /// 坐标(y)
        /// </summary>
        public int Y
        {
            get
            {
                return _Y;
            }
            set
            {
                _Y = value;
                RaisePropertyChanged("Y");
            }
        }

        /// <summary>
        /// X and Y carry no range check; a negative or out-of-image coordinate is stored as given.
        /// </summary>
        private int _X;
        /// <summary>
        /// 坐标(x)
        /// </summary>
        public int X
        {
            get
            {
                return _X;
            }
            set
            {
                _X = value;
                RaisePropertyChanged("X");
            }
        }


        private string _FoodsId;
        /// <summary>
        /// 商品ID
        /// </summary>
        public string FoodsId
        {
            get
            {
                return _FoodsId;
            }
            set
            {
                _FoodsId = value;
                RaisePropertyChanged("FoodsId");
            }
        }

        private string _FoodsCode;
        /// <summary>
        /// 商品编码
        /// </summary>
        public string FoodsCode
        {
            get
            {
                return _FoodsCode;
            }
            set
            {
                _FoodsCode = value;
                RaisePropertyChanged("FoodsCode");
            }
        }

        private string _FoodsName;
        /// <summary>
        /// 商品名称
        /// </summary>
        public string FoodsName
        {
            get
            {
                return _FoodsName;
            }
            set
            {
                _FoodsName = value;
                RaisePropertyChanged("FoodsName");
            }
        }

        /// <summary>
        /// Held as double and set without any check, so a zero or negative price is stored as
        /// given.
        /// </summary>
        private double _FoodsPrice;
        /// <summary>
        /// 商品价格
        /// </summary>
        public double FoodsPrice
        {
            get
            {
                return _FoodsPrice;
            }
            set
            {
                _FoodsPrice = value;
                RaisePropertyChanged("FoodsPrice");
            }
        }

        /// <summary>
        /// Selection on this type goes through FoodsSelect, not the IsSelected flag of the meal
        /// records, and notifies under the name "FoodsSelect".
        /// </summary>
        private bool _FoodsSelect;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool FoodsSelect
        {
            get
            {
                return _FoodsSelect;
            }
            set
            {
                _FoodsSelect = value;
                RaisePropertyChanged("FoodsSelect");
            }
        }

        /// <summary>
        /// Holds a t_bi_productDto reference; replacing it raises no notification, so bindings
        /// through productDto keep showing the earlier object until something else refreshes them.
        /// </summary>
        private Models.DtoModels.t_bi_productDto _productDto;
        public Models.DtoModels.t_bi_productDto productDto
        {
            get
            {
                return _productDto;
            }
            set
            {
                _productDto = value;
            }
        }

        /// <summary>
        /// Starts at 0 and assigns without notification; nothing here validates or increments it.
        /// </summary>
        private int _seq = 0;
        /// <summary>
        /// 招待序号
        /// </summary>
        public int seq
        {
            get
            {
                return _seq;
            }
            set
            {
                _seq = value;
            }
        }

    }
}
