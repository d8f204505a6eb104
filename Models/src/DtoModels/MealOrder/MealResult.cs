/*
 * Result of a meal-ordering check, holding a numeric outcome and a text describing it; both raise
 * change notifications.
 */
namespace Models.DtoModels.MealOrder
{   
    public class MealResult:BaseModel
    {
        /// <summary>
        /// 是否可以正常点餐:0=否,1=是
        /// </summary>
        private int _mealret;
        public int mealret
        {
            get { return _mealret; }
            set
            {
                _mealret = value;
                RaisePropertyChanged("mealret");
            }
        }
        /// <summary>
        /// 点餐情况
        /// </summary>
        private string _mealretstr = "";
        /// <summary>
        /// Starts as an empty string rather than null, so bound text shows blank before any result
        /// arrives.
        /// </summary>
        public string mealretstr
        {
            get { return _mealretstr; }
            set
            {
                _mealretstr = value;
                RaisePropertyChanged("mealretstr");
            }
        }
    }
}
