/*
 * Wraps one string for data binding. Changing name raises a change notification through the base
 * class.
 */
using System;

namespace Models.DeviceModels
{
    [Serializable]
    public class StringModel : NotificationObject
    {
        private string _name;
        public virtual string name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged(EncodedStrings.Table.Get(unchecked(-(-824395621)) ^ 824399169));
            }
        }
        public StringModel()
        {
        }
        /// <summary>
        /// This constructor sets name through the property rather than the field, so a notification
        /// is raised even while the object is being built.
        /// </summary>
        public StringModel(string Name)
        {
            this.name = Name;
        }
    }
}
