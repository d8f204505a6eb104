/*
 * Pairs a numeric result code with its description text. Both values announce changes through
 * RaisePropertyChanged from BaseModel.
 */
using System;

namespace Models.DtoModels.MealOrder
{
    public class MealResult : BaseModel
    {
        private int _mealret;

        /// <summary>
        /// 1成功-200601绑定成功-200602已绑定到餐台-200603已绑定到餐厅-200604有正在执行状态外卖不能绑定到餐厅或其他餐台
        /// </summary>
        public int mealret
        {
           get
            {
                return _mealret;
            }
            set
            {
                // Stored as given with no range check; the documented codes are not enforced.
                _mealret = value;
                this.RaisePropertyChanged("mealret");
            }
        }

        /// <summary>
        /// Starts empty rather than null, so it can be shown or concatenated before any result
        /// arrives.
        /// </summary>
        private String _mealretstr = "";

        /// <summary>
        /// 描述
        /// </summary>
        public String mealretstr
        {
            get
            {
                return _mealretstr;
            }
            set
            {
                _mealretstr = value;
                this.RaisePropertyChanged("mealretstr");
            }
        }
    }
}
