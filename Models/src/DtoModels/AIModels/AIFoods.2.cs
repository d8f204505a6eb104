using Models.DtoModels;

namespace Models.DtoModels.AIModels
{
    /// <summary>
    /// AI匹配食物返回类
    /// </summary>
    public class AIFoods : BaseModel
    {
        /// <summary>
        /// 记录单位ID
        /// </summary>
        private long _aiMatchID;
        /// <summary>
        /// 记录单位ID
        /// </summary>
        public long AiMatchID
        {
            get { return _aiMatchID; }
            set { _aiMatchID = value; RaisePropertyChanged("AiMatchID"); }
        }
        /// <summary>
        /// 目标分单位ID
        /// </summary>
        private long _targetID;
        /// <summary>
        /// 目标分单位ID
        /// </summary>
        public long TargetID
        {
            get { return _targetID; }
            set { _targetID = value; RaisePropertyChanged("TargetID"); }
        }
        /// <summary>
        /// 坐标宽
        /// </summary>
        private int _width;
        /// <summary>
        /// 坐标宽
        /// </summary>
        public int Width
        {
            get { return _width; }
            set { _width = value; RaisePropertyChanged("Width"); }
        }
        /// <summary>
        /// 坐标高
        /// </summary>
        private int _height;
        /// <summary>
        /// 坐标高
        /// </summary>
        public int Height
        {
            get { return _height; }
            set { _height = value; RaisePropertyChanged("Height"); }
        }
        /// <summary>
        /// 坐标(Y)
        /// </summary>
        private int _y;
        /// <summary>
        /// 坐标(Y)
        /// </summary>
        public int Y
        {
            get { return _y; }
            set { _y = value; RaisePropertyChanged("Y"); }
        }
        /// <summary>
        /// 坐标(X)
        /// </summary>
        private int _x;
        /// <summary>
        /// 坐标(X)
        /// </summary>
        public int X
        {
            get { return _x; }
            set { _x = value; RaisePropertyChanged("X"); }
        }
        /// <summary>
        /// 菜品标签ID
        /// </summary>
        private string _foodsId;
        /// <summary>
        /// 菜品标签ID
        /// </summary>
        public string FoodsId
        {
            get { return _foodsId; }
            set { _foodsId = value; RaisePropertyChanged("FoodsId"); }
        }
        /// <summary>
        /// 菜品编码
        /// </summary>
        private string _foodsCode;
        /// <summary>
        /// 菜品编码
        /// </summary>
        public string FoodsCode
        {
            get { return _foodsCode; }
            set { _foodsCode = value; RaisePropertyChanged("FoodsCode"); }
        }
        /// <summary>
        /// 菜名
        /// </summary>
        private string _foodsName;
        /// <summary>
        /// 菜名
        /// </summary>
        public string FoodsName
        {
            get { return _foodsName; }
            set { _foodsName = value; RaisePropertyChanged("FoodsName"); }
        }
        /// <summary>
        /// 价格
        /// </summary>
        private double _foodsPrice;
        /// <summary>
        /// 价格
        /// </summary>
        public double FoodsPrice
        {
            get { return _foodsPrice; }
            set { _foodsPrice = value; RaisePropertyChanged("FoodsPrice"); }
        }
        /// <summary>
        /// 选中标记
        /// </summary>
        private bool _foodsSelect;
        /// <summary>
        /// 选中标记
        /// </summary>
        public bool FoodsSelect
        {
            get { return _foodsSelect; }
            set { _foodsSelect = value; RaisePropertyChanged("FoodsSelect"); }
        }
        /// <summary>
        /// 菜品Dto数据
        /// </summary>
        private t_bi_productDto _productDto;
        /// <summary>
        /// 菜品Dto数据
        /// </summary>
        public t_bi_productDto productDto
        {
            get { return _productDto; }
            set { _productDto = value; }
        }

    }
}
