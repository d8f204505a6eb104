using Models.DtoModels;

namespace Models.DtoModels.AIModels
{
    /// <summary>
    /// AI坐标返回类
    /// </summary>
    public class AIPosition 
    {
        /// <summary>
        /// 坐标(X)
        /// </summary>
        private int _x;
        /// <summary>
        /// 坐标(X)
        /// </summary>
        public int x
        {
            get { return _x; }
            set { _x = value; }
        }
        /// <summary>
        /// 坐标(Y)
        /// </summary>
        private int _y;
        /// <summary>
        /// 坐标(Y)
        /// </summary>
        public int y
        {
            get { return _y; }
            set { _y = value; }
        }
        /// <summary>
        /// 坐标宽
        /// </summary>
        private int _w;
        /// <summary>
        /// 坐标宽
        /// </summary>
        public int w
        {
            get { return _w; }
            set { _w = value; }
        }
        /// <summary>
        /// 坐标高
        /// </summary>
        private int _h;
        /// <summary>
        /// 坐标高
        /// </summary>
        public int h
        {
            get { return _h; }
            set { _h = value; }
        }

    }
}
