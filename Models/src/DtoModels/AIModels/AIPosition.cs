/*
 * Holds a rectangle as four ints, x and y for the position and w and h for the size, with no base
 * class and no change notification.
 */
namespace Models.DtoModels.AIModels
{
    /// <summary>
    /// 商品坐标
    /// </summary>
    public class AIPosition
    {
        /// <summary>
        /// None of the four fields is checked, so zero or negative sizes are stored as given.
        /// </summary>
        private int _x;
        public int x
        {
            get
            {
                return _x;
            }
            set
            {
                _x = value;
            }
        }
        
        private int _y;
        public int y
        {
            get
            {
                return _y;
            }
            set
            {
                _y = value;
            }
        }

        private int _w;
        public int w
        {
            get
            {
                return _w;
            }
            set
            {
                _w = value;
            }
        }

        private int _h;
        public int h
        {
            get
            {
                return _h;
            }
            set
            {
                _h = value;
            }
        }
    }
}
