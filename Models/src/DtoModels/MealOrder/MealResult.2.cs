/*
 * A meal-order result code and message; each raises a change notice when set, and the message
 * starts empty rather than null.
 */
namespace Models.DtoModels.MealOrder
{
    public class MealResult : BaseModel
    {
        /// <summary>
        /// Starts at 0 until a result is set.
        /// </summary>
        private int _mealret;
        public int mealret { get { return _mealret;
            }
            set {
                _mealret = value;
                this.RaisePropertyChanged("mealret");
            }
            }

        public string mealretstr
        {
            get { return _mealretstr;
            }
            set {
                _mealretstr = value;
                this.RaisePropertyChanged("mealretstr");
            }
        }
        private string _mealretstr = "";
    }
}
