/*
 * Describes one selectable radio option by display name, value and group name. Only IsChecked
 * raises PropertyChanged, so a bound view follows a change in the check state but not changes to
 * Name, Value or GroupName.
 */
using Models.Common;

namespace Models.DtoModels
{
    public class RadioButtonDto : BaseModel
    {
        private string _Name;
        private string _Value;
        private bool _IsChecked;
        private string _GroupName;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }
        public bool IsChecked
        {
            get { return this._IsChecked; }
            set
            {
                this._IsChecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }
        public string GroupName
        {
            get { return _GroupName; }
            set { _GroupName = value; }
        }

    }
}
